using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Resolves a batch of addresses.
    /// </summary>
    public interface IDnsResolver : IDisposable
    {
        /// <summary>
        /// When set, IP addresses are looked up for their host names; otherwise they are all
        /// returned as unresolved.
        /// </summary>
        bool ResolveIPs { get; set; }

        /// <summary>
        /// The host name of each address that resolves, keyed by the address. The addresses that
        /// do not resolve are added to unresolved, which is created when null.
        /// </summary>
        Dictionary<string, string> Resolve(List<string> addresses, DnsResolverStatic.AddressType addressType, ref List<string> unresolved);
    }
}
