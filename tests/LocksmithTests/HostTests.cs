using System;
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
        [Fact]
        public void HostAnswersPingVersionAndTheServerConfigMadeByTheFirstSchedulerTick()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");

            Assert.True(client.Ping());
            Assert.False(string.IsNullOrEmpty(client.GetServerVersion()));
            ServerConfigVO config = client.GetServerConfig();
            Assert.NotEqual(Guid.Empty, config.ID);
        }
    }
}
