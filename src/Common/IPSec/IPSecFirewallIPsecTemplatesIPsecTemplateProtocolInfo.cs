/*
 * Gathers the protocol settings of an IPsec template; methods are string lists allowing several
 * choices, and TunnelPeerAddresses holds the local and remote end points as text.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Protocol settings of an IPsec template.
    /// </summary>
    public class IPSecFirewallIPsecTemplatesIPsecTemplateProtocolInfo
    {
        public string ProtocolType { get; set; }

        public string EncapsulationType { get; set; }

        public string CompressionMethod { get; set; }

        public string ExtendedSequenceNumberSize { get; set; }

        public List<string> AuthenticationMethod { get; set; }

        public List<string> EncryptionMethod { get; set; }

        public TunnelPeerAddresses TunnelPeerAddresses { get; set; }
    }
}
