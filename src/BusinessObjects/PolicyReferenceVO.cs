using System;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Reference to a policy: its database ID and its name.
    /// </summary>
    [DataContract]
    public class PolicyReferenceVO
    {
        [DataMember]
        public Guid PolicyDBRef { get; set; }

        [DataMember]
        public string PolicyName { get; set; }
    }
}
