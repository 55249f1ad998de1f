/*
 * Test doubles for the registration tests. Ports hands out free loopback ports.
 * RecordingClientFactory wraps real registration clients and records each heartbeat answer and
 * each unregistration, for the tests to poll from other threads. OneServerDiscovery reports one
 * fixed endpoint after a short delay and can raise ServerStarted when asked. TcpConnectivity
 * counts a url as reachable when a TCP connection to it opens. LoopbackHost stands for a machine
 * with no interface addresses, loopback subnets and a fixed fingerprint.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.Discovery;
using Evvovik.HardwareInfo;
using Evvovik.Net;
using Evvovik.Registration;

namespace Evvovik.Tests.Registration
{
    internal static class Ports
    {
        public static int Free()
        {
            // Port 0 lets the system choose a free port. Reading it and stopping the listener
            // leaves a port that was free a moment ago, for the test to bind.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    /// <summary>Registration clients that note the heartbeats (id and answer, or the error) and unregistrations they send.</summary>
    internal sealed class RecordingClientFactory : IRegistrationClientFactory
    {
        /// <summary>
        /// Real clients over HTTP, so every call still reaches the stub server.
        /// </summary>
        private readonly RegistrationClientFactory _inner = new RegistrationClientFactory(new Evvovik.Net.Http.HttpClientFactory());
        /// <summary>
        /// This list's lock also guards _unregistrations, so both lists have one lock.
        /// </summary>
        private readonly List<Tuple<Guid, HeartbeatResult?>> _heartbeats = new List<Tuple<Guid, HeartbeatResult?>>();
        private readonly List<Guid> _unregistrations = new List<Guid>();

        /// <summary>Each heartbeat sent: the id and the answer, null for an error.</summary>
        public List<Tuple<Guid, HeartbeatResult?>> Heartbeats { get { lock (_heartbeats) return new List<Tuple<Guid, HeartbeatResult?>>(_heartbeats); } }
        /// <summary>
        /// Both properties return copies made under the lock, so the tests can enumerate them while
        /// the provider's threads keep adding.
        /// </summary>
        public List<Guid> Unregistrations { get { lock (_heartbeats) return new List<Guid>(_unregistrations); } }

        public IRegistrationClient CreateClient(UrlBuilder urlBuilder) => new Client(this, _inner.CreateClient(urlBuilder));

        private sealed class Client : IRegistrationClient
        {
            private readonly RecordingClientFactory _owner;
            private readonly IRegistrationClient _inner;

            public Client(RecordingClientFactory owner, IRegistrationClient inner) { _owner = owner; _inner = inner; }

            /// <summary>
            /// result stays null when the inner call throws. The finally then records (id, null)
            /// and the exception goes on to the provider; a successful call records (id, Succeed)
            /// or (id, Unknown).
            /// </summary>
            public async Task<HeartbeatResult> SendHeartbeat(Guid serviceId, CancellationToken cancellationToken)
            {
                HeartbeatResult? result = null;
                try { return (result = await _inner.SendHeartbeat(serviceId, cancellationToken)).Value; }
                finally { lock (_owner._heartbeats) _owner._heartbeats.Add(Tuple.Create(serviceId, result)); }
            }

            /// <summary>
            /// Recorded before the request is sent, so an unregistration counts even when the call
            /// fails or the server is down.
            /// </summary>
            public Task UnregisterService(Guid uniqueId, CancellationToken cancellationToken = default)
            {
                lock (_owner._heartbeats) _owner._unregistrations.Add(uniqueId);
                return _inner.UnregisterService(uniqueId, cancellationToken);
            }

            /// <summary>
            /// The calls below are passed straight on without recording.
            /// </summary>
            public Task<Guid> RegisterService(RegistrationDataDto data, CancellationToken cancellationToken = default) => _inner.RegisterService(data, cancellationToken);
            public Task<List<RegisteredServiceDto>> ListServices(string searchTerm = null, bool fetchHostName = true, CancellationToken cancellationToken = default) => _inner.ListServices(searchTerm, fetchHostName, cancellationToken);
            public Task<List<RegisteredServiceBaseDto>> ListServicesBaseData(string searchTerm = null, CancellationToken cancellationToken = default) => _inner.ListServicesBaseData(searchTerm, cancellationToken);
        }
    }

    /// <summary>Discovery that knows one registry server (the stub server).</summary>
    internal sealed class OneServerDiscovery : IDiscoveryClient
    {
        private readonly IRegistrationServerEndpoint _endpoint;

        public OneServerDiscovery(IRegistrationServerEndpoint endpoint) { _endpoint = endpoint; }

        public event EventHandler<DiscoveryClientEventArgs> ServerStarted;
        public event EventHandler<DiscoveryClientEventArgs> ServerShutdown;
        public event EventHandler<DiscoveryClientServiceEventArgs> ServiceUp;
        public event EventHandler<DiscoveryClientServiceEventArgs> ServiceDown;

        /// <summary>What discovery reports when the server announces its start.</summary>
        public void AnnounceStart() => ServerStarted?.Invoke(this, new DiscoveryClientEventArgs(_endpoint));

        /// <summary>
        /// Only IPv4 loopback, matching the one address of the endpoints the tests build.
        /// </summary>
        public IReadOnlyCollection<IPAddress> LocalAddresses => new[] { IPAddress.Loopback };

        /// <summary>
        /// A null endpoint yields an empty array; the consumer test relies on this so that only its
        /// configured endpoints are used.
        /// </summary>
        public async Task<IReadOnlyCollection<IRegistrationServerEndpoint>> GetServers(CancellationToken cancellationToken)
        {
            // an answer comes over the network, so it is never there at once
            await Task.Delay(100, cancellationToken);
            return _endpoint == null ? new IRegistrationServerEndpoint[0] : new[] { _endpoint };
        }
    }

    /// <summary>Reachable = a TCP connection to the url's host and port opens.</summary>
    internal sealed class TcpConnectivity : IServiceConnectivity
    {
        /// <summary>
        /// Only a SocketException maps to false; any other exception from the connect, such as one
        /// caused by a url without a usable port, reaches the caller.
        /// </summary>
        public async Task<bool> IsReachable(Uri url, string serviceName, string fingerprint, CancellationToken cancellationToken)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    await client.ConnectAsync(url.Host, url.Port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }

    /// <summary>This host: no network interface addresses besides loopback, a fixed fingerprint.</summary>
    internal sealed class LoopbackHost : ISubnet, INetworkInterfaceAddressInformation, IHardwareFingerprint
    {
        public SubnetInfo GetSubnetInfo(IPAddress address)
            => address.AddressFamily == AddressFamily.InterNetwork
                ? new SubnetInfo(IPAddress.Parse("255.0.0.0"), IPAddress.Parse("127.0.0.0"), PhysicalAddress.None)
                : new SubnetInfo(IPAddress.IPv6Loopback, IPAddress.IPv6Loopback, PhysicalAddress.None);

        /// <summary>
        /// No interface addresses, and the observable below never emits, so the set never changes.
        /// </summary>
        public IReadOnlyCollection<UnicastIPAddressInformation> Addresses => new UnicastIPAddressInformation[0];

        public IObservable<IReadOnlyCollection<UnicastIPAddressInformation>> AddressesChanged
            => Observable.Never<IReadOnlyCollection<UnicastIPAddressInformation>>();

        /// <summary>
        /// Sent as the Fingerprint in the registration data, where the first registration test
        /// checks it.
        /// </summary>
        public string Fingerprint => "test-host";
    }
}
