// Stand-in for the device-communication platform: how long to wait for an SNMP answer.
namespace EapNetworkLib
{
    public sealed class SnmpTimeout
    {
        private SnmpTimeout(int milliseconds)
        {
            this.Milliseconds = milliseconds;
        }

        internal int Milliseconds { get; private set; }

        public static SnmpTimeout CreateWithMilliseconds(int milliseconds)
        {
            return new SnmpTimeout(milliseconds);
        }
    }
}
