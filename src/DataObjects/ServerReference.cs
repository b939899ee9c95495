using System;

namespace DataObjects
{
    /// <summary>
    /// The server (this service's installation) by its database ID and name.
    /// </summary>
    public class ServerReference
    {
        public ServerReference()
        {
            this.ServerName = string.Empty;
        }

        public ServerReference(Server server)
            : this()
        {
            if (server != null)
            {
                this.ServerDBRef = server.ID;
                this.ServerName = server.Name ?? string.Empty;
            }
        }

        public Guid ServerDBRef { get; set; }

        public string ServerName { get; set; }
    }
}
