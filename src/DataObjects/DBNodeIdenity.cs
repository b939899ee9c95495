using System;

namespace DataObjects
{
    /// <summary>
    /// The identity of a node (a device) held in a filter's device list.
    /// </summary>
    public class DBNodeIdenity
    {
        public DBNodeIdenity(Guid id)
        {
            this.ID = id;
        }

        public Guid ID { get; private set; }
    }
}
