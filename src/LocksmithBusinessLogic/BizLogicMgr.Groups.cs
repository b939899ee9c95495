/*
 * Keeps a tree of device groups under two built-in roots, one of type RootCustom and one of type
 * RootAllGroups, and supports reading, adding, moving, renaming, deleting and changing the device
 * members of those groups. Most public methods take bizLogicMgrLock and then find nodes through
 * FindGroup, which searches the subtree of each root. After changing a node they persist it with
 * Save or SaveWithReturn, and pass the returned copy to
 * SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID keyed by GroupID. InitRootGroups
 * recreates missing roots, and GetRootGroup calls it when a root type cannot be found.
 * ApplyFiltersOnAutoGroups starts one background thread per auto group that has filter criteria.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Threading;

using Common;



using DataObjects;
using BusinessObjects;
using LocksmithBusinessLogic.DeviceMgmt;
using LocksmithBusinessLogic.GroupMgmt;
using LocksmithBusinessLogic;
using LocksmithCore;

namespace LocksmithBusinessLogic
{
  public sealed partial class BizLogicMgr
   {
        // ensure built-in groups always exist.
        public void InitRootGroups()
        {
            // C# lock is re-entrant for the same thread, so this method can also be reached
            // through GetRootGroup from callers that already hold bizLogicMgrLock.
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - InitRootGroups()");

                // The decision is based on the roots stored in the database, not on the in-memory
                // collection. The list is non-generic, so the loop below casts each item to
                // LSGroup.
                IList rootCustomGroups = GetRootGroupsFromDB();
                DataObjects.LSGroups groups = this.Groups;

                // With no roots stored, both roots are created. Each new root is added to the
                // in-memory collection under its GroupID, and the collection is saved after each
                // addition.
                if (rootCustomGroups.Count == 0)
                {
                    DataObjects.LSGroup group = CreateAndSaveCustomRootGroup();
                    groups.Groups.Add(group.GroupID, group);
                    groups.Save();

                    group = CreateAndSaveAllGroupsRootGroup();
                    groups.Groups.Add(group.GroupID, group);
                    groups.Save();
                }
                else
                {
                    // Entries of any other GroupType are ignored. Only the root that is missing is
                    // recreated, so an existing root keeps its ID and children.
                    bool foundCustomRoot = false;
                    bool foundAllGroupsRoot = false;

                    foreach (DataObjects.LSGroup group in rootCustomGroups)
                    {
                        if (group.GroupType == GroupType.RootCustom)
                            foundCustomRoot = true;
                        else if (group.GroupType == GroupType.RootAllGroups)
                            foundAllGroupsRoot = true;
                    }

                    if (!foundCustomRoot)
                    {
                        DataObjects.LSGroup group = CreateAndSaveCustomRootGroup();
                        groups.Groups.Add(group.GroupID, group);
                        groups.Save();
                    }
                    if (!foundAllGroupsRoot)
                    {
                        DataObjects.LSGroup group = CreateAndSaveAllGroupsRootGroup();
                        groups.Groups.Add(group.GroupID, group);
                        groups.Save();
                    }
                }
            }
        }


        /// <summary>
        /// Gets the Devices for the specified Group by using the filter passed.
        /// of Devices which are displayed in the Device Report form.
        /// </summary>
        /// <param name="filter">Filters to be applied in the query for list of devices
        /// of Group, which are shown in the Device Report form.</param>
        /// <returns>A dataset containing list of Devices</returns>
        public DataSet GetDevicesForGroup(BusinessObjects.QueryFilterDeviceVO filter)
        { return GetDataSet(new DataObjects.QueryFilterDevice(filter)); }

        /// <summary>
        /// Flattens the forest in pre-order, with each root followed depth-first by its descendants
        /// in the order Children enumerates them. For example, root A with children B (which has
        /// child C) and D yields A, B, C, D.
        /// </summary>
        public IList<BusinessObjects.LSGroupVO> GetAllGroups()
        {
            List<BusinessObjects.LSGroupVO> childrenList = new List<BusinessObjects.LSGroupVO>();

            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetAllGroups");

                IList<DataObjects.LSGroup> rootList = GetRootGroupsPrivate();

                foreach (DataObjects.LSGroup rootGroup in rootList)
                {
                    childrenList.Add(VOHelper.CreateLSGroupVO(rootGroup));
                    List<BusinessObjects.LSGroupVO> tempChildrenList = new List<BusinessObjects.LSGroupVO>();
                    // The subtree is collected into a fresh list and appended, so each root's
                    // descendants follow that root directly.
                    GetGroupChildren(rootGroup, tempChildrenList);
                    childrenList.AddRange(tempChildrenList);
                }
            }
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetAllGroups returning #: " + childrenList.Count);
            return childrenList;
        }

        /// <summary>
        /// Recursive depth-first walk that appends to the caller's list. It descends only when the
        /// created VO reports HasChildren, and the recursion depth equals the depth of the tree.
        /// </summary>
        private void GetGroupChildren(DataObjects.LSGroup rootGroup, List<BusinessObjects.LSGroupVO> childrenList)
        {
            foreach (KeyValuePair<Guid, DataObjects.LSGroup> KVP in rootGroup.Children)
            {
                BusinessObjects.LSGroupVO retValue = VOHelper.CreateLSGroupVO(KVP.Value);
                childrenList.Add(retValue);
                if (retValue.HasChildren)
                {
                    GetGroupChildren(KVP.Value, childrenList);
                }
            }
        }

        /// <summary>
        /// Returns only the top-level roots, without walking their children.
        /// </summary>
        public IList<BusinessObjects.LSGroupVO> GetRootGroups()
        {
            IList<BusinessObjects.LSGroupVO> retList = new List<BusinessObjects.LSGroupVO>();

            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRootGroups");

                IList<DataObjects.LSGroup> rootList = GetRootGroupsPrivate();

                foreach (DataObjects.LSGroup group in rootList)
                {
                    retList.Add(VOHelper.CreateLSGroupVO(group));
                }
            }
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRootGroups returning # of roots: " + retList.Count);
            return retList;

        }

        /// <summary>
        /// callCnt bounds the retries, and callers pass 0. Trace with a root that never appears:
        /// call 0 misses and runs InitRootGroups, then call 1 misses and runs InitRootGroups again,
        /// then call 2 throws ExceptionNotFound. This method takes no lock itself.
        /// </summary>
        public LSGroup GetRootGroup(int callCnt, GroupType type)
        {
            // infinite loop trap

            if (callCnt > 1)
            {
                string msg = "GetRootGroup - Error  Root group object not found for type: " + type.ToString();

                LocksmithLog.ServiceLogger.Warn(msg);
                throw new ExceptionNotFound(msg);
            }

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRootGroup: type: " + type.ToString());

            // A placeholder that is replaced once a match is found. The scan covers only the
            // entries of this.Groups.Groups, not their children. It does not stop early, so if
            // several entries match, the last one enumerated wins.
            DataObjects.LSGroup rootGroup = new DataObjects.LSGroup();
            bool foundRoot = false;

            foreach (KeyValuePair<Guid, DataObjects.LSGroup> KVP in this.Groups.Groups)
            {
                if (KVP.Value.GroupType == type)
                {
                    foundRoot = true;
                    rootGroup = KVP.Value;
                }
            }
            if (!foundRoot)
            {
                InitRootGroups();
                // The pre-increment passes the raised count into the retry, and that count is what
                // the guard above checks.
                rootGroup = GetRootGroup(++callCnt, type);
            }

            return rootGroup;
        }

        /// <summary>
        /// Returns only direct children, not grandchildren. An unknown ID throws ArgumentException.
        /// </summary>
        public IList<BusinessObjects.LSGroupVO> GetGroupChildren(Guid groupID)
        {
            IList<BusinessObjects.LSGroupVO> returnList;

            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetGroupChildren: guid: " + groupID.ToString());

                List<BusinessObjects.LSGroupVO> retList = new List<BusinessObjects.LSGroupVO>();

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                if (!FindGroup(groupID, out targetLSGroup, out parentLSGroup))
                {
                    throw new ArgumentException("BizLogicMgr - Error - GetGroupChildren invalid groupID: " + groupID.ToString());
                }
                foreach (KeyValuePair<Guid, DataObjects.LSGroup> KVP in targetLSGroup.Children)
                {
                    retList.Add(VOHelper.CreateLSGroupVO(KVP.Value));
                }
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetGroupChildren: returning  " + retList.Count + "  children");
                returnList = retList;
            }
            return returnList;
        }

        /// <summary>
        /// Returns device IDs. The RootAllGroups root is handled by reading device rows directly;
        /// every other group is resolved through the group filter, keyed by groupID.
        /// </summary>
        public IList<Guid> GetGroupMembers(Guid groupID)
        {
            IList<Guid> groupMemberDeviceIDs = new List<Guid>();

            DataObjects.QueryFilterDevice deviceFilter = new QueryFilterDevice();
            deviceFilter.GroupID = groupID;

            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetGroupMembers: guid: " + groupID.ToString());

                // All custom devices are a special case
                if (groupID.Equals(Instance.GetRootGroup(0, GroupType.RootAllGroups).GroupID))
                {
                    // Each row's "ID" column is cast to Guid, so that column must hold Guid values
                    // or the cast throws.
                    DataSet set = helper.GetDeviceDataSet(deviceFilter, true, false);

                    DataTable tbl = set.Tables[0];

                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        Guid deviceID = (Guid)tbl.Rows[i]["ID"];
                        groupMemberDeviceIDs.Add(deviceID);
                    }
                }
                // otherwise get the device ID list
                else
                {
                    DataObjects.LSGroup target;
                    DataObjects.LSGroup parent;

                    // FindGroup here only validates that the group exists and supplies its name
                    // for the log. The members come from the filter set on deviceFilter above.
                    if (!FindGroup(groupID, out target, out parent))
                    {
                        throw new ArgumentException("BizLogicMgr - Error - GetGroupMembers invalid groupID: " + groupID.ToString());
                    }

                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetGroupMembers for group: " + target.Name);

                    groupMemberDeviceIDs = helper.GetDeviceListFromGroupFilter(deviceFilter);
                }
            }
            return groupMemberDeviceIDs;
        }

        /// <summary>
        /// Returns a VO built from the live node. Unknown IDs throw ArgumentException.
        /// </summary>
        public BusinessObjects.LSGroupVO GetGroup(Guid groupID)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetGroup: guid: " + groupID.ToString());

                List<BusinessObjects.LSGroupVO> retList = new List<BusinessObjects.LSGroupVO>();

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                if (!FindGroup(groupID, out targetLSGroup, out parentLSGroup))
                {
                    throw new ArgumentException("BizLogicMgr - Error - GetGroup invalid groupID: " + groupID.ToString());
                }

                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetGroup: returning: " + targetLSGroup);

                return VOHelper.CreateLSGroupVO(targetLSGroup);
            }
        }



        /// <summary>
        /// Unlike the other lookups in this class, an unknown ID returns quietly instead of
        /// throwing. Passing false for testForGroupRestrictions skips the CanDelete check.
        /// </summary>
        public void DeleteGroup(Guid groupIDToDelete, bool testForGroupRestrictions)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - DeleteGroup: guid: " + groupIDToDelete.ToString());

                DataObjects.LSGroup lsGroupSelected;
                DataObjects.LSGroup lsGroupSelectedParent;

                if (!FindGroup(groupIDToDelete, out lsGroupSelected, out lsGroupSelectedParent))
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - DeleteGroup not found: " + groupIDToDelete.ToString());
                    return;
                }

                if (testForGroupRestrictions && !lsGroupSelected.CanDelete())
                {
                    throw new ExceptionInvalidOperation("BizLogicMgr - Error - DeleteGroup - Cannot delete a root group: " + lsGroupSelected.Name);
                }

                // A null parent skips the detach step, and only the subtree deletion and task
                // cleanup run.
                if (lsGroupSelectedParent != null && lsGroupSelectedParent.Children.ContainsKey(lsGroupSelected.GroupID))
                {
                    lsGroupSelectedParent.Children.Remove(lsGroupSelected.GroupID);
                }

                // The node is detached from its parent in memory before its subtree is deleted and
                // saved. The parent is then saved so that its stored child list no longer includes
                // the node.
                lsGroupSelected.DeleteNodeAndAllChildrenAndSave(lsGroupSelected);

                DataObjects.LSGroup tempLSGroup = lsGroupSelectedParent != null ? (DataObjects.LSGroup)lsGroupSelectedParent.SaveWithReturn() : null;

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(lsGroupSelectedParent.GroupID, tempLSGroup);

                // Task cleanup runs last, after the group and its parent have been persisted.
                RemoveTaskAssociatedWithDeletedGroup(lsGroupSelected);

            }
        }

        /// <summary>
        /// Creates a child under parentGroupID, saves it, attaches it to the parent, saves the
        /// parent and returns the new node. A duplicate name may be replaced by a generated one
        /// when checkForDuplicateName is true.
        /// </summary>
        public DataObjects.LSGroup AddGroup(string name, Guid parentGroupID, BusinessObjects.QueryFilterDeviceVO filterVO, 
            bool testForGroupRestrictions, bool checkForDuplicateName, bool isAutoGroup, string groupFilterCriteria)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - AddGroup:  " + name + " parent guid: " + parentGroupID.ToString());

                if (checkForDuplicateName)
                {
                    // First check for duplicate name 
                    if (HasDuplicateGroupName(name, (int)ModifyCrudOperation.None, Guid.Empty))
                    {
                        // Candidates are tried with counts 1 through MAX_UNIQUE_NAME_RETRY - 1,
                        // and the first free one replaces name. For example, a limit of 5 tries
                        // counts 1 to 4 before throwing ExceptionDuplicateName.
                        bool isValidGroupName = false;

                        for (int count = 1; count < MAX_UNIQUE_NAME_RETRY; count++)
                        {
                            string newName = GenerateUniqueName(name, false, count);
                            if (!HasDuplicateGroupName(newName, (int)ModifyCrudOperation.None, Guid.Empty))
                            {
                                name = newName;
                                isValidGroupName = true;
                                break;
                            }
                        }
                        if (isValidGroupName == false)
                        {
                            throw new ExceptionDuplicateName("BizLogicMgr - Error - AddGroup - Duplicate Group name: " + name);

                        }
                    }
                }

                // locate the parent
                DataObjects.LSGroup resultLSGroup;
                DataObjects.LSGroup parentLSGroup;

                // The node for parentGroupID lands in parentLSGroup, which is FindGroup's target
                // slot. resultLSGroup receives that node's own parent and is not used afterwards.
                if (!FindGroup(parentGroupID, out parentLSGroup, out resultLSGroup))
                {
                    throw new ArgumentException("Error - AddGroup - parent node not found: " + parentGroupID.ToString());
                }

                // If auto groups then only leaf can be an auto group.. so throw exception if parent group is auto group.
                if (parentLSGroup.IsAutoGroup)
                {
                    throw new ArgumentException("Cannot add manual group " + name + " under auto group " + parentLSGroup.Name);
                }

                // make sure we are allowed to add to the parent

                if (testForGroupRestrictions && !parentLSGroup.CanAddSubGroups())
                {
                    throw new ExceptionInvalidOperation("BizLogicMgr - Error - AddGroup - Cannot modify a All devices group: " + parentLSGroup.Name);
                }

                // The auto-group restriction applies only when testForGroupRestrictions is true
                // and the new group is itself an auto group.
                if (testForGroupRestrictions && !parentLSGroup.CanAddAutoGroup())
                {
                    if (isAutoGroup)
                    {
                        throw new ExceptionInvalidOperation("BizLogicMgr - Error - AddGroup - Cannot add autogroup as a child group: " + parentLSGroup.Name);
                    }
                }

                // The new group is Custom only under a RootCustom or Custom parent; under any
                // other parent type it stays None.
                GroupType newGroupType = GroupType.None;

                // determine the type of group we are creating

                if (parentLSGroup.GroupType == GroupType.RootCustom || parentLSGroup.GroupType == GroupType.Custom)
                {
                    newGroupType = GroupType.Custom;
                }

                // create the new group

                DataObjects.LSGroup resultGroup = new LSGroup(newGroupType, name,
                                                 parentLSGroup.GroupID, parentLSGroup.Name,
                                                 filterVO, true, isAutoGroup, groupFilterCriteria);
                // The child is saved before it is attached. The parent is saved afterwards so that
                // its stored child list includes the new ID.
                resultGroup.Save();

                // add this group to parent

                if (!parentLSGroup.Children.ContainsKey(resultGroup.GroupID))
                {
                    parentLSGroup.Children.Add(resultGroup.GroupID, resultGroup);
                }

                // save the parent

                DataObjects.LSGroup tempLSGroup = (DataObjects.LSGroup)parentLSGroup.SaveWithReturn();

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(parentLSGroup.GroupID, tempLSGroup);

                PrintGroupTree();

                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - AddGroup: added " + name + " to Parent: " + parentLSGroup.Name);
                return (resultGroup);
            }
        }

        /// <summary>
        /// Moves a group by taking it out of its old parent and deleting the original subtree. A
        /// copy is then attached under the new parent, and the saved state of each step is synced
        /// back into the collection.
        /// </summary>
        public BusinessObjects.LSGroupVO MoveGroup(BusinessObjects.LSGroupVO uiMovedGroupVO, Guid newParentID)
        {
            // The copy that will be re-attached. It is filled from the found node further down.
            DataObjects.LSGroup movingLSGroup = new LSGroup();

            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - MoveGroup:  " + uiMovedGroupVO.Name + " to new parent guid: " + newParentID.ToString());

                PrintGroupTree();

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup oldParentLSGroup;

                // locate the group
                if (!FindGroup(uiMovedGroupVO.ID, out targetLSGroup, out oldParentLSGroup))
                {
                    throw new ArgumentException("BizLogicMgr - Error - MoveGroup - target node not found: " + uiMovedGroupVO.Name + "  guid: " + uiMovedGroupVO.ID.ToString());
                }

                // A node with no parent cannot be moved, so this method refuses to move a group
                // that FindGroup reports without a parent.
                if (oldParentLSGroup == null)
                {
                    throw new ArgumentException("BizLogicMgr - Error - MoveGroup - Old Parent not found: ");
                }

                // locate the new parent
                DataObjects.LSGroup newParentLSGroup;
                DataObjects.LSGroup newParentLSGroupParent;

                if (!FindGroup(newParentID, out newParentLSGroup, out newParentLSGroupParent))
                {
                    throw new ArgumentException("BizLogicMgr - Error - MoveGroup - new parent node not found: " + newParentID.ToString());
                }

                // A new parent in the moved tree is refused as the re-locate below refuses it, but
                // before the group is taken out of the tree and marked for deletion.
                DataObjects.LSGroup movedTreeParent = null;
                DataObjects.LSGroup movedTreeNode = null;
                if (targetLSGroup.FindLSGroupAndParent(newParentID, targetLSGroup, ref movedTreeParent, ref movedTreeNode))
                {
                    throw new ArgumentException("BizLogicMgr - Error - MoveGroup - new parent node not found: " + newParentID.ToString());
                }

                // If auto groups then only leaf can be an auto group.. 
                // so throw exception if targetLSGroup is auto group or newParentLSGroup parent group is auto group.
                if (targetLSGroup.IsAutoGroup || newParentLSGroup.IsAutoGroup)
                {
                    throw new ArgumentException("BizLogicMgr - Error - MoveGroup - Not allowed for Auto Group");
                }



                // make a copy
                // remove from old parent
                if (oldParentLSGroup.Children.ContainsKey(targetLSGroup.GroupID))
                {
                    // The node is detached and the old parent saved before the original subtree is
                    // marked for deletion.
                    oldParentLSGroup.Children.Remove(targetLSGroup.GroupID);
                }

                DataObjects.LSGroup tempLSGroup = (DataObjects.LSGroup)oldParentLSGroup.SaveWithReturn();

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(oldParentLSGroup.GroupID, tempLSGroup);

                // The copy is taken before marking, so it holds the group's state as it was before
                // deletion.
                movingLSGroup.CopyFrom(targetLSGroup, false, false);

                // mark moved group for deletion
                MarkGroupAndAllChildrenForDeletion(targetLSGroup);
                // need to save here since deleting group can remove from db
                targetLSGroup.Save();

                // re-add in the new parent
                newParentLSGroup = null;

                // re-locate the new parent for the case that the new parent was in the moved tree
                if (!FindGroup(newParentID, out newParentLSGroup, out newParentLSGroupParent))
                {
                    throw new ArgumentException("BizLogicMgr - Error - MoveGroup - new parent node not found: " + newParentID.ToString());
                }


                // The copy is attached only if its GroupID is not already a key under the new
                // parent, which avoids a duplicate-key add.
                if (!newParentLSGroup.Children.ContainsKey(movingLSGroup.GroupID))
                {
                    newParentLSGroup.Children.Add(movingLSGroup.GroupID, movingLSGroup);
                }
                tempLSGroup = (DataObjects.LSGroup)newParentLSGroup.SaveWithReturn();

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(newParentLSGroup.GroupID, tempLSGroup);

                // The copy's parent fields are set after the new parent is saved, and the copy is
                // then saved on its own so the stored row points at the new parent.
                movingLSGroup.ParentName = newParentLSGroup.Name;
                movingLSGroup.ParentID = newParentLSGroup.GroupID;

                tempLSGroup = (DataObjects.LSGroup)movingLSGroup.SaveWithReturn();

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(movingLSGroup.GroupID, tempLSGroup);

                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - MoveGroup:" + uiMovedGroupVO.Name + " to Parent: " + newParentLSGroup.Name);
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - MoveGroup returning: " + movingLSGroup.Name);
                // The returned VO is built from the in-memory copy, not from the object that
                // SaveWithReturn returned.
                return (VOHelper.CreateLSGroupVO(movingLSGroup));
            }
        }

        /// <summary>
        /// Applies the UI values to the live node, saves it and returns a VO built from the saved
        /// copy.
        /// </summary>
        public BusinessObjects.LSGroupVO SaveGroup(BusinessObjects.LSGroupVO changedGroupVO, bool testForGroupRestrictions)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - SaveGroup: saving " + changedGroupVO.Name + " with guid: " + changedGroupVO.ID.ToString());

                // First check for duplicate group name 
                if (HasDuplicateGroupName(changedGroupVO.Name, (int)ModifyCrudOperation.Edit, changedGroupVO.ID))
                {
                    throw new ExceptionDuplicateName("BizLogicMgr - Error - SaveGroup - Duplicate Group name: " + changedGroupVO.Name);
                }

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                // locate the group
                if (!FindGroup(changedGroupVO.ID, out targetLSGroup, out parentLSGroup))
                {
                    throw new ArgumentException("BizLogicMgr - Error - SaveGroup - node not found: " + changedGroupVO.ID.ToString());
                }

                targetLSGroup.CopyFromUI(changedGroupVO, true, false, false);

                DataObjects.LSGroup returnLSGroup = (DataObjects.LSGroup)targetLSGroup.SaveWithReturn();

                // If SaveWithReturn yields null, the caller receives this empty VO rather than the
                // group's state.
                LSGroupVO retGroupVO = new LSGroupVO();

                if (returnLSGroup != null)
                {
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(targetLSGroup.GroupID, returnLSGroup);
                    retGroupVO = VOHelper.CreateLSGroupVO(returnLSGroup);
                }

                PrintGroupTree();

                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - SaveGroup: returning ");
                return retGroupVO;
            }
        }

        /// <summary>
        /// Tries each root in turn and returns true on the first root whose subtree contains id,
        /// with target and parent filled from FindLSGroupAndParent. Callers handle a null parent.
        /// </summary>
        public bool FindGroup(Guid id, out DataObjects.LSGroup target, out DataObjects.LSGroup parent)
        {
            lock (bizLogicMgrLock)
            {
                IList<DataObjects.LSGroup> rootGroups = GetRootGroupsPrivate();

                LocksmithLog.ServiceLogger.Debug("FindGroup guid: " + id.ToString());

                parent = null;
                target = null;

                foreach (DataObjects.LSGroup rootGroup in rootGroups)
                {
                    if (rootGroup.FindLSGroupAndParent(id, rootGroup, ref parent, ref target))
                    {
                        LocksmithLog.ServiceLogger.Debug("Found group: " + target.Name + " guid: " + id.ToString());
                        return true;
                    }
                }
                // Both out values are reset after a miss because the ref search could have written
                // to them during a failed walk.
                parent = null;
                target = null;

                LocksmithLog.ServiceLogger.Debug("Did NOT find group - guid: " + id.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds every ID to the group in memory, then saves once. An empty list still triggers the
        /// save and sync.
        /// </summary>
        public void AddDevicesToGroup(Guid groupID, List<Guid> devicesIDs)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - AddDevicesToGroup: guid: " + groupID.ToString());

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                if (!FindGroup(groupID, out targetLSGroup, out parentLSGroup))
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - AddDevicesToGroup not found: " + groupID.ToString());
                    throw new ArgumentException("Error - AddDevicesToGroup - group not found: " + groupID.ToString());
                }

                foreach (Guid devID in devicesIDs)
                {
                    targetLSGroup.AddDevice(devID);
                }

                DataObjects.LSGroup tempLSGroup = (DataObjects.LSGroup)targetLSGroup.SaveWithReturn();

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(targetLSGroup.GroupID, tempLSGroup);
            }
        }

        /// <summary>
        /// With removeFromChildrenGroups false, every device is tested first, so a single missing
        /// device throws before anything is removed. With it true, no test runs and the target's
        /// descendant groups are gathered too.
        /// </summary>
        public void RemoveDevicesFromGroup(Guid groupID, List<Guid> devicesIDs, bool removeFromChildrenGroups)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveDevicesFromGroup: guid: " + groupID.ToString());

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                if (!FindGroup(groupID, out targetLSGroup, out parentLSGroup))
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveDevicesFromGroup not found: " + groupID.ToString());
                    throw new ArgumentException("Error - RemoveDevicesFromGroup - group not found: " + groupID.ToString());
                }

                IList<DataObjects.LSGroup> groups = new List<DataObjects.LSGroup> { targetLSGroup };

                if (!removeFromChildrenGroups)
                {
                    // test all members
                    foreach (Guid devID in devicesIDs)
                    {
                        if (!targetLSGroup.TestRemoveDevice(devID))
                        {
                            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveDevicesFromGroup: Device not found in group: "
                                + targetLSGroup.Name + " deviceID: " + devID.ToString());

                            throw new ExceptionDeviceNotFoundInGroup("Device not found in group: " + targetLSGroup.Name + " deviceID: " + devID.ToString());
                        }
                    }
                }
                else
                {
                    // The list already holds the target before FindAllLSGroups fills it from the
                    // target's tree.
                    targetLSGroup.FindAllLSGroups(targetLSGroup, ref groups);
                }

                // delete the members
                foreach (Guid devID in devicesIDs)
                {
                    foreach (DataObjects.LSGroup group in groups)
                    {
                        group.RemoveDevice(devID);
                    }
                }

                // A single SaveWithReturn is made on the target after the removal loop.
                DataObjects.LSGroup tempLSGroup = (DataObjects.LSGroup)targetLSGroup.SaveWithReturn();

                if (tempLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(targetLSGroup.GroupID, tempLSGroup);

            }
        }

        /// <summary>
        /// Returns newName exactly as given; no unique-name generation happens here.
        /// </summary>
        public string RenameGroup(Guid groupID, string newName)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RenameGroup: guid: " + groupID.ToString());

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                if (!FindGroup(groupID, out targetLSGroup, out parentLSGroup))
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RenameGroup not found: " + groupID.ToString());
                    throw new ArgumentException("Error - RenameGroup - group not found: " + groupID.ToString());
                }

                // First check for duplicate group name 
                if (HasDuplicateGroupName(newName, (int)ModifyCrudOperation.Edit, targetLSGroup.GroupID))
                {
                    throw new ExceptionDuplicateName("BizLogicMgr - Error - RenameGroup - Duplicate Group name: " + newName);
                }

                targetLSGroup.Name = newName;
                DataObjects.LSGroup returnLSGroup = (DataObjects.LSGroup)targetLSGroup.SaveWithReturn();

                if (returnLSGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(targetLSGroup.GroupID, returnLSGroup);

                return (newName);
            }
        }

        /// <summary>
        /// Only auto groups accept new filter criteria; any other group throws ArgumentException.
        /// The return value of SaveWithReturn is discarded here, so no collection sync follows.
        /// </summary>
        public void UpdateGroupFilter(Guid groupID, string groupFilterCriteria)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RenameGroup: guid: " + groupID.ToString());

                DataObjects.LSGroup targetLSGroup;
                DataObjects.LSGroup parentLSGroup;

                if (!FindGroup(groupID, out targetLSGroup, out parentLSGroup))
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - UpdateGroupFilter Group not found: " + groupID.ToString());
                    throw new ArgumentException("Error - UpdateGroupFilter - group not found: " + groupID.ToString());
                }

                if (!targetLSGroup.IsAutoGroup)
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - UpdateGroupFilter Group specified is not Auto Group: " + groupID.ToString());
                    throw new ArgumentException("Error - UpdateGroupFilter - Group specified is not Auto Group: " + groupID.ToString());
                }

                targetLSGroup.FilterValue = groupFilterCriteria;
                targetLSGroup.SaveWithReturn();
            }
        }

        /// <summary>
        /// This method takes no lock of its own; GetAllGroups locks internally. One device list is
        /// read and shared by every thread, and a thread is started only for auto groups with
        /// non-empty GroupFilterCriteria.
        /// </summary>
        public void ApplyFiltersOnAutoGroups()
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicManager:ApplyFiltersOnGroup-  Read all devices");
            // Read devices whole list. So that each group thread need not read it again. It will save memmory and processing.
            DeviceManager deviceMgr = new DeviceManager();
            List<DeviceDetails> devices = deviceMgr.GetAllDevices(true);
            IList<LSGroupVO> groups = GetAllGroups();
            IEnumerable<LSGroupVO> autoGroups = groups.Where(grp => grp.IsAutoGroup);

            foreach (LSGroupVO group in autoGroups)
            {
                if (group != null && !string.IsNullOrEmpty(group.GroupFilterCriteria))
                {
                    GroupFilterProcessor processor = new GroupFilterProcessor();
                    // Threads are started and not joined, so this method returns before any filter
                    // finishes. Since C# 5 each foreach iteration has its own group variable, so
                    // each lambda captures its own group.
                    new Thread(() =>
                    {
                        processor.ApplyFiltersOnGroup(group.ID, group, devices);
                    }).Start();
                }
            }

        }

        /// <summary>
        /// Clears the devices of the one group only; its child groups are left as they are. It then
        /// saves and syncs the group like the other member methods.
        /// </summary>
        public void RemoveAllDevicesFromGroup(Guid groupId)
        {
            lock (bizLogicMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveDevicesToGroup: guid: " + groupId.ToString());

                DataObjects.LSGroup targetLsGroup;
                DataObjects.LSGroup parentLsGroup;

                if (!FindGroup(groupId, out targetLsGroup, out parentLsGroup))
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveAllDevicesFromGroup not found: " + groupId.ToString());
                    throw new ArgumentException("Error - RemoveAllDevicesFromGroup - group not found: " + groupId.ToString());
                }

                IList<DataObjects.LSGroup> groups = new List<DataObjects.LSGroup>();

                groups.Add(targetLsGroup);

                // delete the members
                foreach (DataObjects.LSGroup group in groups)
                {
                    group.RemoveDevices();
                }

                DataObjects.LSGroup tempLsGroup = (DataObjects.LSGroup)targetLsGroup.SaveWithReturn();

                if (tempLsGroup != null)
                    SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(targetLsGroup.GroupID, tempLsGroup);
            }
        }
    }
}
