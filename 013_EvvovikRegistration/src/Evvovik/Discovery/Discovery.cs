// Evvovik.Discovery is not in the code base; written from the calls of ServiceProvider,
// ServiceConsumer and RegisteredServices. The discovery client itself (finding registry servers)
// belongs to that library and is supplied by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.Discovery
{
    /// <summary>A registry server (SRS): its scheme, port, certificate fingerprint and addresses.</summary>
    public interface IRegistrationServerEndpoint
    {
        string Fingerprint { get; }
        string Scheme { get; }
        int Port { get; }
        IReadOnlyList<IPAddress> Addresses { get; }
    }

    public class RegistrationServerEndpoint : IRegistrationServerEndpoint
    {
        /// <summary>The service name under which a registry server answers reachability probes.</summary>
        public const string SrsServiceName = "RegistrationService";

        public Guid Id { get; }
        public string Fingerprint { get; }
        public string Scheme { get; }
        public int Port { get; }
        public IReadOnlyList<IPAddress> Addresses { get; }

        public RegistrationServerEndpoint(Guid id, string fingerprint, string scheme, int port, IEnumerable<IPAddress> addresses)
        {
            Id = id;
            Fingerprint = fingerprint;
            Scheme = scheme ?? throw new ArgumentNullException(nameof(scheme));
            Port = port;
            Addresses = (addresses ?? throw new ArgumentNullException(nameof(addresses))).ToList();
        }

        public override string ToString()
        {
            return $"{Scheme}://[{string.Join(", ", Addresses)}]:{Port}";
        }
    }

    public class DiscoveryClientEventArgs : EventArgs
    {
        public IRegistrationServerEndpoint EndPoint { get; }

        public DiscoveryClientEventArgs(IRegistrationServerEndpoint endPoint)
        {
            EndPoint = endPoint;
        }
    }

    public class DiscoveryClientServiceEventArgs : EventArgs
    {
    }

    public interface IDiscoveryClient
    {
        event EventHandler<DiscoveryClientEventArgs> ServerStarted;
        event EventHandler<DiscoveryClientEventArgs> ServerShutdown;
        event EventHandler<DiscoveryClientServiceEventArgs> ServiceUp;
        event EventHandler<DiscoveryClientServiceEventArgs> ServiceDown;

        IReadOnlyCollection<IPAddress> LocalAddresses { get; }

        Task<IReadOnlyCollection<IRegistrationServerEndpoint>> GetServers(CancellationToken cancellationToken);
    }
}

namespace Evvovik.Discovery.Client
{
    /// <summary>A service as a registry server lists it.</summary>
    public interface IRegisteredServiceDto
    {
        Guid UniqueId { get; }
    }
}
