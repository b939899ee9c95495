using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A device group: a node of the group tree with its children (keyed by their GroupID), the
    /// filter that holds its devices, and for an auto group its filter criteria. GroupID is the
    /// group's lasting identity; ID is its row.
    /// </summary>
    [DBTable("GroupTable")]
    public class LSGroup : BaseDataObjects
    {
        private const string CHILDREN_TABLE = "GroupToChildrenTable";

        public LSGroup()
        {
            this.Name = string.Empty;
            this.ParentName = string.Empty;
            this.FilterValue = string.Empty;
            this.Filter = new QueryFilterDevice();
            this.Children = new Dictionary<Guid, LSGroup>();
        }

        /// <summary>
        /// A new group with a new GroupID when createGroupID is set; its filter is made from
        /// filterVO, and filterValue is an auto group's criteria.
        /// </summary>
        public LSGroup(GroupType groupType, string name, Guid parentID, string parentName, QueryFilterDeviceVO filterVO, bool createGroupID, bool isAutoGroup, string filterValue)
            : this()
        {
            this.GroupType = groupType;
            this.Name = name ?? string.Empty;
            this.ParentID = parentID;
            this.ParentName = parentName ?? string.Empty;
            this.Filter = filterVO != null ? new QueryFilterDevice(filterVO) : new QueryFilterDevice();
            this.IsAutoGroup = isAutoGroup;
            this.FilterValue = filterValue ?? string.Empty;
            if (createGroupID)
            {
                this.GroupID = Guid.NewGuid();
            }
        }

        [DBColumn("GroupID")]
        public Guid GroupID { get; set; }

        [DBColumn("Name")]
        public string Name { get; set; }

        [DBColumn("ParentID")]
        public Guid ParentID { get; set; }

        [DBColumn("ParentName")]
        public string ParentName { get; set; }

        [DBColumn("GroupType")]
        public GroupType GroupType { get; set; }

        [DBColumn("IsAutoGroup")]
        public bool IsAutoGroup { get; set; }

        /// <summary>
        /// The filter criteria of an auto group.
        /// </summary>
        [DBColumn("FilterValue")]
        public string FilterValue { get; set; }

        [DBColumn("Filter_REF")]
        public QueryFilterDevice Filter { get; set; }

        public Dictionary<Guid, LSGroup> Children { get; private set; }

        public bool NeedsToBeDeleted
        {
            get { return this.State == State.TO_BE_DELETED; }
        }

        public bool IsRootGroup()
        {
            return this.ParentID == Guid.Empty;
        }

        public bool CanAddSubGroups()
        {
            return this.GroupType == GroupType.RootCustom || this.GroupType == GroupType.Custom;
        }

        public bool CanAddAutoGroup()
        {
            return this.CanAddSubGroups() && !this.IsAutoGroup;
        }

        public bool CanDelete()
        {
            return !this.IsRootGroup();
        }

        #region devices

        public void AddDevice(Guid deviceID)
        {
            this.Filter.AddDeviceID(deviceID);
        }

        /// <summary>
        /// Removes the device; true when the group held it.
        /// </summary>
        public bool RemoveDevice(Guid deviceID)
        {
            return this.Filter.DeviceIDs.Remove(deviceID);
        }

        public bool TestRemoveDevice(Guid deviceID)
        {
            return this.Filter.DeviceIDs.ContainsKey(deviceID);
        }

        public void RemoveDevices()
        {
            this.Filter.DeviceIDs.Clear();
        }

        #endregion

        #region tree

        /// <summary>
        /// Adds every group below node to the list, depth first, each once.
        /// </summary>
        public void FindAllLSGroups(LSGroup node, ref IList<LSGroup> groups)
        {
            foreach (LSGroup child in node.Children.Values)
            {
                if (!groups.Contains(child))
                {
                    groups.Add(child);
                }
                this.FindAllLSGroups(child, ref groups);
            }
        }

        /// <summary>
        /// Looks for the group with the GroupID in node's subtree; on true, target is the group
        /// and parent its parent (null for node itself).
        /// </summary>
        public bool FindLSGroupAndParent(Guid groupID, LSGroup node, ref LSGroup parent, ref LSGroup target)
        {
            if (node.GroupID == groupID)
            {
                target = node;
                return true;
            }
            foreach (LSGroup child in node.Children.Values)
            {
                if (child.GroupID == groupID)
                {
                    parent = node;
                    target = child;
                    return true;
                }
                if (this.FindLSGroupAndParent(groupID, child, ref parent, ref target))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the node and its subtree deleted and saves them.
        /// </summary>
        public void DeleteNodeAndAllChildrenAndSave(LSGroup node)
        {
            this.MarkDeleted(node);
            node.Save();
        }

        private void MarkDeleted(LSGroup node)
        {
            node.State = State.Deleted;
            foreach (LSGroup child in node.Children.Values)
            {
                this.MarkDeleted(child);
            }
        }

        #endregion

        #region copies

        /// <summary>
        /// Copies the group, its filter and its subtree; the row IDs (and so the rows) only when
        /// copyID is set, the versions only when copyVersionFlag is set. The GroupIDs are kept.
        /// </summary>
        public void CopyFrom(LSGroup o, bool copyVersionFlag, bool copyID)
        {
            if (copyID)
            {
                this.ID = o.ID;
            }
            if (copyVersionFlag)
            {
                this.DBVersion = o.DBVersion;
            }
            this.State = o.State;
            this.GroupID = o.GroupID;
            this.Name = o.Name;
            this.ParentID = o.ParentID;
            this.ParentName = o.ParentName;
            this.GroupType = o.GroupType;
            this.IsAutoGroup = o.IsAutoGroup;
            this.FilterValue = o.FilterValue;
            this.Filter = (QueryFilterDevice)o.Filter.Copy();
            if (!copyID)
            {
                this.Filter.ID = Guid.Empty;
                this.Filter.DBVersion = 0;
            }
            this.Children = new Dictionary<Guid, LSGroup>();
            foreach (KeyValuePair<Guid, LSGroup> child in o.Children)
            {
                LSGroup copy = new LSGroup();
                copy.CopyFrom(child.Value, copyVersionFlag, copyID);
                this.Children.Add(child.Key, copy);
            }
        }

        /// <summary>
        /// Takes the values a user edits: the name when copyName is set, the auto group setting
        /// and criteria, the filter when copyFilter is set and the version when copyVersionFlag is
        /// set.
        /// </summary>
        public void CopyFromUI(LSGroupVO vo, bool copyName, bool copyFilter, bool copyVersionFlag)
        {
            if (copyName)
            {
                this.Name = vo.Name ?? string.Empty;
            }
            this.IsAutoGroup = vo.IsAutoGroup;
            this.FilterValue = vo.GroupFilterCriteria ?? string.Empty;
            if (copyFilter && vo.FilterVO != null)
            {
                QueryFilterDevice filter = new QueryFilterDevice(vo.FilterVO);
                filter.ID = this.Filter.ID;
                filter.DBVersion = this.Filter.DBVersion;
                this.Filter = filter;
            }
            if (copyVersionFlag)
            {
                this.DBVersion = vo.DBVersion;
            }
        }

        #endregion

        #region storage

        /// <summary>
        /// Saves the group with its filter and subtree and returns it.
        /// </summary>
        public BaseDataObjects SaveWithReturn()
        {
            this.Save();
            return this;
        }

        protected internal override void LoadCollections(DBSession session)
        {
            this.Children = new Dictionary<Guid, LSGroup>();
            foreach (Dictionary<string, object> row in session.Select("SELECT LSGroup_ID, Child_Group FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + CHILDREN_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                LSGroup child = (LSGroup)session.GetByID(typeof(LSGroup), (Guid)DBSession.FromDB(row["Child_Group"], typeof(Guid)));
                if (child != null)
                {
                    this.Children[(Guid)DBSession.FromDB(row["LSGroup_ID"], typeof(Guid))] = child;
                }
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            this.DeleteCollections(session);
            foreach (KeyValuePair<Guid, LSGroup> child in this.Children)
            {
                session.SaveObject(child.Value);
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + CHILDREN_TABLE + " (ID, LSGroup_ID, Child_Group) VALUES (@ID, @key, @child)",
                    "@ID", this.ID, "@key", child.Key, "@child", child.Value.ID);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + CHILDREN_TABLE + " WHERE ID = @ID", "@ID", this.ID);
        }

        #endregion
    }
}
