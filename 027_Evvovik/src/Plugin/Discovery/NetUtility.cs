/*
 * Computes IPv4 subnet membership, lists and checks the host's IPv4 addresses, and opens UDP
 * sockets for multicast discovery. Subnet checks AND each address with a mask. The mask is either
 * given or taken from the network interface that owns the local address. When no interface mask is
 * found, the two-argument IsIpAddressLocal falls back to plain equality. Address listing resolves
 * the host name through DNS, and IsIpAddressValid checks membership in that list. The two socket
 * factories return UdpClients that have already joined the multicast group on the chosen local
 * interface, ready for Receiver and Sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Holds no fields; each call queries DNS or the network interfaces afresh, so results follow
    /// the current machine state.
    /// </summary>
    internal class NetUtility
    {
        /// <summary>
        /// Gets the network address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Lengths of IP address and subnet mask do not match.</exception>
        public static IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            // Null in either argument yields null rather than an exception, so callers must handle
            // a null result.
            if (Equals(address, null) || Equals(subnetMask, null))
            {
                return null;
            }
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            // An IPv4 address has 4 bytes and an IPv6 one 16, so mixing families, such as an IPv4
            // address with an IPv6 mask, throws here.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                // The byte-wise AND keeps only the network part: address bytes 10,0,0,5 with mask
                // bytes 255,255,255,0 give 10,0,0,0.
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & subnetMaskBytes[i]);
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Two addresses share a subnet when their network addresses match. Local and mask must be
        /// non-null because localSub is dereferenced directly, while a null remote only yields
        /// false.
        /// </summary>
        public bool IsInSameSubNet(IPAddress local, IPAddress remote, IPAddress mask)
        {
            IPAddress localSub = GetNetworkAddress(local, mask);
            IPAddress remoteSub = GetNetworkAddress(remote, mask);

            return localSub.Equals(remoteSub);
        }

        /// <summary>
        /// Determines whether [is ip address local] [the specified local].
        /// </summary>
        /// <param name="local">The local.</param>
        /// <param name="remote">The remote.</param>
        /// <param name="mask">The mask.</param>
        /// <returns></returns>
        public virtual bool? IsIpAddressLocal(IPAddress local, IPAddress remote, IPAddress mask)
        {
            if (local == null || remote == null)
            {
                return null;
            }

            // Any null argument gives null, so callers can tell "unknown" apart from "not local".
            return mask == null ? (bool?)null : CheckForIpAddressLocal(local, remote, mask);
        }

        /// <summary>
        /// Determines whether [is ip address local] [the specified local].
        /// </summary>
        /// <param name="local">The local.</param>
        /// <param name="remote">The remote.</param>
        /// <returns></returns>
        public virtual bool? IsIpAddressLocal(IPAddress local, IPAddress remote)
        {
            if (local == null || remote == null)
            {
                return null;
            }
            // The mask comes from the up, non-loopback IPv4 interface that owns local; if local is
            // not assigned to such an interface, there is no mask.
            IPAddress mask = GetIPv4Mask(local);
            if (mask == null)
            {
                // Without a mask, the only address treated as local is local itself.
                return local.Equals(remote);
            }

            return CheckForIpAddressLocal(local, remote, mask);
        }

        /// <summary>
        /// Gets the ip addresses.
        /// </summary>
        /// <returns></returns>
        public virtual IList<IPAddress> GetIpAddresses()
        {
            string hostName = Dns.GetHostName();

            // Addresses come from DNS resolution of this host's name, so the result depends on the
            // resolver as well as on the interfaces.
            IPAddress[] ipAddresses = Dns.GetHostEntry(hostName).AddressList;

            // Keeps IPv4 entries except one fixed address and sorts them by text, descending.
            // Because the comparison is on strings, an address starting with 9 comes before one
            // starting with 10.
            List<IPAddress> validV4Addresses = ipAddresses
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork && a.ToString() != "192.168.232.1")
                .OrderBy(s => s.ToString()).Reverse()
                .ToList();

            return validV4Addresses;
        }

        /// <summary>
        /// Determines whether [is ip address valid] [the specified ip address].
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns>
        ///   <c>true</c> if [is ip address valid] [the specified ip address]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsIpAddressValid(IPAddress ipAddress)
        {
            if (ipAddress == null)
            {
                return false;
            }

            // Re-resolves the host on every call; nothing is cached between calls.
            IList<IPAddress> ipAddresses = GetIpAddresses();

            return ipAddresses.Any(address => address.Equals(ipAddress));
        }

        /// <summary>
        /// Gets the ip multicast receiver.
        /// </summary>
        /// <param name="localIpAddr">The local ip addr.</param>
        /// <param name="discIp">The disc ip.</param>
        /// <param name="discPort">The disc port.</param>
        /// <returns></returns>
        public virtual UdpClient GetIpMulticastReceiver(IPAddress localIpAddr, IPAddress discIp, int discPort)
        {
            var udp = new UdpClient();
            // ReuseAddress must be set before Bind to take effect; it lets other sockets on this
            // host bind the same address and port.
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
            var rcvEp = new IPEndPoint(localIpAddr, discPort);
            // Binding to the local address and discovery port ties reception to one interface; the
            // bound endpoint is not the multicast address itself.
            udp.Client.Bind(rcvEp);
            // Passing localIpAddr selects the interface on which group membership is made.
            udp.JoinMulticastGroup(discIp, localIpAddr);

            return udp;
        }

        /// <summary>
        /// Gets the ip multicast sender.
        /// </summary>
        /// <param name="localIpAddr">The local ip addr.</param>
        /// <param name="discIp">The disc ip.</param>
        /// <param name="discPort">The disc port.</param>
        /// <returns></returns>
        public virtual UdpClient GetIpMulticastSender(IPAddress localIpAddr, IPAddress discIp, int discPort)
        {
            // The client is left unbound; sends go to an explicit endpoint, and any receive on it
            // times out after 2000 milliseconds.
            var sndUdp = new UdpClient { Client = { ReceiveTimeout = 2000 } };
            UdpClient udp = sndUdp;
            // Group membership is made on the given local interface, the same way the receiver
            // joins.
            udp.JoinMulticastGroup(discIp, localIpAddr);

            return udp;
        }

        /// <summary>
        /// Compares only the first four bytes of each address. BitConverter uses machine byte
        /// order, but all three values are converted the same way, so the masked comparison equals
        /// a byte-wise one. Example: mask 255,255,0,0 with remote 10,1,7,7 and local 10,1,2,3 gives
        /// 10,1,0,0 on both sides, so the result is true.
        /// </summary>
        private static bool? CheckForIpAddressLocal(IPAddress local, IPAddress remote, IPAddress mask)
        {
            uint ipAddress = BitConverter.ToUInt32(mask.GetAddressBytes(), 0);
            uint destAddress = BitConverter.ToUInt32(remote.GetAddressBytes(), 0);
            uint ipLocalAdress = BitConverter.ToUInt32(local.GetAddressBytes(), 0);

            return (destAddress & ipAddress) == (ipLocalAdress & ipAddress);
        }

        private static IPAddress GetIPv4Mask(IPAddress hostAddress)
        {
            var ipInformation = GetUnicastIpAddressInformation(hostAddress);

            // Null when no interface entry matches, which makes the caller fall back to equality.
            return ipInformation?.IPv4Mask;
        }

        private static UnicastIPAddressInformation GetUnicastIpAddressInformation(IPAddress hostAddress)
        {
            var ifaces = NetworkInterface.GetAllNetworkInterfaces();

            // No interfaces at all means no entry and therefore no mask.
            if (ifaces.Length < 1)
            {
                return null;
            }
            foreach (NetworkInterface iface in ifaces)
            {
                // Interfaces that are loopback, of unknown type, without IPv4 support, or not
                // operationally up are never searched.
                if (iface.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                   iface.NetworkInterfaceType == NetworkInterfaceType.Unknown ||
                   !iface.Supports(NetworkInterfaceComponent.IPv4) ||
                   iface.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }
                IPInterfaceProperties properties = iface.GetIPProperties();
                UnicastIPAddressInformationCollection unicastAddresses = properties.UnicastAddresses;

                // Returns the first IPv4 unicast entry equal to hostAddress, so an address present
                // on several interfaces resolves to the first one enumerated.
                foreach (UnicastIPAddressInformation unicastAddress in unicastAddresses.Where(unicastAddress => unicastAddress != null &&
                                                                                                                 unicastAddress.Address != null &&
                                                                                                                 unicastAddress.Address.Equals(hostAddress) &&
                                                                                                                 unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    return unicastAddress;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the addresses held by an Ethernet adapter whose name and description lack a fixed
        /// marker text. If none qualify, or enumeration throws, the input list is returned as
        /// given.
        /// </summary>
        private static IEnumerable<IPAddress> ValidNetworkAddresses(List<IPAddress> ipAddresses)
        {
            try
            {
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

                // Only Ethernet-type adapters are examined, so an address held only by another
                // adapter type is never kept by this filter.
                List<NetworkInterface> ethernetAdapters = adapters.Where(s => s.NetworkInterfaceType == NetworkInterfaceType.Ethernet).ToList();

                IList<IPAddress> ipAddrList = new List<IPAddress>();
                foreach (IPAddress address in ipAddresses)
                {
                    if (IsIpAddressNonVirtualBox(ethernetAdapters, address))
                    {
                        ipAddrList.Add(address);
                    }
                }

                // An empty filtered list falls back to the full input rather than returning
                // nothing.
                return ipAddrList.Count == 0 ? ipAddresses : ipAddrList;
            }
            catch (Exception ex)
            {
                LoggerFactory.Fatal(ex);
            }
            return ipAddresses;
        }

        /// <summary>
        /// The first Ethernet adapter that holds the address decides the result: true if it lacks
        /// the marker text, false if it has it. An address found on no Ethernet adapter also gives
        /// false.
        /// </summary>
        private static bool IsIpAddressNonVirtualBox(IEnumerable<NetworkInterface> ethernetAdapters, IPAddress address)
        {
            foreach (NetworkInterface iface in ethernetAdapters)
            {
                IPInterfaceProperties properties = iface.GetIPProperties();
                UnicastIPAddressInformationCollection unicastAddresses = properties.UnicastAddresses;

                IEnumerable<UnicastIPAddressInformation> listFilter = unicastAddresses.Where(m => m.Address.Equals(address));

                //if filter is empty then list does not include specified IP address
                if (listFilter.Any())
                {
                    //break out of loop here and return
                    if (iface.Name.Contains("VirtualBox") || iface.Description.Contains("VirtualBox"))
                    {
                        LoggerFactory.Trace("Skip virtual address {0}", address);

                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
