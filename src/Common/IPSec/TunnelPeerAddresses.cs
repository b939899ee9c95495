namespace Common
{
    /// <summary>
    /// Tunnel end points.
    /// </summary>
    public class TunnelPeerAddresses
    {
        public string LocalAddress { get; set; }

        public string RemoteAddress { get; set; }
    }
}
