/*
 * Contract for creating, reading, updating and deleting groups and for adding or removing member
 * devices by Guid. GetGroupFilterMetaData returns the metadata used for group filters.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.GroupMgmt
{
    public interface IGroupManager
    {
        LSGroupVO AddGroup(LSGroupVO group);
        void AddDevicesToGroup(Guid groupId, List<Guid> devices);
        IList<LSGroupVO> GetGroups();
        LSGroupVO GetGroup( Guid groupId );
        void UpdateGroup(Guid groupId, LSGroupVO group);
        void DeleteGroup(Guid groupId);
        /// <summary>
        /// The removeFromChildrenGroups flag makes the caller decide whether removal also applies
        /// to child groups.
        /// </summary>
        void RemoveDevicesFromGroup(Guid groupId, List<Guid> deviceIds, bool removeFromChildrenGroups);
        GroupFilterMetadata GetGroupFilterMetaData();
    }
}
