// Stand-in for the device-communication platform's discovery library: starts discoveries. The
// simulated network is the device file: a range discovery finds the devices whose address (an
// IPv4 address) lies in one of the ranges; a subnet discovery (with or without a directory path
// and hop count) finds every device of the file. A device's ticket comes from its <mco> elements
// marked identity="serialNumber|model|macAddress|hostName|firmware|networkFirmware". The devices
// are reported on a thread-pool thread in batches of NotificationSlice, then DiscoveryComplete is
// called with their number.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Linq;
using EapDeviceLib;

namespace HP.IndependentDiscovery
{
    public class DiscoveryFacade
    {
        // Discoveries cancelled and not yet finished.
        private static readonly ConcurrentDictionary<Guid, bool> cancelled = new ConcurrentDictionary<Guid, bool>();

        public DiscoveryFacade()
        {
            this.NotificationSlice = 1;
        }

        /// <summary>
        /// How many devices each NodesDiscovered call reports at most.
        /// </summary>
        public int NotificationSlice { get; set; }

        public void StartDiscovery(Guid discoveryId, string ldapPath, bool localSubnet, int hops, DiscoveryCredentials credentials, IDiscoveryObject discoveryObject)
        {
            this.Start(discoveryId, address => true, discoveryObject);
        }

        public void StartDiscovery(Guid discoveryId, IPRangeCollection ranges, DiscoveryCredentials credentials, IDiscoveryObject discoveryObject)
        {
            List<Tuple<uint, uint>> bounds = ranges.Select(r => Tuple.Create(ToNumber(IPAddress.Parse(r.StartAddress)), ToNumber(IPAddress.Parse(r.EndAddress)))).ToList();
            this.Start(
                discoveryId,
                address =>
                {
                    IPAddress ip;
                    if (!IPAddress.TryParse(address, out ip) || ip.AddressFamily != AddressFamily.InterNetwork)
                    {
                        return false;
                    }
                    uint number = ToNumber(ip);
                    return bounds.Any(b => b.Item1 <= number && number <= b.Item2);
                },
                discoveryObject);
        }

        /// <summary>
        /// Batches not yet reported are dropped; DiscoveryComplete is called with Cancelled.
        /// </summary>
        public void CancelDiscovery(Guid discoveryId)
        {
            cancelled[discoveryId] = true;
        }

        private void Start(Guid discoveryId, Func<string, bool> inScope, IDiscoveryObject discoveryObject)
        {
            List<PrinterIdentificationTicket> found = DeviceFile.Use(
                document => document.Root.Elements("device")
                    .Where(d => inScope(((string)d.Attribute("address") ?? string.Empty).Trim()))
                    .Select(ToTicket)
                    .ToList());
            int slice = Math.Max(1, this.NotificationSlice);
            cancelled.TryRemove(discoveryId, out _);

            Task.Run(() =>
            {
                int reported = 0;
                bool stopped = false;
                while (reported < found.Count)
                {
                    if (cancelled.ContainsKey(discoveryId))
                    {
                        stopped = true;
                        break;
                    }

                    PrinterIdentificationTicketCollection batch = new PrinterIdentificationTicketCollection();
                    foreach (PrinterIdentificationTicket ticket in found.Skip(reported).Take(slice))
                    {
                        batch.Add(ticket);
                    }
                    reported += batch.Count;
                    discoveryObject.NodesDiscovered(batch);
                }

                cancelled.TryRemove(discoveryId, out _);
                discoveryObject.DiscoveryComplete(discoveryId, stopped ? DiscoveryResult.Cancelled : DiscoveryResult.Success, reported);
            });
        }

        private static PrinterIdentificationTicket ToTicket(XElement device)
        {
            Func<string, string> identity = role => device.Elements("mco")
                .Where(m => (string)m.Attribute("identity") == role)
                .Select(m => m.Value)
                .FirstOrDefault();
            return new PrinterIdentificationTicket
            {
                IPv4Address = ((string)device.Attribute("address") ?? string.Empty).Trim(),
                SerialNumber = identity("serialNumber"),
                ModelName = identity("model"),
                MacAddress = identity("macAddress"),
                HostName = identity("hostName"),
                SytemName = identity("hostName"),
                PrinterFirmwareVersion = identity("firmware"),
                NicVersion = identity("networkFirmware")
            };
        }

        private static uint ToNumber(IPAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            if (bytes.Length != 4)
            {
                throw new ArgumentException(address + " is not an IPv4 address.");
            }
            return ((uint)bytes[0] << 24) | ((uint)bytes[1] << 16) | ((uint)bytes[2] << 8) | bytes[3];
        }
    }
}
