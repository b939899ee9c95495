using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// An access token with its type, what it is used for and its state. Token holds the raw
    /// value from the caller or, once stored, its hash.
    /// </summary>
    [DataContract]
    public class TokenDetailsVO
    {
        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string TokenType { get; set; }

        [DataMember]
        public string TokenUsageType { get; set; }

        [DataMember]
        public State State { get; set; }
    }
}
