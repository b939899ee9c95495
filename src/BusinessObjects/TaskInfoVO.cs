using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// A task that is running now, as the task managers report it.
    /// </summary>
    [DataContract]
    public class TaskInfoVO
    {
        [DataMember]
        public string Name { get; set; }
    }
}
