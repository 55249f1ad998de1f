/*
 * Lists the services known to registration servers and forwards discovery events. Server endpoints
 * come from configuration and, optionally, from the discovery client. The addresses of each
 * endpoint are probed for reachability, and the first reachable one is queried. All queries run
 * concurrently in a Reactive pipeline whose results are merged into one dictionary keyed by
 * service UniqueId. The method awaits the end of the pipeline through a linked cancellation
 * source, and a server whose list request fails contributes an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evvovik.Discovery;
using Evvovik.Net;
using Evvovik.Discovery.Client;

namespace Evvovik.Registration
{
    public class ServiceConsumer : IServiceConsumer
    {
        private readonly ILogger _logger;
        private readonly IDiscoveryClient _discoveryClient;
        private readonly IServiceConsumerConfiguration _configuration;
        private readonly IServiceConnectivity _serviceConnectivity;
        private readonly IRegistrationClientFactory _clientFactory;

        /// <summary>
        /// Fires when the discovery server was started.
        /// Discovery server can be a server which should be not set and should be direct configurable.
        /// </summary>
        public event EventHandler<DiscoveryClientEventArgs> ServerStarted
        {
            // Handlers are attached straight to the discovery client, so this class keeps no
            // subscriber list of its own.
            add => _discoveryClient.ServerStarted += value;
            remove => _discoveryClient.ServerStarted -= value;
        }

        /// <summary>
        /// Fires when the discovery server was shutdown.
        /// Discovery server can be a server which should be not set and should be direct configurable.
        /// </summary>
        public event EventHandler<DiscoveryClientEventArgs> ServerShutdown
        {
            add => _discoveryClient.ServerShutdown += value;
            remove => _discoveryClient.ServerShutdown -= value;
        }

        /// <summary>
        /// Fires when the service is up and running and can be called.
        /// </summary>
        public event EventHandler<DiscoveryClientServiceEventArgs> ServiceUp
        {
            add => _discoveryClient.ServiceUp += value;
            remove => _discoveryClient.ServiceUp -= value;
        }

        /// <summary>
        /// Fires when the service is down and can't be called.
        /// </summary>
        public event EventHandler<DiscoveryClientServiceEventArgs> ServiceDown
        {
            add => _discoveryClient.ServiceDown += value;
            remove => _discoveryClient.ServiceDown -= value;
        }

        public ServiceConsumer(
            ILogger logger,
            IDiscoveryClient discoveryClient,
            IServiceConnectivity serviceConnectivity,
            IRegistrationClientFactory clientFactory,
            IServiceConsumerConfiguration configuration = null)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _discoveryClient = discoveryClient ?? throw new ArgumentNullException(nameof(discoveryClient));
            _serviceConnectivity = serviceConnectivity ?? throw new ArgumentNullException(nameof(serviceConnectivity));
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            // Without a configuration the default one is used, which enables discovery and has no
            // static endpoints.
            _configuration = configuration ?? new ServiceConsumerConfiguration();
        }

        /// <summary>
        /// Both public list methods pass a lambda that picks the client call and share the probing
        /// and merging in the generic overload.
        /// </summary>
        public Task<RegisteredServices<RegisteredServiceDto>> ListServices(string searchTerm = null, bool fetchHostName = true, CancellationToken cancellationToken = default)
        {
            return ListServices(
                (client, token) => client.ListServices(searchTerm, fetchHostName, token),
                searchTerm,
                cancellationToken);
        }

        public Task<RegisteredServices<RegisteredServiceBaseDto>> ListServicesBaseData(string searchTerm = null, CancellationToken cancellationToken = default)
        {
            return ListServices(
                (client, token) => client.ListServicesBaseData(searchTerm, token),
                searchTerm,
                cancellationToken);
        }

        private async Task<RegisteredServices<TResult>> ListServices<TResult>(
            Func<IRegistrationClient, CancellationToken, Task<List<TResult>>> listServicesCallback,
            string searchTerm,
            CancellationToken cancellationToken)
            where TResult : IRegisteredServiceDto
        {
            // Guards against configurations whose endpoint list is null.
            var endpoints = _configuration.RegistrationServerEndpoints ?? Enumerable.Empty<IRegistrationServerEndpoint>();

            if (_configuration.UseDiscoveryClient)
            {
                // Discovered servers are appended after the static ones, and both the log below
                // and the result include them.
                var discoveredEndpoints = await _discoveryClient.GetServers(cancellationToken);
                endpoints = endpoints.Concat(discoveredEndpoints);
            }

            _logger.LogTrace("Found SRS endpoints: {@SrsEndpoints}", endpoints);

            var registeredServices = new Dictionary<Guid, TResult>();

            // The linked source ends the wait below either when the pipeline completes, through
            // Finally, or when the caller's token cancels.
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                endpoints.Select(e =>
                {
                    // All addresses of one endpoint are probed concurrently, and Merge combines
                    // the probe results as they arrive.
                    return e.Addresses.Select(a =>
                        {
                            var builder = new UriBuilder(e.Scheme, a.ToString(), e.Port);
                            var urlBuilder = new UrlBuilder(builder.Uri);
                            // Reachability is checked against the API base URL for the SRS service
                            // name, using the endpoint's Fingerprint.
                            return Observable.FromAsync(token => _serviceConnectivity.IsReachable(urlBuilder.ApiBaseUrl, RegistrationServerEndpoint.SrsServiceName, e.Fingerprint, token))
                                .Select(isReachable => Tuple.Create(isReachable, a));
                        }).Merge()
                        .FirstOrDefaultAsync(t => t.Item1)
                        .Select(t =>
                        {
                            // FirstOrDefaultAsync takes the first address reported reachable, so
                            // an endpoint is queried through at most one address. If every probe
                            // reports false, it yields null, which is logged here and then
                            // filtered out.
                            if (t == null)
                            {
                                _logger.LogInformation("SRS with scheme {Scheme} and port {Port} is not reachable on addresses: {Addresses}", e.Scheme, e.Port, e.Addresses);
                                return null;
                            }

                            // Pairs the endpoint with the chosen address for the service request.
                            return Tuple.Create(e, t.Item2);
                        })
                        .Where(t => t != null);
                })
                .Merge()
                .Select(t
                    => Observable.FromAsync(token => GetServices(listServicesCallback, t.Item1, t.Item2, token)))
                .Merge()
                .Finally(() => cts.Cancel())
                .Subscribe(s =>
                {
                    // Rx delivers these calls one at a time, so the dictionary needs no lock. A
                    // service reported by several servers keeps the copy from whichever reply
                    // arrived last.
                    s.ForEach(dto =>
                    {
                        registeredServices[dto.UniqueId] = dto;
                    });
                },
                cancellationToken);

                // This waits, without blocking the calling thread, until the pipeline finishes,
                // or until the caller's token cancels the subscription.
                await Task.Delay(Timeout.Infinite, cts.Token).ContinueWith(_ => { }, TaskScheduler.Default);
                cts.Cancel();
            }

            _logger.LogDebug(
                "Found Services for search term \"{SearchTerm}\": {@Services}",
                searchTerm,
                registeredServices);

            // The returned endpoint list holds every endpoint considered, whether it was reachable
            // or not.
            return new RegisteredServices<TResult>(registeredServices.Values.ToList(), endpoints.ToList());
        }
        /// <summary>
        /// Builds a client for one endpoint address and runs the chosen list call. Any exception is
        /// logged and turned into an empty list, so one failing server does not end the merged
        /// pipeline.
        /// </summary>
        private async Task<List<TResult>> GetServices<TResult>(
            Func<IRegistrationClient, CancellationToken, Task<List<TResult>>> listServicesCallback,
            IRegistrationServerEndpoint endpoint,
            IPAddress address,
            CancellationToken cancellationToken)
            where TResult : IRegisteredServiceDto
        {
            try
            {
                // The URI takes only the scheme and port from the endpoint, with the probed
                // address as host.
                var builder = new UriBuilder(endpoint.Scheme, address.ToString(), endpoint.Port);
                var urlBuilder = new UrlBuilder(builder.Uri);
                var client = _clientFactory.CreateClient(urlBuilder);

                return await listServicesCallback(
                    client,
                    cancellationToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(default, ex, "Error during requesting services from a SRS. Url: {@Url}", endpoint);
                return new List<TResult>();
            }
        }
    }
}
