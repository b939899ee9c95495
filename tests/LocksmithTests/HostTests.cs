using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using BusinessObjects;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// The start: both service hosts opened in-process as the host program opens them, called
    /// through a WCF channel over BasicHttpBinding.
    /// </summary>
    [Collection("Database")]
    public class HostTests
    {
        [ServiceContract(Name = "Locksmith", Namespace = "http://tempuri.org/")]
        public interface ILocksmithClient
        {
            [OperationContract]
            bool Ping();

            [OperationContract]
            string GetServerVersion();

            [OperationContract]
            ServerConfigVO GetServerConfig();
        }

        [Fact]
        public void HostAnswersPingVersionAndTheServerConfigMadeByTheFirstSchedulerTick()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string baseAddress = "http://127.0.0.1:" + port + "/";

            ServiceHost[] hosts = LocksmithHost.Program.Start(baseAddress);
            var factory = new ChannelFactory<ILocksmithClient>(new BasicHttpBinding(), baseAddress + "Locksmith");
            try
            {
                ILocksmithClient client = factory.CreateChannel();
                Assert.True(client.Ping());
                Assert.False(string.IsNullOrEmpty(client.GetServerVersion()));

                ServerConfigVO config = null;
                for (int i = 0; i < 60 && config == null; i++)
                {
                    try
                    {
                        config = client.GetServerConfig();
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(1000);
                        client = factory.CreateChannel();
                    }
                }
                Assert.NotNull(config);
                Assert.NotEqual(Guid.Empty, config.ID);
            }
            finally
            {
                factory.Abort();
                LocksmithHost.Program.Stop(hosts);
            }
        }
    }
}
