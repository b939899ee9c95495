/*
 * Resolves one AddressDetails in place, as a thread-pool callback, by filling in whichever of the
 * host name and IPv4 address is missing. The instance holds the record, and CallbackResolveObject
 * receives the shared ThreadStateInfo as its state argument. A checked host name is looked up with
 * Dns.GetHostEntry to get an IPv4 address; failing that, a valid IPv4 address is looked up to get
 * a host name. The record gets Ready or Error with a message, and the shared state is always told
 * the item has finished.
 */
using Common;
using LocksmithCore;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    public class ResolveAddressThreaded
    {
        private AddressDetails addressDetail;
        public ResolveAddressThreaded(AddressDetails input)
        {
            this.addressDetail = input;
        }

        public void CallbackResolveObject(Object stateInfo)
        {
            // Cast the "state" object back to ThreadStateInfo
            ThreadStateInfo info = (ThreadStateInfo)stateInfo;

            // When the shared state is canceled no lookup is done and the record keeps its current
            // Status, but ThreadsFinishedCheck below still runs.
            if (!info.Canceled)
            {
                // hostname can only contain alphanumeric, underscore, dash, and periods
                Regex regex = new Regex(@"^[a-zA-Z0-9\-\._]*$");

                bool hasHostNameValue = !string.IsNullOrEmpty(addressDetail.HostName);
                bool isIpAddressIpv4Address = DnsResolverStatic.IsIPv4Type(addressDetail.IPAddress);

                // The error branch is taken only when the host name is missing or has characters
                // outside the pattern, and the IP address is not IPv4.
                if ((!hasHostNameValue || !regex.Match(addressDetail.HostName).Success) && !isIpAddressIpv4Address)
                {
                    addressDetail.Status = Status.Error;
                    addressDetail.ErrorMessage = "IPAddress and HostName are invalid.";
                }
                else if (hasHostNameValue && regex.Match(addressDetail.HostName).Success)
                {
                    string errorMessage = string.Empty;
                    // Get IpAddress from Hostname
                    string resolvedString = ResolveHostnameToIp(addressDetail.HostName, out errorMessage);
                    
                    // A valid host name wins over any IP address already present, so a failed
                    // lookup marks the record Error even if its IPv4 address was usable.
                    if (DnsResolverStatic.IsIPv4Type(resolvedString))
                    {
                        addressDetail.IPAddress = resolvedString;
                        addressDetail.Status = Status.Ready;
                    }
                    else
                    {
                        addressDetail.Status = Status.Error;
                        addressDetail.ErrorMessage = errorMessage;
                    }
                }
                else if (isIpAddressIpv4Address)
                {
                    // Get Hostname from IpAddress
                    string resolvedString = DnsResolverStatic.ResolveIpToHostname(addressDetail.IPAddress);
                    addressDetail.HostName = resolvedString;
                    addressDetail.Status = Status.Ready;
                }
            }

            // This is outside the cancel check so that every queued item reports back to the
            // shared state.
            info.ThreadsFinishedCheck();
        }

        /// <summary>
        /// Resolve the hostname to the IPAddress. We come from a device discovery so we only resolve to an IPv4 Address
        /// </summary>
        /// <param name="hostnameToResolve"></param>
        /// <returns></returns>
        private string ResolveHostnameToIp(string hostnameToResolve, out string errorMessage)
        {
            errorMessage = string.Empty;

            string ip = string.Empty;
            try
            {
                IPHostEntry dnsToUse = Dns.GetHostEntry(hostnameToResolve);

                foreach (IPAddress addr in dnsToUse.AddressList)
                {
                    // Only the first InterNetwork (IPv4) entry is kept; if there is none, the
                    // empty string comes back with no error message.
                    if (addr.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ip = addr.ToString();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
            return ip;
        }
    }
}
