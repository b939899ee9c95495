using System.Collections.Generic;
using Common;

namespace LocksmithBusinessLogic.ReportMgmt
{
    /// <summary>
    /// One assessed policy item serialized through the data contract. Setters are internal, so only
    /// this assembly fills it, while the serializer can still write every member.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class PolicyItems
    {

        /// <summary>
        /// Display name of the assessed policy item.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the feature category.
        /// </summary>
        /// <value>The feature category.</value>
        [System.Runtime.Serialization.DataMember]
        public string FeatureCategory { get; internal set; }
        /// <summary>
        /// Gets the severity details.
        /// </summary>
        /// <value>The severity details.</value>
        [System.Runtime.Serialization.DataMember]
        public List<SeverityDetails> SeverityDetails { get; internal set; }
    }
    /// <summary>
    /// Device count for one severity level of a policy item; a policy item carries one of these per
    /// severity it reports.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SeverityDetails
    {
        /// <summary>
        /// Gets the severity.
        /// </summary>
        /// <value>The severity.</value>
        [System.Runtime.Serialization.DataMember]
        public SeverityType Severity { get; internal set; }
        /// <summary>
        /// Gets the devices count.
        /// </summary>
        /// <value>The devices count.</value>
        [System.Runtime.Serialization.DataMember]
        public int DevicesCount { get; internal set; }
    }
}
