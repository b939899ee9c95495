/*
 * Reverse-resolves a batch of addresses in parallel. Resolve queues one thread-pool work item per
 * address; each item writes its host name into its own array slot and signals a shared countdown.
 * Resolve then waits for the count to reach zero and splits the results into a name map and the
 * unresolved list.
 */
using System.Collections.Generic;
using System.Threading;

namespace Common
{
    /// <summary>
    /// Resolves each address of a batch on a thread-pool thread and waits for all of them.
    /// </summary>
    public class DnsResolverThreaded : IDnsResolver
    {
        private CountdownEvent pending;

        public bool ResolveIPs { get; set; }

        public Dictionary<string, string> Resolve(List<string> addresses, DnsResolverStatic.AddressType addressType, ref List<string> unresolved)
        {
            if (unresolved == null)
            {
                unresolved = new List<string>();
            }
            Dictionary<string, string> resolved = new Dictionary<string, string>();
            // With lookups off or no addresses, every address is reported unresolved and nothing
            // is queued.
            if (!this.ResolveIPs || addresses.Count == 0)
            {
                unresolved.AddRange(addresses);
                return resolved;
            }

            string[] hostNames = new string[addresses.Count];
            this.pending = new CountdownEvent(addresses.Count);
            for (int i = 0; i < addresses.Count; i++)
            {
                // Each work item needs its own copy of the index, not the shared loop variable.
                int index = i;
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        hostNames[index] = DnsResolverStatic.ResolveIpToHostname(addresses[index]);
                    }
                    finally
                    {
                        // Signalling in finally counts the item down even if the lookup throws.
                        this.pending.Signal();
                    }
                });
            }
            // All array slots are written once this returns.
            this.pending.Wait();

            for (int i = 0; i < addresses.Count; i++)
            {
                // A reverse lookup that finds no name may give back the address itself.
                if (string.IsNullOrEmpty(hostNames[i]) || hostNames[i] == addresses[i])
                {
                    unresolved.Add(addresses[i]);
                }
                else
                {
                    resolved[addresses[i]] = hostNames[i];
                }
            }
            return resolved;
        }

        public void Dispose()
        {
            if (this.pending != null)
            {
                this.pending.Dispose();
                this.pending = null;
            }
        }
    }
}
