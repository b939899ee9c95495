/*
 * Describes one stored policy for data-contract serialization: identity, type, state, timestamps,
 * lock holder and the policy configuration as an XmlDocument. Properties with internal setters can
 * be set only inside this assembly, yet every [DataMember] is still written and read by the
 * serializer.
 */
using System;
using System.Xml;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    [DataContract]
    public class PolicyDetails
    {
        [DataMember]
        public Guid Id { get; internal set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PolicyType { get; internal set; }

        [DataMember]
        public Common.PolicyState PolicyState { get; set; }

        [DataMember]
        public DateTime LastUpdated { get; internal set; }

        [DataMember]
        public DateTime LastUsed { get; internal set; }

        [DataMember]
        public string LockedBy { get; set; }

        [DataMember]
        public string LockedId { get; internal set; }

        [DataMember]
        public DateTime DateLocked { get; internal set; }

        [DataMember]
        public XmlDocument PolicyConfigItems { get; set; }

        [DataMember]
        public string LatestVersion { get; set; }
    }
}
