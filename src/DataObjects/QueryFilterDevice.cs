/*
 * Maps a device filter to a row of QueryFilterTable, and its device list to rows of a side table
 * keyed by the filter's ID. Inherited filter state such as the group, the policy and the
 * assessment flags reaches the table through private DBColumn properties. SetPolicyColumn merges
 * the two policy columns into one PolicyReference, whichever column is set first. A filter is
 * built either empty, with every assessment status switched on, or from a QueryFilterDeviceVO.
 * LoadCollections, SaveCollections and DeleteCollections keep DeviceIDs and the side table in
 * step, and Copy gives a copy its own device list and policy reference.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A device filter that is kept: a saved device filter (with its QueryName), the filter of a
    /// group or the filter of a task. Its device list is kept in DeviceToDeviceNodeIdenityTable.
    /// </summary>
    [DBTable("QueryFilterTable")]
    public class QueryFilterDevice : QueryFilter
    {
        /// <summary>
        /// Side table with one row per device in a filter, with columns ID (the filter's ID) and
        /// Device_ID; the schema prefix comes from DataConstants.QUERY_TABLE_PREFIX.
        /// </summary>
        private const string DEVICE_IDS_TABLE = "DeviceToDeviceNodeIdenityTable";

        public QueryFilterDevice()
        {
            this.QueryName = string.Empty;
            this.GroupName = string.Empty;
            // A device search matches every assessment status unless the caller narrows it.
            this.High = this.Medium = this.Low = this.Passed = this.NotAssessed = true;
        }

        public QueryFilterDevice(QueryFilterDeviceVO vo)
            : this()
        {
            // The chained parameterless constructor has already set the defaults, so each value
            // copied here and below replaces a default, and anything neither CopyFromVO nor these
            // lines set keeps its default.
            this.CopyFromVO(vo);
            this.GroupID = vo.GroupID;
            // A null name from the VO becomes an empty string, and so do the device name and IP
            // address below.
            this.GroupName = vo.GroupName ?? string.Empty;
            // PolicyRef is only assigned when the VO carries a policy reference.
            if (vo.PolicyRefVO != null)
            {
                this.PolicyRef = new PolicyReference(vo.PolicyRefVO.PolicyDBRef, vo.PolicyRefVO.PolicyName);
            }
            this.NotAssessed = vo.NotAssessed;
            this.DeviceSupportedStatusSuccess = vo.DeviceSupportedStatusSuccess;
            this.DeviceSupportedStatusError = vo.DeviceSupportedStatusError;
            this.DeviceSupportedStatusNoInfo = vo.DeviceSupportedStatusNoInfo;
            this.DeviceName = vo.DeviceName ?? string.Empty;
            this.IPAddress = vo.IPAddress ?? string.Empty;
            this.StartRecord = vo.StartRecord;
            this.EndRecord = vo.EndRecord;
            // A VO with no sort list adds no sort filters; otherwise each entry is copied in order
            // as a new SortFilter.
            if (vo.SortFilterVOs != null)
            {
                foreach (SortFilterVO sort in vo.SortFilterVOs)
                {
                    this.SortFilters.Add(new SortFilter(sort.TableAndFieldName, sort.Type));
                }
            }
        }

        /// <summary>
        /// The name a saved device filter is listed under.
        /// </summary>
        [DBColumn("QueryName")]
        public string QueryName { get; set; }

        /// <summary>
        /// These private column properties let the table mapping read and write inherited filter
        /// state; each one forwards to the inherited property.
        /// </summary>
        [DBColumn("GroupID")]
        private Guid GroupIDColumn
        {
            get { return this.GroupID; }
            set { this.GroupID = value; }
        }

        [DBColumn("GroupName")]
        private string GroupNameColumn
        {
            get { return this.GroupName; }
            set { this.GroupName = value; }
        }

        [DBColumn("PolicyDBRef")]
        private Guid PolicyDBRefColumn
        {
            // With no policy the row gets Guid.Empty and an empty name, and on load
            // SetPolicyColumn ignores that pair, so PolicyRef comes back null.
            get { return this.PolicyRef != null ? this.PolicyRef.PolicyDBRef : Guid.Empty; }
            // Each policy column passes only its own value, so loading the two columns in either
            // order fills the same PolicyReference.
            set { this.SetPolicyColumn(value, null); }
        }

        [DBColumn("PolicyName")]
        private string PolicyNameColumn
        {
            get { return this.PolicyRef != null ? this.PolicyRef.PolicyName : string.Empty; }
            set { this.SetPolicyColumn(Guid.Empty, value); }
        }

        [DBColumn("NotAssessed")]
        private bool NotAssessedColumn
        {
            get { return this.NotAssessed; }
            set { this.NotAssessed = value; }
        }

        [DBColumn("DeviceSupportedStatusSuccess")]
        private bool DeviceSupportedStatusSuccessColumn
        {
            get { return this.DeviceSupportedStatusSuccess; }
            set { this.DeviceSupportedStatusSuccess = value; }
        }

        [DBColumn("DeviceSupportedStatusError")]
        private bool DeviceSupportedStatusErrorColumn
        {
            get { return this.DeviceSupportedStatusError; }
            set { this.DeviceSupportedStatusError = value; }
        }

        [DBColumn("DeviceSupportedStatusNoInfo")]
        private bool DeviceSupportedStatusNoInfoColumn
        {
            get { return this.DeviceSupportedStatusNoInfo; }
            set { this.DeviceSupportedStatusNoInfo = value; }
        }

        /// <summary>
        /// Adds through the inherited AddDeviceID, the same path LoadCollections uses for stored
        /// rows.
        /// </summary>
        public void AddDevice(Guid deviceID)
        {
            this.AddDeviceID(deviceID);
        }

        /// <summary>
        /// Detaches the filter from its group, as when the group is deleted.
        /// </summary>
        public void ClearGroupInformation()
        {
            this.GroupID = Guid.Empty;
            this.GroupName = string.Empty;
        }

        /// <summary>
        /// Detaches the filter from its policy, as when the policy is deleted.
        /// </summary>
        public void ClearPolicyInformation()
        {
            this.PolicyRef = null;
        }

        /// <summary>
        /// Merges one policy column into PolicyRef; an empty Guid or a null name means that part is
        /// left alone. For example, loading PolicyDBRef = G creates a PolicyReference holding G,
        /// and loading PolicyName = "Audit" next sets the name on that same object. When both
        /// arguments are empty the method does nothing, so a row saved without a policy loads with
        /// PolicyRef still null.
        /// </summary>
        private void SetPolicyColumn(Guid policyDBRef, string policyName)
        {
            if (policyDBRef == Guid.Empty && string.IsNullOrEmpty(policyName))
            {
                return;
            }
            if (this.PolicyRef == null)
            {
                this.PolicyRef = new PolicyReference();
            }
            if (policyDBRef != Guid.Empty)
            {
                this.PolicyRef.PolicyDBRef = policyDBRef;
            }
            if (policyName != null)
            {
                this.PolicyRef.PolicyName = policyName;
            }
        }

        protected internal override BaseDataObjects Copy()
        {
            // The copy gets a new dictionary and a PolicyReference of its own, so adding a device
            // to it or changing its policy leaves this filter unchanged; only the dictionary is
            // new, and its values are carried over as they are.
            QueryFilterDevice copy = (QueryFilterDevice)base.Copy();
            copy.DeviceIDs = new Dictionary<Guid, DBNodeIdenity>(this.DeviceIDs);
            copy.PolicyRef = this.PolicyRef == null ? null : new PolicyReference(this.PolicyRef.PolicyDBRef, this.PolicyRef.PolicyName);
            return copy;
        }

        protected internal override void LoadCollections(DBSession session)
        {
            // Starts from an empty dictionary so that a reload replaces the device list rather
            // than adding to it.
            this.DeviceIDs = new Dictionary<Guid, DBNodeIdenity>();
            foreach (Dictionary<string, object> row in session.Select("SELECT Device_ID FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + DEVICE_IDS_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                this.AddDeviceID((Guid)DBSession.FromDB(row["Device_ID"], typeof(Guid)));
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Deleting first and then inserting one row per key makes the side table match
            // DeviceIDs exactly, including devices removed since the last save.
            this.DeleteCollections(session);
            foreach (Guid deviceID in this.DeviceIDs.Keys)
            {
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + DEVICE_IDS_TABLE + " (ID, Device_ID) VALUES (@ID, @device)", "@ID", this.ID, "@device", deviceID);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            // Removes every device row of this filter; SaveCollections calls it before writing the
            // current list.
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + DEVICE_IDS_TABLE + " WHERE ID = @ID", "@ID", this.ID);
        }
    }
}
