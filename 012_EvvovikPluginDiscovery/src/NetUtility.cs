/*
 * Answers IPv4 questions for discovery: which addresses this host has, whether two addresses share
 * a subnet, and how to open UDP multicast sockets. The subnet checks AND each address with a mask
 * and compare the results. A mask is either passed in or looked up from the active, non-loopback
 * adapter that carries the local address. The socket helpers join a multicast group on a chosen
 * local interface and return the client, which the caller then owns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Evvovik.Plugin.Discovery
{
    public class NetUtility
    {
        public static IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            if (address == null || subnetMask == null)
            {
                return null;
            }

            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < broadcastAddress.Length; i++)
            {
                // Bitwise AND keeps only the network bits, byte by byte.
                broadcastAddress[i] = (byte) (ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        public bool IsInSameSubNet(IPAddress local, IPAddress remote, IPAddress mask)
        {
            var network1 = GetNetworkAddress(local, mask);
            var network2 = GetNetworkAddress(remote, mask);

            return network1.Equals(network2);
        }

        /// <summary>
        /// Returns null rather than false when either address or the mask is missing, so callers
        /// can tell "unknown" from "not local".
        /// </summary>
        public virtual bool? IsIpAddressLocal(IPAddress local, IPAddress remote, IPAddress mask)
        {
            if (local == null || remote == null)
            {
                return null;
            }
            return mask != null ? CheckForIpAddressLocal(local, remote, mask) : null;
        }

        public virtual bool? IsIpAddressLocal(IPAddress local, IPAddress remote)
        {
            if (local == null || remote == null)
            {
                return null;
            }
            // The mask comes from the local adapter configuration, so a local address not assigned
            // to any active IPv4 adapter yields no mask.
            var mask = GetIPv4Mask(local);
            // Without a mask, only the exact same address counts as local.
            return mask != null ? CheckForIpAddressLocal(local, remote, mask) : local.Equals(remote);
        }

        public virtual IList<IPAddress> GetIpAddresses()
        {
            string strHostName = Dns.GetHostName();

            var ipEntry = Dns.GetHostEntry(strHostName);
            var ipAddresses = ipEntry.AddressList;

            var addressList = ipAddresses.Where(a => a.AddressFamily == AddressFamily.InterNetwork && a.ToString() != "192.168.232.1").OrderBy(s => s.ToString()).Reverse().ToList();

            return addressList;
        }

        public virtual bool IsIpAddressValid(IPAddress ipAddress)
        {
            if (ipAddress == null)
            {
                return false;
            }
            // Resolves the host's addresses again on every call, so the result reflects the
            // current DNS host entry.
            var ipAddresses = GetIpAddresses();
            return ipAddresses.Any(address => address.Equals(ipAddress));
        }

        public virtual UdpClient GetIpMulticastReceiver(IPAddress localIpAddr, IPAddress discIp, int discPort)
        {
            var receiveSocket = new UdpClient();
            // ReuseAddress must be set before Bind so several sockets on this machine can share
            // the discovery port.
            receiveSocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

            var localLocal = new IPEndPoint(IPAddress.Any, discPort); // a socket bound to a unicast address gets no multicast on Linux
            receiveSocket.Client.Bind(localLocal);
            // Passing the local address picks the interface on which the group membership is made.
            receiveSocket.JoinMulticastGroup(discIp, localIpAddr);

            return receiveSocket;
        }

        public virtual UdpClient GetIpMulticastSender(IPAddress localIpAddr, IPAddress discIp, int discPort)
        {
            // A 2000 ms receive timeout makes a blocking receive on this client fail with a socket
            // error instead of waiting forever.
            var multiCastSocket = new UdpClient
            {
                Client = { ReceiveTimeout = 2000 }
            };
            multiCastSocket.JoinMulticastGroup(discIp, localIpAddr);

            return multiCastSocket;
        }

        private static bool? CheckForIpAddressLocal(IPAddress local, IPAddress remote, IPAddress mask)
        {
            var maskAddress = BitConverter.ToUInt32(mask.GetAddressBytes(), 0);
            var broadCastIpAddress = BitConverter.ToUInt32(remote.GetAddressBytes(), 0);
            var localAddress = BitConverter.ToUInt32(local.GetAddressBytes(), 0);
            return (broadCastIpAddress & maskAddress) == (localAddress & maskAddress);
        }

        private static IPAddress GetIPv4Mask(IPAddress hostAddress)
        {
            var info = GetUnicastIpAddressInformation(hostAddress);
            return info != null ? info.IPv4Mask : null;
        }

        private static UnicastIPAddressInformation GetUnicastIpAddressInformation(IPAddress hostAddress)
        {
            var adapters = NetworkInterface.GetAllNetworkInterfaces();
            if (adapters.Length < 1)
            {
                return null;
            }
            foreach (var adapter in adapters)
            {
                // Skips loopback, unknown-type, non-IPv4 and down adapters, so a mask is only
                // found for an address on a working interface.
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                    adapter.NetworkInterfaceType == NetworkInterfaceType.Unknown ||
                    !adapter.Supports(NetworkInterfaceComponent.IPv4) ||
                    adapter.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }

                var adapterProperties = adapter.GetIPProperties();
                var addresses = adapterProperties.UnicastAddresses;
                foreach (var unicastAddress in addresses.Where(unicastAddress =>
                    unicastAddress != null &&
                    unicastAddress.Address != null &&
                    unicastAddress.Address.Equals(hostAddress) &&
                    unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    // The first matching IPv4 unicast entry wins. Its IPv4Mask is what GetIPv4Mask
                    // returns.
                    return unicastAddress;
                }
            }

            return null;
        }

        /// <summary>
        /// Narrows the list to addresses on Ethernet adapters not named VirtualBox. If that leaves
        /// nothing, or adapter enumeration throws, the input list is returned unchanged, so the
        /// result is empty only when the input is.
        /// </summary>
        private static IEnumerable<IPAddress> ValidNetworkAddresses(List<IPAddress> ipAddresses)
        {
            try
            {

                var adapters = NetworkInterface.GetAllNetworkInterfaces();
                var ethernetAdapters = adapters.Where(s => s.NetworkInterfaceType == NetworkInterfaceType.Ethernet).ToList();

                var ipAddressResult = new List<IPAddress>();
                foreach (var ipAddress in ipAddresses)
                {
                    if (IsIpAddressNonVirtualBox(ethernetAdapters, ipAddress))
                    {
                        ipAddressResult.Add(ipAddress);
                    }

                }
                //if ipadress result es empty return ipAddresses
                if (ipAddressResult.Count == 0)
                {
                    return ipAddresses;
                }

                return ipAddressResult;
            }
            catch (Exception ex)
            {
                // The exception is passed to LoggerFactory.Fatal and not rethrown, which leads to
                // the fallback below.
                LoggerFactory.Fatal(ex);
            }
            return ipAddresses;
        }

        private static bool IsIpAddressNonVirtualBox(IEnumerable<NetworkInterface> ethernetAdapters, IPAddress address)
        {
            foreach (var ethernetAdapter in ethernetAdapters)
            {
                var adapterProperties = ethernetAdapter.GetIPProperties();
                var addresses = adapterProperties.UnicastAddresses;

                // An adapter counts as carrying the address if any of its unicast entries equals
                // it.
                var udAddresses = addresses.Where(m => m.Address.Equals(address));

                if (udAddresses.Any())
                {
                    // The first Ethernet adapter that carries the address decides. A VirtualBox
                    // match in either name or description excludes it.
                    if (ethernetAdapter.Name.Contains("VirtualBox") || ethernetAdapter.Description.Contains("VirtualBox"))
                    {
                        LoggerFactory.Trace("Skip virtual address {0}", address);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            // An address not found on any Ethernet adapter is treated as not valid.
            return false;
        }
    }
}
