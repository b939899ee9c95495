using System;

namespace DataObjects
{
    /// <summary>
    /// The server this service runs on, as stored in ServerTable.
    /// </summary>
    [DBTable("ServerTable")]
    public class Server : BaseDataObjects
    {
        public Server()
        {
            this.Name = string.Empty;
            this.Address = string.Empty;
            this.HostName = string.Empty;
        }

        [DBColumn("name")]
        public string Name { get; set; }

        [DBColumn("address")]
        public string Address { get; set; }

        [DBColumn("HostName")]
        public string HostName { get; set; }
    }
}
