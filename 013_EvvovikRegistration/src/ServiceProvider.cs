/*
 * Keeps a service registered with every registration server that discovery reports and keeps each
 * registration alive with a heartbeat. Requests to register come from construction, server-start
 * events, address changes, display-name changes, heartbeat events and failed attempts, and all of
 * them go into one subject that delays each request by its retry count and then runs
 * RegisterWithServerAndStartHeartbeat. That method probes all addresses of a server at once,
 * registers through the first reachable one and starts an ErrorHandlingHeartbeat, which is stored
 * in _currentRegistrations under the endpoint. Shutdown events and repeated heartbeat failures
 * remove entries, and Dispose stops the subscriptions, cancels the shared token and unregisters
 * from every server still held.
 */
using Evvovik.Discovery;
using Evvovik.HardwareInfo;
using Evvovik.Net;
using Evvovik.Threading;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace Evvovik.Registration
{
    public class ServiceProvider : IDisposable
    {
        /// <summary>
        /// One heartbeat per server; the key comparer ignores addresses, so a server that reappears
        /// on another IP finds its existing entry.
        /// </summary>
        private readonly ConcurrentDictionary<IRegistrationServerEndpoint, ErrorHandlingHeartbeat> _currentRegistrations;
        private readonly ISubnet _subnet;
        private readonly ServiceInfo _serviceInfo;
        private readonly IServiceConnectivity _serviceConnectivity;
        private readonly IRegistrationClientFactory _regClientFactory;
        private readonly IPeriodicTaskFactory _periodicTaskFactory;
        private readonly ErrorHandlingHeartbeatOptions _heartbeatOptions;
        private readonly IDiscoveryClient _discoveryClient;
        /// <summary>
        /// Queue of pending registration requests; every path that registers goes through it so the
        /// delay and retry rules apply in one place.
        /// </summary>
        private readonly Subject<RegistrationArguments> _registrationSubject;
        /// <summary>
        /// Cancelled by Dispose; its token flows into queued requests, retries and heartbeat
        /// callbacks so they stop after disposal.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Disposed first in Dispose, which stops both the registration queue and the reaction to
        /// address changes.
        /// </summary>
        private readonly List<IDisposable> _subscriptions;
        private readonly INetworkInterfaceAddressInformation _nicAddressInfo;

        protected ILogger Logger { get; }
        protected TimeSpan HeartbeatInterval { get; }

        public string HardwareFingerprint { get; }
        public IReadOnlyCollection<IPAddress> DiscoveryLocalAddresses => _discoveryClient.LocalAddresses;

        /// <summary>
        /// mediator, heartbeatInterval and heartbeatOptions are optional; heartbeatOptions is
        /// passed to each ErrorHandlingHeartbeat as given, possibly null.
        /// </summary>
        public ServiceProvider(ILogger logger,
            ISubnet subnet,
            ServiceInfo serviceInfo,
           IDiscoveryClient discoveryClient,
           IHardwareFingerprint hardwareFingerprint,
           IServiceConnectivity serviceConnectivity,
           IRegistrationClientFactory regClientFactory,
           IPeriodicTaskFactory periodicTaskFactory,
           INetworkInterfaceAddressInformation nicAddressInfo,
           ServiceRegistrationClientMediator mediator = null,
           TimeSpan? heartbeatInterval = null,
           ErrorHandlingHeartbeatOptions heartbeatOptions = null)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _currentRegistrations = new ConcurrentDictionary<IRegistrationServerEndpoint, ErrorHandlingHeartbeat>(new RegistrationServerEndpointEqualityComparer());
            _registrationSubject = new Subject<RegistrationArguments>();
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _subnet = subnet ?? throw new ArgumentNullException(nameof(subnet));
            _serviceInfo = serviceInfo ?? throw new ArgumentNullException(nameof(serviceInfo));
            _serviceConnectivity = serviceConnectivity ?? throw new ArgumentNullException(nameof(serviceConnectivity));
            _regClientFactory = regClientFactory ?? throw new ArgumentNullException(nameof(regClientFactory));
            _periodicTaskFactory = periodicTaskFactory ?? throw new ArgumentNullException(nameof(periodicTaskFactory));
            _heartbeatOptions = heartbeatOptions;
            _nicAddressInfo = nicAddressInfo ?? throw new ArgumentNullException(nameof(nicAddressInfo));
            // Heartbeats default to every 10 seconds when no interval is given.
            HeartbeatInterval = heartbeatInterval ?? TimeSpan.FromSeconds(10);
            HardwareFingerprint = hardwareFingerprint.Fingerprint;
            _discoveryClient = discoveryClient;
            // The delay is 10 seconds per retry, capped at 30: retry 0 runs at once, 1 after 10 s,
            // 2 after 20 s, 3 and above after 30 s. The callback blocks until the registration
            // task ends, and an address change re-registers with every known server.
            _subscriptions = new List<IDisposable>
            {
                _registrationSubject.Delay(arguments => Observable.Timer(TimeSpan.FromSeconds(Math.Min(10 * arguments.RetryCount, 30))))
                    .Subscribe(args => RegisterWithServerAndStartHeartbeat(args.EndPoint, args.CancellationToken, args.RetryCount, args.ReRegister).Wait(args.CancellationToken)),
                nicAddressInfo.AddressesChanged.Subscribe(_ => RegisterWithExistingServers(_cancellationTokenSource.Token))
            };
            _discoveryClient.ServerStarted += DiscoveryClient_OnServerStarted;
            _discoveryClient.ServerShutdown += DiscoveryClient_OnServerShutdown;

            // With a mediator, the service is announced by name and fingerprint, the mediator can
            // read the current display name, and rename requests are routed to ChangeDisplayname.
            if (!(mediator is null))
            {
                mediator.Add(serviceInfo.ServiceName, HardwareFingerprint);
                mediator.DisplayNameChangeRequested += OnDisplayNameChangeRequested;
                mediator.DisplayNameRequested += (sender, args) =>
                {
                    args.DisplayName = _serviceInfo.ServiceDisplayName;
                };
            }

            // Registers with servers that were already running before this provider subscribed to
            // start events.
            RegisterWithExistingServers(_cancellationTokenSource.Token);
        }

        /// <summary>
        /// Blocks until the rename and re-registration finish; any failure, including the
        /// blank-name ArgumentException wrapped by Wait in an AggregateException, is handed back
        /// through eventArgs.Exception instead of being thrown to the mediator.
        /// </summary>
        private void OnDisplayNameChangeRequested(object sender, ServiceRegistrationClientMediatorDisplayNameEventArgs eventArgs)
        {
            try
            {
                ChangeDisplayname(eventArgs.DisplayName, _cancellationTokenSource.Token).Wait();
            }
            catch (Exception e)
            {
                eventArgs.Exception = e;
            }
        }

        /// <summary>
        /// Example: "  Lab A " is stored as "Lab A". The shared ServiceInfo is changed before
        /// re-registering, so CreateRegistrationDataDto sends the new name to every server.
        /// </summary>
        public async Task ChangeDisplayname(string displayname, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(displayname))
            {
                throw new ArgumentException("Display name must not be empty.");
            }

            _serviceInfo.ServiceDisplayName = displayname.Trim();
            await RegisterWithExistingServers(cancellationToken);
        }

        /// <summary>
        /// Each server is queued with retry 0, so without delay, and with ReRegister set, so an
        /// existing heartbeat is replaced by a fresh registration carrying current data.
        /// </summary>
        private async Task RegisterWithExistingServers(CancellationToken cancellationToken)
        {
            var servers = await _discoveryClient.GetServers(cancellationToken);

            if (servers.Count == 0)
            {
                Logger.LogInformation("No SRS found.");
            }

            foreach (var server in servers)
            {
                // Stops queueing further servers once cancelled; requests already queued keep the
                // same token and are cut short by it.
                cancellationToken.ThrowIfCancellationRequested();
                Logger.LogTrace("Trying to register with SRS located at endpoint \"{@Endpoint}\".", server);
                _registrationSubject.OnNext(new RegistrationArguments(server, cancellationToken, 0, true));
            }
        }

        /// <summary>
        /// Snapshots the keys, stops and unregisters each, then calls itself again while entries
        /// remain, which happens only if a registration was added meanwhile, since each stop
        /// removes its key; the iteration count only picks the log level.
        /// </summary>
        private async Task UnregisterAllServers(int currentIterationCount, CancellationToken cancellationToken)
        {
            currentIterationCount++;
            var currentRegistrations = _currentRegistrations.Keys.ToList();

            if (currentIterationCount == 1)
            {
                Logger.LogInformation("Unregistering {ServiceName} from all servers. Endpoints: {@Endpoints}", _serviceInfo.ServiceDisplayName, currentRegistrations);
            }
            else
            {
                Logger.LogDebug("Unregistering {ServiceName} from all servers. Iteration: {Iteration},  Endpoints: {@Endpoints}", _serviceInfo.ServiceDisplayName, currentIterationCount, currentRegistrations);
            }

            foreach (var point in currentRegistrations)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await StopHeartbeatAndUnregisterWithServer(point, false, cancellationToken);
            }

            if (_currentRegistrations.Any())
            {
                await UnregisterAllServers(currentIterationCount, cancellationToken);
            }
            else
            {
                Logger.LogInformation("{ServiceName} from all server unregistered.", _serviceInfo.ServiceDisplayName);
            }
        }

        /// <summary>
        /// ReRegister stays false here, so a server whose heartbeat is still active and below its
        /// error limit keeps that heartbeat instead of being registered again.
        /// </summary>
        private void DiscoveryClient_OnServerStarted(object sender, DiscoveryClientEventArgs e)
        {
            Logger.LogTrace("Received event OnServerStarted from endpoint: \"{@Endpont}\"", e.EndPoint);
            _registrationSubject.OnNext(new RegistrationArguments(e.EndPoint, _cancellationTokenSource.Token));
        }

        /// <summary>
        /// The server is gone, so unregistering is skipped and only the heartbeat is stopped and
        /// the entry dropped; the event handler blocks until that is done.
        /// </summary>
        private void DiscoveryClient_OnServerShutdown(object sender, DiscoveryClientEventArgs e)
        {
            Logger.LogDebug("Server at endpoint \"{EndPoint}\" went down. Stopping heartbeat and forgetting server.", e.EndPoint);
            StopHeartbeatAndUnregisterWithServer(e.EndPoint, true, _cancellationTokenSource.Token).Wait(_cancellationTokenSource.Token);
        }

        /// <summary>
        /// Runs one registration attempt on a task; on failure it queues the next attempt itself,
        /// with the retry count raised by one, until the count reaches 10.
        /// </summary>
        private Task RegisterWithServerAndStartHeartbeat(IRegistrationServerEndpoint endPoint, CancellationToken cancellationToken, int retryCount, bool reRegister)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // we already were connected to this endpoint before, no need to re-register
                    if (!reRegister && _currentRegistrations.TryGetValue(endPoint, out var heartbeat) && heartbeat.ErrorCount < heartbeat.MaximumAllowedErrorCount && heartbeat.IsActive)
                    {
                        _currentRegistrations.AddOrUpdate(endPoint, heartbeat, (endpoint, handlingHeartbeat) => heartbeat);
                        return;
                    }

                    Logger.LogTrace("Registering with server at endpoint {Endpoint}. Retry count: {RetryCount}", endPoint, retryCount);

                    using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        // One cold observable per server address: each builds the URL for that IP
                        // and, when subscribed, asks whether the registration service answers
                        // there with the expected fingerprint.
                        IEnumerable<IObservable<Tuple<bool, UrlBuilder>>> isReachableTasks = endPoint.Addresses
                            .Select(a => CreateUrlBuilder(endPoint.Scheme, endPoint.Port, a))
                            .Select(builder => Observable
                                .FromAsync(token => _serviceConnectivity.IsReachable(builder.ApiBaseUrl, RegistrationServerEndpoint.SrsServiceName, endPoint.Fingerprint, token))
                                .Select(isReachable => Tuple.Create(isReachable, builder)));

                        IObservable<Tuple<bool, UrlBuilder>> isReachableTask = Observable
                            .Merge(isReachableTasks)
                            .FirstOrDefaultAsync(t => t.Item1);

                        // Dropping the null means no registration is attempted when no address
                        // answered, and the subscriber below then receives null instead.
                        IObservable<Tuple<bool, UrlBuilder>> isReachableOrDefault = isReachableTask
                            .Where(t => t != null);

                        IObservable<Tuple<Guid?, UrlBuilder>> registrationTask = isReachableOrDefault
                            .SelectMany(t =>
                                Observable.FromAsync(_ => RegisterWithServer(endPoint, t.Item2, cancellationToken))
                                    .Select(guid => new Tuple<Guid?, UrlBuilder>(guid, t.Item2)));

                        // Only results with a service id lead to a heartbeat.
                        IObservable<Tuple<Guid?, UrlBuilder>> registrationOrDefault = registrationTask
                            .Where(t => t.Item1.HasValue);

                        // Collected from onError and rethrown after the wait so the catch block
                        // below logs it and schedules a retry.
                        Exception registrationError = null;

                        // Finally cancels cts when the sequence ends by value, error or
                        // unsubscription, which releases the wait below; the token passed to
                        // Subscribe ends the subscription when the caller cancels.
                        registrationOrDefault
                            .FirstOrDefaultAsync()
                            .Finally(() => cts.Cancel())
                            .Subscribe(
                                t =>
                                {
                                    if (t == null)
                                    {
                                        Logger.LogWarning("None of the IPs of the SRS are reachable by {ServiceName}.", _serviceInfo.ServiceDisplayName);
                                        return;
                                    }

                                    StartHeartbeat(endPoint, t.Item2, t.Item1.Value, cancellationToken);
                                },
                                error => registrationError = error,
                                cancellationToken);

                        // Holds the worker until the pipeline has finished; because cts is linked
                        // to cancellationToken, outer cancellation releases it too.
                        cts.Token.WaitHandle.WaitOne();
                        cts.Cancel();

                        if (registrationError != null)
                        {
                            throw registrationError;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Error during registration of the service. Endpoint: {@Endpoint}. Retry count: {RetryCount}", endPoint, retryCount);

                    // After cancellation no retry is queued. Otherwise retries run with counts 1
                    // to 10 after 10, 20 and then 30 seconds, so a server gets 11 attempts in
                    // total before the provider gives up on it.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        if (retryCount < 10)
                        {
                            Logger.LogDebug("Enqueue service for SRS registration retry. Retry count: {RetryCount}.", retryCount);
                            _registrationSubject.OnNext(new RegistrationArguments(endPoint, cancellationToken, retryCount + 1));
                        }
                        else
                        {
                            Logger.LogError("Cancelling SRS registration retry after {RetryCount} retries.", retryCount);
                        }
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Builds the heartbeat for the URL that registration succeeded on and wires its two events
        /// back into the registration queue before starting it.
        /// </summary>
        private void StartHeartbeat(IRegistrationServerEndpoint endPoint, UrlBuilder urlBuilder, Guid serviceId, CancellationToken cancellationToken)
        {
            var heartbeat = new ErrorHandlingHeartbeat(Logger,
                                                       urlBuilder,
                                                       HeartbeatInterval,
                                                       _regClientFactory,
                                                       _periodicTaskFactory,
                                                       _heartbeatOptions);

            // The server asked for a new registration: this heartbeat is stopped and a fresh
            // request with retry 0 is queued.
            heartbeat.RegistrationRequired += (sender, eventArgs) =>
            {
                heartbeat.Stop();
                _registrationSubject.OnNext(new RegistrationArguments(endPoint, cancellationToken));
            };

            // Too many failed heartbeats: the service is unregistered and forgotten, then
            // registration starts over unless the provider is being shut down.
            heartbeat.MaximumErrorCountReached +=
                (sender, eventArgs) =>
                    {
                        UnregisterServerDueToFailures(endPoint, _cancellationTokenSource.Token).Wait(cancellationToken);
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            _registrationSubject.OnNext(new RegistrationArguments(endPoint, cancellationToken));
                        }
                    };

            heartbeat.Start(serviceId, _serviceInfo.ServiceDisplayName);
            // RegisterWithServer has already removed any earlier entry for this endpoint, so the
            // key is normally free here.
            _currentRegistrations.TryAdd(endPoint, heartbeat);
            Logger.LogInformation("Heartbeat started. Service: {ServiceName}, Server url: {ServerUrl}", _serviceInfo.ServiceName, urlBuilder.ApiBaseUrl);
        }

        /// <summary>
        /// Returns the id the server assigned; failures are logged and rethrown so the caller's
        /// retry logic runs rather than a null result.
        /// </summary>
        private async Task<Guid?> RegisterWithServer(IRegistrationServerEndpoint endPoint, UrlBuilder urlBuilder, CancellationToken cancellationToken)
        {
            try
            {
                // An earlier heartbeat for this server is stopped and dropped without an
                // unregister call, since a new registration replaces it.
                if (_currentRegistrations.ContainsKey(endPoint))
                {
                    await StopHeartbeatAndUnregisterWithServer(endPoint, true, cancellationToken);
                }

                var regClientHeartbeat = _regClientFactory.CreateClient(urlBuilder);
                // Built at each attempt so it reflects current addresses and display name.
                var registrationData = CreateRegistrationDataDto();

                var value = await regClientHeartbeat.RegisterService(registrationData, cancellationToken);
                Logger.LogInformation("Service has been registered. ServiceId: {ServiceId} Data: {@Data}", value, registrationData);
                return value;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error during registration: {Address}", urlBuilder.ApiBaseUrl);
                throw;
            }

            return null;
        }

        /// <summary>
        /// Unlike the shutdown path, this one does call unregister on the server before forgetting
        /// it.
        /// </summary>
        private async Task UnregisterServerDueToFailures(IRegistrationServerEndpoint endPoint, CancellationToken cancellationToken)
        {
            Logger.LogWarning("The server at endpoint {EndPoint} does not react on heartbeats anymore. Unregistering now.", endPoint);
            await StopHeartbeatAndUnregisterWithServer(endPoint, false, cancellationToken);
        }

        private UrlBuilder CreateUrlBuilder(string scheme, int port, IPAddress ip)
        {
            var originalUrlBuilder = new UriBuilder
            {
                Scheme = scheme,
                Port = port,
                Host = ip.ToString()
            };

            return new UrlBuilder(originalUrlBuilder.Uri);
        }

        /// <summary>
        /// skipUnregister true only stops the heartbeat; false also tells the server, using the URL
        /// and service id stored in the heartbeat. Errors are logged, not thrown, so callers
        /// looping over servers continue.
        /// </summary>
        private async Task StopHeartbeatAndUnregisterWithServer(IRegistrationServerEndpoint endPoint, bool skipUnregister, CancellationToken cancellationToken)
        {
            try
            {
                Logger.LogTrace("Stopping heartbeat and forgetting server at endpoint {Endpoint}.", endPoint);

                if (_currentRegistrations.TryGetValue(endPoint, out var heartbeat))
                {
                    heartbeat.Stop();

                    if (!skipUnregister)
                    {
                        Logger.LogTrace("Unregistering with server at endpoint {EndPoint}", endPoint);
                        IRegistrationClient registrationClient = _regClientFactory.CreateClient(heartbeat.UrlBuilder);
                        await registrationClient.UnregisterService(heartbeat.ServiceId, cancellationToken);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error during unregister and stopping heartbeat.");
            }
            finally
            {
                // The entry is removed whether or not stopping or unregistering succeeded, so a
                // failing server is still forgotten.
                _currentRegistrations.TryRemove(endPoint, out _);
            }
        }

        /// <summary>
        /// Reports one address per local network interface address, each with its subnet mask,
        /// network address and MAC, plus the IPv4 and IPv6 loopback addresses when the interfaces
        /// do not list them.
        /// </summary>
        private RegistrationDataDto CreateRegistrationDataDto()
        {
            var serviceAddresses = _nicAddressInfo.Addresses.Select(a =>
                                   {
                                       var subnetInfo = _subnet.GetSubnetInfo(a.Address);

                                       return new ServiceAddress
                                       {
                                           Address = a.Address.ToImplementation(),
                                           SubnetMask = subnetInfo.SubnetMask,
                                           NetworkAddress = subnetInfo.NetworkAddress,
                                           MacAddress = subnetInfo.MacAddress.ToString()
                                       };
                                   })
                                   .ToList();

            if (serviceAddresses.All(a => !a.Address.Equals(IPAddress.Loopback)))
            {
                AddLoopbackAddress(serviceAddresses, IPAddress.Loopback);
            }

            if (serviceAddresses.All(a => !a.Address.Equals(IPAddress.IPv6Loopback)))
            {
                AddLoopbackAddress(serviceAddresses, IPAddress.IPv6Loopback);
            }

            return new RegistrationDataDto
            {
                ServiceName = _serviceInfo.ServiceName,
                DisplayName = _serviceInfo.ServiceDisplayName,
                Description = _serviceInfo.ServiceDescription,
                Version = _serviceInfo.ServiceVersion,
                ServiceTypeId = _serviceInfo.ServiceTypeId,
                Fingerprint = HardwareFingerprint,
                Links = _serviceInfo.Links,
                Addresses = serviceAddresses,
                AdditionalInformation = _serviceInfo.AdditionalInformation
            };
        }

        /// <summary>
        /// If subnet information for the loopback address cannot be read, the error is logged and
        /// that loopback entry is left out; registration still goes ahead.
        /// </summary>
        private void AddLoopbackAddress(List<ServiceAddress> addresses, IPAddress loopbackAddress)
        {
            try
            {
                var serverSubnetInfo = _subnet.GetSubnetInfo(loopbackAddress);

                var startLoopbackAddress = new ServiceAddress
                {
                    Address = loopbackAddress,
                    SubnetMask = serverSubnetInfo.SubnetMask,
                    NetworkAddress = serverSubnetInfo.NetworkAddress,
                    MacAddress = serverSubnetInfo.MacAddress.ToString()
                };

                addresses.Add(startLoopbackAddress);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error during adding loopback address.");
            }
        }

        /// <summary>
        /// Order matters: disposing subscriptions stops new registrations, cancelling ends running
        /// attempts and retries, and the final unregister uses CancellationToken.None so it still
        /// completes after that cancel.
        /// </summary>
        public void Dispose()
        {
            _subscriptions.ForEach(s => s.Dispose());
            _cancellationTokenSource.Cancel();
            UnregisterAllServers(0, CancellationToken.None).Wait();
        }

        /// <summary>
        /// One queued registration request; RetryCount sets the delay and the retry limit, and
        /// ReRegister forces a new registration even when a healthy heartbeat exists.
        /// </summary>
        private class RegistrationArguments
        {
            public IRegistrationServerEndpoint EndPoint { get; }
            public CancellationToken CancellationToken { get; }
            public bool ReRegister { get; }
            public int RetryCount { get; }

            public RegistrationArguments(IRegistrationServerEndpoint endPoint, CancellationToken cancellationToken, int retryCount = 0, bool reRegister = false)
            {
                EndPoint = endPoint;
                CancellationToken = cancellationToken;
                RetryCount = retryCount;
                ReRegister = reRegister;
            }
        }
    }
}
