/*
 * A serializable template name that can be set only within this assembly.
 */
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    [DataContract]
    public class Template
    {
        [DataMember]
        public string Name { get; internal set; }

    }
}
