// Stand-in for the device-communication platform: options of a request. The stand-in answers at
// once from the device file, so timeout and retries have nothing to act on; the list settings and
// the management-server setting have no devices to apply to.
using EapNetworkLib;

namespace EapDeviceLib
{
    public class RequestOptions
    {
        public ListEnableType WhiteListSetting { get; set; }

        public ListEnableType BlackListSetting { get; set; }

        public bool IgnoreDSSManagementServer { get; set; }

        public int RetryLimit { get; set; }

        public bool EnableVarbindDiscovery { get; set; }

        public SnmpTimeout SnmpTimeout { get; set; }
    }
}
