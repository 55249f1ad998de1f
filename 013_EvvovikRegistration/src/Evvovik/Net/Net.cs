// Evvovik.Net is not in the code base; written from the calls of ServiceProvider,
// ServiceConsumer and MultiUrlServiceClient. The implementations (network interfaces, reachability
// probes) belong to that library and are supplied by the host.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.Net
{
    public interface IServiceConnectivity
    {
        /// <summary>Tells whether the service of that name answers at the url (with that certificate fingerprint).</summary>
        Task<bool> IsReachable(Uri url, string serviceName, string fingerprint, CancellationToken cancellationToken);
    }

    public class SubnetInfo
    {
        public IPAddress SubnetMask { get; }
        public IPAddress NetworkAddress { get; }
        public PhysicalAddress MacAddress { get; }

        public SubnetInfo(IPAddress subnetMask, IPAddress networkAddress, PhysicalAddress macAddress)
        {
            SubnetMask = subnetMask;
            NetworkAddress = networkAddress;
            MacAddress = macAddress;
        }
    }

    public interface ISubnet
    {
        SubnetInfo GetSubnetInfo(IPAddress address);
    }

    public interface INetworkInterfaceAddressInformation
    {
        IReadOnlyCollection<UnicastIPAddressInformation> Addresses { get; }

        IObservable<IReadOnlyCollection<UnicastIPAddressInformation>> AddressesChanged { get; }
    }

    public static class IPAddressExtensions
    {
        /// <summary>The System.Net address that a network interface entry reports.</summary>
        public static IPAddress ToImplementation(this IPAddress address)
        {
            return address;
        }
    }
}
