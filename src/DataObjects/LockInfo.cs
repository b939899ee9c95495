using System;

namespace DataObjects
{
    /// <summary>
    /// Who holds the edit lock of a policy (user name and client ID) and since when.
    /// </summary>
    public class LockInfo
    {
        public LockInfo()
        {
            this.who = string.Empty;
            this.id = string.Empty;
            this.when = DateTime.MinValue;
        }

        public string who;

        public string id;

        public DateTime when;
    }
}
