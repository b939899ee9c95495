using System;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A stored policy: the policy document (PolicyVO.PolicyXML) and its metadata, with the edit
    /// lock a user takes while changing it. Lock and ReleaseLock save the policy.
    /// </summary>
    [DBTable("PolicyTable")]
    public class PolicyDB : BaseDataObjects
    {
        private PolicyVO policyVO;

        public PolicyDB()
        {
            this.policyVO = new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO() };
        }

        public PolicyDB(PolicyVO policyVO)
            : this()
        {
            this.PolicyVO = policyVO;
            this.ID = policyVO.PolicyMetaDataVO.ID;
            this.State = policyVO.PolicyMetaDataVO.State;
        }

        public PolicyVO PolicyVO
        {
            get { return this.policyVO; }
            set
            {
                this.policyVO = value;
                if (this.policyVO.PolicyMetaDataVO == null)
                {
                    this.policyVO.PolicyMetaDataVO = new PolicyMetaDataVO();
                }
            }
        }

        public PolicyMetaDataVO PolicyMetaDataVO
        {
            get { return this.policyVO.PolicyMetaDataVO; }
            set { this.policyVO.PolicyMetaDataVO = value ?? new PolicyMetaDataVO(); }
        }

        public string Name
        {
            get { return this.PolicyMetaDataVO.Name; }
        }

        public string PolicySetId
        {
            get { return this.PolicyMetaDataVO.PolicySetId; }
        }

        public string LockedBy
        {
            get { return this.PolicyMetaDataVO.LockedBy ?? string.Empty; }
        }

        public string LockedID
        {
            get { return this.PolicyMetaDataVO.LockedID ?? string.Empty; }
        }

        #region columns

        [DBColumn("Name")]
        private string NameColumn
        {
            get { return this.PolicyMetaDataVO.Name; }
            set { this.PolicyMetaDataVO.Name = value; }
        }

        /// <summary>
        /// The name again, under the column name the assessment result search uses.
        /// </summary>
        [DBColumn("PolicyName")]
        private string PolicyNameColumn
        {
            get { return this.PolicyMetaDataVO.Name; }
            set { }
        }

        [DBColumn("PolicySetID")]
        private string PolicySetIDColumn
        {
            get { return this.PolicyMetaDataVO.PolicySetId; }
            set { this.PolicyMetaDataVO.PolicySetId = value; }
        }

        [DBColumn("Version")]
        private string VersionColumn
        {
            get { return this.PolicyMetaDataVO.Version; }
            set { this.PolicyMetaDataVO.Version = value; }
        }

        [DBColumn("PolicyState")]
        private PolicyState PolicyStateColumn
        {
            get { return this.PolicyMetaDataVO.PolicyState; }
            set { this.PolicyMetaDataVO.PolicyState = value; }
        }

        [DBColumn("LastUpdated")]
        private DateTime LastUpdatedColumn
        {
            get { return this.PolicyMetaDataVO.LastUpdated; }
            set { this.PolicyMetaDataVO.LastUpdated = value; }
        }

        [DBColumn("LastUsed")]
        private DateTime LastUsedColumn
        {
            get { return this.PolicyMetaDataVO.LastUsed; }
            set { this.PolicyMetaDataVO.LastUsed = value; }
        }

        [DBColumn("LockedBy")]
        private string LockedByColumn
        {
            get { return this.PolicyMetaDataVO.LockedBy; }
            set { this.PolicyMetaDataVO.LockedBy = value; }
        }

        [DBColumn("LockedID")]
        private string LockedIDColumn
        {
            get { return this.PolicyMetaDataVO.LockedID; }
            set { this.PolicyMetaDataVO.LockedID = value; }
        }

        [DBColumn("DateLocked")]
        private DateTime DateLockedColumn
        {
            get { return this.PolicyMetaDataVO.DateLocked; }
            set { this.PolicyMetaDataVO.DateLocked = value; }
        }

        [DBColumn("PolicyXML")]
        private string PolicyXMLColumn
        {
            get { return this.PolicyVO.PolicyXML; }
            set { this.PolicyVO.PolicyXML = value; }
        }

        #endregion

        #region lock

        /// <summary>
        /// Takes the edit lock for the user and client and saves; true when taken. A lock held by
        /// another client is taken only when force is set.
        /// </summary>
        public bool Lock(bool force, string userName, string userWCFID)
        {
            if (!force && !string.IsNullOrEmpty(this.LockedID) && !this.LockedID.Equals(userWCFID, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            this.PolicyMetaDataVO.LockedBy = userName;
            this.PolicyMetaDataVO.LockedID = userWCFID;
            this.PolicyMetaDataVO.DateLocked = DateTime.Now;
            this.Save();
            return true;
        }

        /// <summary>
        /// Clears the lock when the user or client holds it (or nobody does) and saves. A released
        /// lock is dated DateTime.MaxValue, which the policy list reads as not locked.
        /// </summary>
        public void ReleaseLock(string userName, string userWCFID)
        {
            this.ReleaseLock(userName, userWCFID, false);
        }

        /// <summary>
        /// As ReleaseLock; with isSingularLock the lock is cleared only for the same client ID.
        /// </summary>
        public void ReleaseLock(string userName, string userWCFID, bool isSingularLock)
        {
            bool sameClient = this.LockedID.Equals(userWCFID ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
            bool sameUser = this.LockedBy.Equals(userName ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
            if (string.IsNullOrEmpty(this.LockedID) || sameClient || (!isSingularLock && sameUser))
            {
                this.PolicyMetaDataVO.LockedBy = string.Empty;
                this.PolicyMetaDataVO.LockedID = string.Empty;
                this.PolicyMetaDataVO.DateLocked = DateTime.MaxValue;
            }
            this.Save();
        }

        /// <summary>
        /// True when a lock is held and was taken less than the given number of hours ago (the
        /// policy manager lets a lock lapse after two hours).
        /// </summary>
        public bool IsLocked(int hours)
        {
            return !string.IsNullOrEmpty(this.LockedID) && this.PolicyMetaDataVO.DateLocked.AddHours(hours) > DateTime.Now;
        }

        public LockInfo GetLockInfo()
        {
            return new LockInfo { who = this.LockedBy, id = this.LockedID, when = this.PolicyMetaDataVO.DateLocked };
        }

        #endregion

        /// <summary>
        /// Saves the policy; for a new policy (isNew) the ID is made when it has none.
        /// </summary>
        public void Save(bool isNew)
        {
            this.Save();
        }

        protected internal override void BeforeSave()
        {
            this.PolicyMetaDataVO.ID = this.ID;
            this.PolicyMetaDataVO.State = this.State;
        }

        protected internal override void SaveCollections(DBSession session)
        {
            this.PolicyMetaDataVO.DBVersion = this.DBVersion;
        }

        protected internal override void LoadCollections(DBSession session)
        {
            this.PolicyMetaDataVO.ID = this.ID;
            this.PolicyMetaDataVO.DBVersion = this.DBVersion;
            this.PolicyMetaDataVO.State = this.State;
        }
    }
}
