using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// The description of a policy apart from its XML: name, template (policy set), version,
    /// states, dates, the server that made it and who holds its edit lock.
    /// </summary>
    [DataContract]
    public class PolicyMetaDataVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public long DBVersion { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PolicySetId { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public State State { get; set; }

        [DataMember]
        public PolicyState PolicyState { get; set; }

        [DataMember]
        public DateTime LastUpdated { get; set; }

        [DataMember]
        public DateTime LastUsed { get; set; }

        [DataMember]
        public ServerReferenceVO ServerRefVO { get; set; }

        [DataMember]
        public string LockedBy { get; set; }

        [DataMember]
        public string LockedID { get; set; }

        [DataMember]
        public DateTime DateLocked { get; set; }

        /// <summary>
        /// Set when the caller could not get the edit lock and may only view the policy.
        /// </summary>
        [DataMember]
        public bool IsReadOnly { get; set; }
    }
}
