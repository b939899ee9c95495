using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// The preferences of one user (User_Ref is the user's ID).
    /// </summary>
    [DataContract]
    public class UserPreferencesVO
    {
        [DataMember]
        public Guid User_Ref { get; set; }

        [DataMember]
        public Dictionary<PreferenceName, PreferenceValue> Preferences { get; set; }

        [DataMember]
        public State State { get; set; }
    }
}
