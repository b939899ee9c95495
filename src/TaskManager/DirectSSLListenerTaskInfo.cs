using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace TaskManager
{
    /// <summary>
    /// What the listener hands to the task that serves one instant-on connection: the accepted
    /// connection and the server certificate the manager has already read.
    /// </summary>
    public class DirectSSLListenerTaskInfo
    {
        public DirectSSLListenerTaskInfo(TcpClient client, X509Certificate serverCertificate)
        {
            this.Client = client;
            this.ServerCertificate = serverCertificate;
        }

        public TcpClient Client { get; private set; }

        public X509Certificate ServerCertificate { get; private set; }
    }
}
