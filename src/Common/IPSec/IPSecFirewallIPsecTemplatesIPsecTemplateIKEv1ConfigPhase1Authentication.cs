/*
 * Holds IKEv1 phase 1 authentication: the key text, with PreSharedKeyType giving its
 * authentication method and encoding.
 */
namespace Common
{
    /// <summary>
    /// Phase 1 authentication of IKEv1.
    /// </summary>
    public class IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPhase1Authentication
    {
        public string AuthenticationType { get; set; }

        public string PreSharedKey { get; set; }

        public PreSharedKeyType PreSharedKeyType { get; set; }
    }
}
