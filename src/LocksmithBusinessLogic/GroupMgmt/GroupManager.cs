/*
 * Business-layer entry point for device groups. It validates input and delegates storage and graph
 * changes to the BizLogicMgr singleton. Manual groups accept explicit device additions and
 * removals. Auto groups refuse them and get their members from filter criteria: after creating an
 * auto group or changing criteria, the code starts ApplyFiltersOnGroup on a background task, which
 * loads all devices and passes them to GroupFilterProcessor. Most failures are logged and
 * rethrown; GetGroups instead swallows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Practices.Unity.Utility;
using DataObjects;
using BusinessObjects;
using Common;
using static Common.LocksmithLog;
using LocksmithCore;
using LocksmithBusinessLogic.DeviceMgmt;

namespace LocksmithBusinessLogic.GroupMgmt
{
    public class GroupManager : IGroupManager
    {
        /// <summary>
        /// Limit compared with the active auto-group count from BizLogicMgr; with 10 auto groups
        /// already active, another one is refused.
        /// </summary>
        private const int MaxAutoGroups = 10;

        public GroupManager()
        {
        }

        /// <summary>
        /// Checks run in this order: null and blank name, non-empty parent id, criteria present
        /// exactly when the group is an auto group, the auto-group limit, the filter expression,
        /// then the duplicate name. The new group is returned before any filtering has run.
        /// </summary>
        public LSGroupVO AddGroup(LSGroupVO group)
        {
            ServiceLogger.Debug("AddGroup");
            Guard.ArgumentNotNull(group, "group");
            Guard.ArgumentNotNullOrEmpty(group.Name, "group.Name");

            // Guard rejects null and empty names; this check also rejects names that are only
            // whitespace, such as "  ".
            if (string.IsNullOrWhiteSpace(group.Name))
            {
                throw new ArgumentException("Group name passed is not valid.");
            }
            else if (group.ParentID.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty group parent id.");
            }

            // An auto group must carry criteria, and the next check rejects a manual group that
            // carries any.
            if (group.IsAutoGroup && string.IsNullOrEmpty(group.GroupFilterCriteria))
            {
                ServiceLogger.ErrorFormat(
                    "AddGroup - Null or empty group filter criteria for auto group {0}.",
                    Util.FilterUserInputForLogging(group.Name));
                throw new ArgumentException("Null or empty group filter criteria for auto group creation.");
            }

            if (!group.IsAutoGroup && !string.IsNullOrEmpty(group.GroupFilterCriteria))
            {
                ServiceLogger.ErrorFormat(
                    "AddGroup - Valid group filter citera is not required for manual group creation {0}.",
                    Util.FilterUserInputForLogging(group.Name));
                throw new ArgumentException("Valid group filter list is provided for manual group creation.");
            }

            if (group.IsAutoGroup)
            {
                //Check for maximum allowable limit for auto groups
                int autoGroupsCount = BizLogicMgr.Instance.GetAutoGroupsCount();
                if (autoGroupsCount == MaxAutoGroups)
                {
                    throw new ArgumentException("Number of active auto groups cannot be more than " + MaxAutoGroups);
                }

                //First validate the filter expression.
                GroupFilterValidation.ValidateFilterExpression(group.GroupFilterCriteria);
            }
            // Name uniqueness is checked before anything is created, so a duplicate leaves no
            // partial group behind.
            if (BizLogicMgr.Instance.HasDuplicateGroupName(group.Name, 0, Guid.Empty))
            {
                ServiceLogger.ErrorFormat(
                    "AddGroup - Group {0} already exist.",
                    Util.FilterUserInputForLogging(group.Name));
                throw new ExceptionDuplicateName(
                    "Error - AddGroup - Duplicate Group name: " + group.Name);
            }
            try
            {
                //create filter object so that group construction is smooth, empty filter is given.
                group.FilterVO = new QueryFilterDeviceVO();

                LSGroupVO result = VOHelper.CreateLSGroupVO(BizLogicMgr.Instance.AddGroup(group.Name,
                    group.ParentID, group.FilterVO, true, true, group.IsAutoGroup, group.GroupFilterCriteria));

                //trigger the filter processing on a separate thread, return from the 
                //interface as the processing will take some time to complete.
                var task = Task.Run(() =>
                {
                    // The task is not awaited. Filter errors never reach the caller, and a new
                    // auto group may still have no members when it is returned. For a manual
                    // group, ApplyFiltersOnGroup returns at once.
                    ApplyFiltersOnGroup(result.ID, result);
                });

                return result;
            }
            catch (Exception)
            {
                if (group != null)
                {
                    ServiceLogger.ErrorFormat("Failed to add group {0}",
                        group.Name);
                }
                throw;
            }
        }

        /// <summary>
        /// Unknown ids raise ExceptionNotFound and auto groups raise ArgumentException; every
        /// failure is logged with its message and rethrown.
        /// </summary>
        public void AddDevicesToGroup(Guid groupId, List<Guid> devices)
        {
            ServiceLogger.Debug("AddDevicesToGroup");
            Guard.ArgumentNotNull(devices, "devices");

            try
            {
                LSGroup resultGroup;
                LSGroup parentGroup;

                //1. Get the target group from the graph
                if (!((BizLogicMgr)BizLogicMgr.Instance).FindGroup(groupId, out resultGroup, out parentGroup))
                {
                    throw new ExceptionNotFound(string.Format("Group id {0} not found.", groupId));
                }
                if (resultGroup.IsAutoGroup)
                {
                    throw new ArgumentException("Error - AddDevicesToGroup - not allowed for auto group: " + groupId.ToString());
                }

                ((BizLogicMgr)BizLogicMgr.Instance).AddDevicesToGroup(groupId, devices);
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat(
                    "Failed to add devices into group id {0}.  Error - {1}", groupId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Any failure is logged and swallowed, so the caller gets an empty list that looks the
        /// same as having no groups.
        /// </summary>
        public IList<LSGroupVO> GetGroups()
        {
            ServiceLogger.Debug("GetGroups");
            IList<LSGroupVO> result = new List<LSGroupVO>();
            try
            {
                result = BizLogicMgr.Instance.GetAllGroups();
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("Failed to retrieve group list. Error - {0}", ex.Message);
            }
            return result;
        }

        public LSGroupVO GetGroup(Guid groupId)
        {
            ServiceLogger.Debug("GetGroup");
            // No validation or logging here; whatever BizLogicMgr returns or throws goes straight
            // to the caller.
            return BizLogicMgr.Instance.GetGroup(groupId);
        }

        /// <summary>
        /// Partial update: the name, the criteria and the parent are each applied only when
        /// supplied, in that order.
        /// </summary>
        public void UpdateGroup(Guid groupId, LSGroupVO updatedGroup)
        {
            ServiceLogger.Debug("UpdateGroup");
            Guard.ArgumentNotNull(updatedGroup, "updatedGroup");
            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty group id.");
            }
            else if (updatedGroup.ParentID.Equals(Guid.Empty) && string.IsNullOrWhiteSpace(updatedGroup.Name) && string.IsNullOrWhiteSpace(updatedGroup.GroupFilterCriteria) || updatedGroup.ParentID.Equals(groupId))
            {
                throw new ArgumentException();
            }
            try
            {
                LSGroup resultGroup;
                LSGroup parentGroup;

                //1. Get the target group from the graph
                if (!((BizLogicMgr)BizLogicMgr.Instance).FindGroup(groupId, out resultGroup, out parentGroup))
                {
                    throw new ExceptionNotFound(string.Format("Group id {0} not found.", groupId));
                }

                // do not allow to update Root All Devices group
                if (resultGroup.GroupType == GroupType.Root)
                {
                    throw new ArgumentException("Root All Devices group can not be updated.");
                }

                LSGroupVO groupToBeProcessed = VOHelper.CreateLSGroupVO(resultGroup);

                // The name comparison is case-sensitive, so changing "Dev" to "dev" counts as a
                // rename and goes through the duplicate check.
                if (!string.IsNullOrWhiteSpace(updatedGroup.Name) &&
                    (string.Compare(groupToBeProcessed.Name, updatedGroup.Name, false) != 0))
                {
                    if (BizLogicMgr.Instance.HasDuplicateGroupName(updatedGroup.Name, 1, groupToBeProcessed.ID))
                    {
                        ServiceLogger.ErrorFormat("UpdateGroup - Group {0} already exist.",
                            Util.FilterUserInputForLogging(updatedGroup.Name));
                        throw new ExceptionDuplicateName(
                            "Error - UpdateGroup - Duplicate Group name: " + updatedGroup.Name);
                    }
                    // The stored name is taken from what RenameGroup returns.
                    groupToBeProcessed.Name = BizLogicMgr.Instance.RenameGroup(groupId, updatedGroup.Name);
                }

                // Criteria are applied without checking IsAutoGroup here; the background
                // ApplyFiltersOnGroup returns early unless the stored group, whose IsAutoGroup is
                // copied to the passed VO below, is an auto group.
                if (!string.IsNullOrWhiteSpace(updatedGroup.GroupFilterCriteria))
                {
                    //first do the validation efore updating the device attributes
                    GroupFilterValidation.ValidateFilterExpression(updatedGroup.GroupFilterCriteria);

                    // The criteria are persisted before the background filter run starts. Nothing
                    // in this method undoes the rename or this update if the move step below
                    // throws.
                    BizLogicMgr.Instance.UpdateGroupFilter(groupId, updatedGroup.GroupFilterCriteria);

                    //trigger the filter processing on a separate thread, return from the 
                    //interface as the processing will take some time to complete.
                    updatedGroup.IsAutoGroup = resultGroup.IsAutoGroup;
                    var task = Task.Run(() =>
                    {
                        ApplyFiltersOnGroup(groupId, updatedGroup);
                    });
                }

                // An empty ParentID means keep the current parent; a move happens only when the
                // new parent differs from the current one.
                if (!updatedGroup.ParentID.Equals(Guid.Empty))
                {
                    if (!groupToBeProcessed.ParentID.Equals(updatedGroup.ParentID))
                    {
                        // do not allow to move Root Custom Group
                        if (resultGroup.GroupType == GroupType.CustomRoot)
                        {
                            throw new ArgumentException("Root custom and Root All Devices group can not be child group.");
                        }
                        BizLogicMgr.Instance.MoveGroup(groupToBeProcessed, updatedGroup.ParentID);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat(
                    "Failed to update group id {0}.  Error - {1}", groupId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Delegates directly to GroupFilterManager.
        /// </summary>
        public GroupFilterMetadata GetGroupFilterMetaData()
        {
            return GroupFilterManager.getGroupFilterMetaData();
        }

        /// <summary>
        /// ExceptionInvalidOperation reaches the caller directly; every other failure is logged and
        /// then rethrown.
        /// </summary>
        public void DeleteGroup(Guid groupId)
        {
            ServiceLogger.Debug("DeleteGroup");
            try
            {
                BizLogicMgr.Instance.DeleteGroup(groupId, true);
            }
            catch (ExceptionInvalidOperation)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat(
                    "Failed to delete group id {0}. Error - {1}", groupId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Refused for auto groups. Not-found and argument errors are rethrown; any other failure
        /// is logged and rethrown.
        /// </summary>
        public void RemoveDevicesFromGroup(Guid groupId, List<Guid> deviceIds, bool removeFromChildrenGroups)
        {
            ServiceLogger.Debug("RemoveDevicesFromGroup");
            Guard.ArgumentNotNull(deviceIds, "deviceIds");
            try
            {
                LSGroup resultGroup;
                LSGroup parentGroup;

                //1. Get the target group from the graph
                if (!((BizLogicMgr)BizLogicMgr.Instance).FindGroup(groupId, out resultGroup, out parentGroup))
                {
                    throw new ExceptionNotFound(string.Format("Group id {0} not found.", groupId));
                }
                if (resultGroup.IsAutoGroup)
                {
                    throw new ArgumentException("Error - RemoveDevicesFromGroup - not allowed for auto group: " + groupId.ToString());
                }

                BizLogicMgr.Instance.RemoveDevicesFromGroup(groupId, deviceIds, removeFromChildrenGroups);
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat("Groupd id {0} not found.", groupId);
                throw;
            }
            catch (ArgumentException)
            {
                ServiceLogger.ErrorFormat("Error - RemoveDevicesFromGroup - not allowed for auto group: " + groupId.ToString());
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat(
                    "Failed to remove devices from group id {0}. Error - {1}", groupId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Recursively collects all descendants. Each level's children are appended before
        /// descending into them; for example, children [A, B] where A has [A1] give A, B, A1.
        /// </summary>
        private void GetGroupChildren(Guid id, List<LSGroupVO> childrenList)
        {
                IList<LSGroupVO> children = BizLogicMgr.Instance.GetGroupChildren(id);
                childrenList.AddRange(children);
                foreach (var child in children)
                {
                    if (child.HasChildren)
                    {
                        GetGroupChildren(child.ID, childrenList);
                    }
                }
        }

        /// <summary>
        /// Applies the filters (if any) on the group by initiating a call in the group filter processor.
        /// This operation is initiated on a seperate thread as it is a long running process
        /// and we do not require the output of this process for the given service call.
        /// </summary>
        /// <param name="groupId">unique group identifier.</param>
        /// <param name="group">the current instance of the auto group.</param>
        private void ApplyFiltersOnGroup(Guid groupId, LSGroupVO group)
        {
            ServiceLogger.Debug("GroupManager.ApplyFiltersOnGroup: Start execution.");

            // Manual groups have no filter to apply.
            if (!group.IsAutoGroup)
            {
                return;
            }

            //create a new manager object instance, call the GetAllDevices.
            ServiceLogger.Debug("GroupManager.ApplyFiltersOnGroup: Load all devices from database");
            DeviceManager deviceMgr = new DeviceManager();
            // Every run loads the whole device list from the database, so the cost grows with the
            // number of devices.
            List<DeviceDetails> dbDevices = deviceMgr.GetAllDevices(true);

            ServiceLogger.Debug("GroupManager.ApplyFiltersOnGroup: calling Filter processor to apply filter on the group.");
            GroupFilterProcessor filterProcessor = new GroupFilterProcessor();
            // The processor receives the group and the full device list; per the summary above,
            // this applies the group's filters.
            filterProcessor.ApplyFiltersOnGroup(groupId, group, dbDevices);

            ServiceLogger.Debug("GroupManager.ApplyFiltersOnGroup: filter applied on the group.");

        }
    }
}
