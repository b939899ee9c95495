using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using LocksmithBusinessLogic;
using Xunit;

// Mono loads the configuration file unsafely when threads first read it at once ("ConfigurationSectionGroup
// cannot be edited ..."), so the test collections run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LocksmithTests
{
    /// <summary>
    /// The service hosts, started once in-process as the host program starts them (on a free
    /// port, against the SQL Server stand-in of the "Database" collection) and stopped with it.
    /// Start waits for the first scheduler tick, which runs BizLogicMgr.Init.
    /// </summary>
    public static class TestHost
    {
        private static ServiceHost[] hosts;
        private static string baseAddress;
        private static bool managerInitialized;

        public static string Start()
        {
            lock (typeof(TestHost))
            {
                if (hosts == null)
                {
                    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    baseAddress = "http://127.0.0.1:" + port + "/";
                    hosts = LocksmithHost.Program.Start(baseAddress);
                    for (int i = 0; i < 60 && !BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized; i++)
                    {
                        Thread.Sleep(1000);
                    }
                }
                return baseAddress;
            }
        }

        /// <summary>A channel to the service at baseAddress + path ("Locksmith" or "LocksmithService").</summary>
        public static T Channel<T>(string path)
        {
            return new ChannelFactory<T>(new BasicHttpBinding { MaxReceivedMessageSize = 16 * 1024 * 1024 }, Start() + path).CreateChannel();
        }

        /// <summary>BizLogicMgr, started once with Init as the service starts it (without the hosts).</summary>
        public static BizLogicMgr InitializedManager
        {
            get
            {
                lock (typeof(TestHost))
                {
                    if (!managerInitialized)
                    {
                        bool startSSLListener;
                        BizLogicMgr.Instance.Init(out startSSLListener);
                        managerInitialized = true;
                    }
                    return BizLogicMgr.Instance;
                }
            }
        }

        /// <summary>The name with a new GUID after it.</summary>
        public static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N");
        }

        public static void Stop()
        {
            lock (typeof(TestHost))
            {
                if (hosts != null)
                {
                    LocksmithHost.Program.Stop(hosts);
                    hosts = null;
                }
            }
        }
    }
}
