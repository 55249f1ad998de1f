/*
 * Extends the instance manager configuration with chainable setup calls that record settings in
 * the shared Items dictionary and, for the consumer and provider roles, defer their Autofac
 * registrations to the BeforeCreate event. The endpoint, interval and discovery methods only store
 * values or register a discovery configuration, while AddServiceConsumer and AddServiceProvider
 * each attach one handler, guarded by a flag so repeated calls do nothing. Both handlers call
 * RegisterSharedTypes, which reads Items when it runs. Settings made after adding a role but
 * before the container is created are therefore still applied. The shared types are registered
 * once even when both roles are added.
 */
using Autofac;
using Evvovik.Caching;
using Evvovik.Discovery;
using Evvovik.Discovery.Configuration;
using Evvovik.Net.Http;
using Evvovik.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Evvovik
{
    /// <summary>
    /// Defines extension methods on the <see cref="IInstanceManagerConfiguration"/>.
    /// </summary>
    public static class RegistrationInstanceManagerConfigurationExtensions
    {
        /// <summary>
        /// Keys into config.Items: the first three are idempotency flags, the interval key holds a
        /// TimeSpan, the discovery key records that a discovery configuration was registered, and
        /// the consumer key holds the accumulated IServiceConsumerConfiguration.
        /// </summary>
        private const string _IS_CONSUMER_REGISTERED_KEY = "RegistrationInstanceManagerConfigurationExtensions.AddServiceConsumer";
        private const string _IS_PROVIDER_REGISTERED_KEY = "RegistrationInstanceManagerConfigurationExtensions.AddServiceProvider";
        private const string _ARE_SHARED_TYPES_REGISTERED_KEY = "RegistrationInstanceManagerConfigurationExtensions.RegisterSharedTypes";
        private const string _NETWORK_INTERFACE_ADDRESS_INFORMATION_INTERVAL_KEY = "RegistrationInstanceManagerConfigurationExtensions.NetworkInterfaceAddressInformation.Interval";
        private const string _IS_DISCOVERY_CONFIGURATION_REGISTERED_KEY = "RegistrationInstanceManagerConfigurationExtensions.IDiscoveryConfiguration";
        private const string _CONSUMER_CONFIGURATION_KEY = "RegistrationInstanceManagerConfigurationExtensions.IServiceConsumerConfiguration";



        /// <summary>
        /// Defines the time between network change checks.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <param name="interval">The time interval between network checks.</param>
        public static IInstanceManagerConfiguration UseNetworkChangeInterval(this IInstanceManagerConfiguration config, TimeSpan interval)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // Zero passes this check; only negative intervals are rejected.
            if (interval < TimeSpan.Zero)
            {
                throw new ArgumentException("Interval must be positive.", nameof(interval));
            }

            // Read by RegisterSharedTypes and passed as the TimeSpan constructor argument of
            // NetworkInterfaceAddressInformation; a later call overwrites an earlier one.
            config.Items[_NETWORK_INTERFACE_ADDRESS_INFORMATION_INTERVAL_KEY] = interval;
            return config;
        }

        /// <summary>
        /// Defines the IP endpoint for the Multicast Client.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <param name="multicastEndpoint">The configuration including the multicast endpoint.</param>
        public static IInstanceManagerConfiguration UseDiscoveryConfiguration(this IInstanceManagerConfiguration config, IPEndPoint multicastEndpoint)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // Delegates with wait times of 400 ms minimum and 3 s maximum, the same values
            // RegisterSharedTypes uses for its default discovery configuration.
            return UseDiscoveryConfiguration(config: config,
                                             multicastEndpoint: multicastEndpoint,
                                             minResponseWaitTime: TimeSpan.FromMilliseconds(400),
                                             maxResponseWaitTime: TimeSpan.FromSeconds(3));
        }

        /// <summary>
        /// Defines the Discovery.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <param name="multicastEndpoint">The configuration including the multicast endpoint.</param>
        /// <param name="minResponseWaitTime">Minimum amount of time to wait after the first discovery response has been retrieved.</param>
        /// <param name="maxResponseWaitTime">Maximum amount of time to wait before the discovery response.</param>
        public static IInstanceManagerConfiguration UseDiscoveryConfiguration(this IInstanceManagerConfiguration config, IPEndPoint multicastEndpoint, TimeSpan minResponseWaitTime, TimeSpan maxResponseWaitTime)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (multicastEndpoint == null)
            {
                throw new ArgumentNullException(nameof(multicastEndpoint));
            }

            // The wait times are passed through without checks, and routing through the overload
            // below sets the registered flag.
            return config.UseDiscoveryConfiguration(new InMemoryDiscoveryConfiguration(multicastEndpoint, minResponseWaitTime, maxResponseWaitTime));
        }

        /// <summary>
        /// Defines the Discovery.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <param name="discoveryConfig">The configuration for the discovery.</param>
        public static IInstanceManagerConfiguration UseDiscoveryConfiguration(this IInstanceManagerConfiguration config, IDiscoveryConfiguration discoveryConfig)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (discoveryConfig == null)
            {
                throw new ArgumentNullException(nameof(discoveryConfig));
            }

            // Registered at once rather than in BeforeCreate; calling this twice adds two
            // registrations, and Autofac resolves the last one when a single
            // IDiscoveryConfiguration is requested.
            config.ContainerBuilder.RegisterInstance(discoveryConfig)
                                   .As<IDiscoveryConfiguration>();

            // Tells RegisterSharedTypes not to add its default discovery configuration.
            config.Items[_IS_DISCOVERY_CONFIGURATION_REGISTERED_KEY] = true;

            return config;
        }

        /// <summary>
        /// Defines a url the consumer has to use to get connected with the Registration-Server without using the discovery service.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <param name="address">IP-Adress of the service.</param>
        /// <param name="port">Port where the service listens to.</param>
        /// <param name="scheme">The scheme for the endpoint. (Default: https)</param>
        /// <param name="fingerprint">Fingerprint of the certificate used by the endpoint.</param>
        /// <param name="useDiscoveryClient"><c>true</c> if the discovery client shall be used to find available service instances.</param>
        public static IInstanceManagerConfiguration UseRegistrationServerEndpoint(this IInstanceManagerConfiguration config, IPAddress address, int port = 11009, string scheme = "https", string fingerprint = "*", bool useDiscoveryClient = true)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // Endpoints accumulate across calls: the stored configuration, if any, is read and
            // extended rather than replaced.
            config.Items.TryGetValue(_CONSUMER_CONFIGURATION_KEY, out object obj);
            // When nothing of the expected type is stored, a new ServiceConsumerConfiguration
            // serves as the base whose endpoints are extended.
            var current = obj as IServiceConsumerConfiguration ?? new ServiceConsumerConfiguration(true);
            // Each call adds one endpoint with a newly generated Guid and a single address, so two
            // calls with the same address yield two distinct endpoints.
            IEnumerable<IRegistrationServerEndpoint> endpoints = current.RegistrationServerEndpoints.Concat(new IRegistrationServerEndpoint[] { new RegistrationServerEndpoint(Guid.NewGuid(), fingerprint, scheme, port, new IPAddress[] { address }) });
            // The useDiscoveryClient value of the latest call applies to the whole configuration;
            // the object is registered as IServiceConsumerConfiguration only when
            // RegisterSharedTypes runs.
            config.Items[_CONSUMER_CONFIGURATION_KEY] = new ServiceConsumerConfiguration(useDiscoveryClient, endpoints);
            return config;
        }


        /// <summary>
        /// Adds the service consumer to the instance manager.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <exception cref="ArgumentNullException"><paramref name="config"/> is null.</exception>
        /// <returns>The configuration.</returns>
        public static IInstanceManagerConfiguration AddServiceConsumer(this IInstanceManagerConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // The flag makes the method idempotent: a second call returns before another
            // BeforeCreate handler is attached.
            var isRegistered = config.Items.TryGetValue(_IS_CONSUMER_REGISTERED_KEY, out object obj) && (bool)obj;
            if (isRegistered)
            {
                return config;
            }

            // Set before subscribing so a repeated call is caught by the check above.
            config.Items.Add(_IS_CONSUMER_REGISTERED_KEY, true);
            // Registrations run when the container is about to be created, so they see the Items
            // values present at that moment, including endpoints added after this call.
            config.BeforeCreate += (sender, args) =>
            {
                RegisterSharedTypes(config);

                // One factory per container, while each IServiceConsumer resolve below yields a
                // new ServiceConsumer.
                config.ContainerBuilder.RegisterType<ServiceClientFactory>()
                                       .As<IServiceClientFactory>()
                                       .SingleInstance();

                config.ContainerBuilder.RegisterType<ServiceConsumer>()
                       .As<IServiceConsumer>()
                       .InstancePerDependency();
            };

            return config;
        }

        /// <summary>
        /// Adds the service provider to the instance manager.
        /// </summary>
        /// <param name="config">The configuration to be chained.</param>
        /// <exception cref="ArgumentNullException"><paramref name="config"/> is null.</exception>
        /// <returns>The configuration.</returns>
        public static IInstanceManagerConfiguration AddServiceProvider(this IInstanceManagerConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // Same idempotency guard as in AddServiceConsumer, with its own flag so both roles can
            // be added independently.
            var isRegistered = config.Items.TryGetValue(_IS_PROVIDER_REGISTERED_KEY, out object obj) && (bool)obj;
            if (isRegistered)
            {
                return config;
            }

            config.Items.Add(_IS_PROVIDER_REGISTERED_KEY, true);
            config.BeforeCreate += (sender, args) =>
            {
                RegisterSharedTypes(config);

                // A new factory per resolve, whereas the mediator below is shared by the whole
                // container.
                config.ContainerBuilder.RegisterType<ServiceProviderFactory>()
                       .As<IServiceProviderFactory>()
                       .InstancePerDependency();

                config.ContainerBuilder.RegisterType<ServiceRegistrationClientMediator>()
                                       .AsSelf()
                                       .SingleInstance();

                // Skipped when ServiceProvider is already registered, so a registration made
                // elsewhere on the same builder keeps precedence.
                config.ContainerBuilder.RegisterType<ServiceProvider>()
                    .AsSelf()
                    .InstancePerDependency()
                    .IfNotRegistered(typeof(ServiceProvider));
            };

            return config;
        }

        #region Shared Dependencies

        /// <summary>
        /// Registers the discovery, networking, caching and client types both roles need; it is
        /// invoked from each BeforeCreate handler, so it is called twice when both roles are added.
        /// </summary>
        private static void RegisterSharedTypes(IInstanceManagerConfiguration config)
        {
            // The second invocation returns here, keeping each shared type registered once.
            var weAlreadyDidIt = config.Items.TryGetValue(_ARE_SHARED_TYPES_REGISTERED_KEY, out object obj) && (bool)obj;
            if (weAlreadyDidIt)
            {
                return;
            }

            config.Items[_ARE_SHARED_TYPES_REGISTERED_KEY] = true;

            // When no UseDiscoveryConfiguration overload was called, a fixed multicast endpoint
            // with 400 ms and 3 s wait times is registered as the default.
            var discoveryConfigSet = config.Items.TryGetValue(_IS_DISCOVERY_CONFIGURATION_REGISTERED_KEY, out object obj2) && (bool)obj2;
            if (!discoveryConfigSet)
            {
                config.ContainerBuilder.RegisterInstance(new InMemoryDiscoveryConfiguration(new IPEndPoint(IPAddress.Parse("239.0.0.222"), 2222),
                                                                                  TimeSpan.FromMilliseconds(400), TimeSpan.FromSeconds(3)))
                                                                                  .As<IDiscoveryConfiguration>();
            }
            // Only present after UseRegistrationServerEndpoint; otherwise no
            // IServiceConsumerConfiguration is registered here.
            if (config.Items.TryGetValue(_CONSUMER_CONFIGURATION_KEY, out object obj3))
            {
                config.ContainerBuilder.RegisterInstance(obj3)
                                       .As<IServiceConsumerConfiguration>();
            }

            // The registration builder is kept so the optional interval can be attached as a typed
            // TimeSpan parameter; without a stored interval no such parameter is supplied.
            var networkInfoBuilder = config.ContainerBuilder.RegisterType<NetworkInterfaceAddressInformation>()
                                                            .As<INetworkInterfaceAddressInformation>()
                                                            .SingleInstance();

            if (config.Items.TryGetValue(_NETWORK_INTERFACE_ADDRESS_INFORMATION_INTERVAL_KEY, out object obj4))
            {
                networkInfoBuilder.WithParameter(new TypedParameter(typeof(TimeSpan), (TimeSpan)obj4));
            }

            // Open generic registration: one shared instance per closed type argument, so
            // ICache<A> and ICache<B> resolve to two different singletons.
            config.ContainerBuilder.RegisterGeneric(typeof(Cache<>))
                                   .As(typeof(ICache<>))
                                   .SingleInstance();

            // Both client kinds are created anew per resolve, so per-client state such as the last
            // used url of MultiUrlServiceClient is not shared.
            config.ContainerBuilder.RegisterType<SingleUrlServiceClient>()
                                   .AsSelf()
                                   .InstancePerDependency();

            config.ContainerBuilder.RegisterType<MultiUrlServiceClient>()
                                   .AsSelf()
                                   .InstancePerDependency();

            // The discovery member is one per container, while discovery and multicast clients
            // below are created per resolve.
            config.ContainerBuilder.RegisterType<DiscoveryMember>()
                                   .As<IDiscoveryMember>()
                                   .SingleInstance();
            config.ContainerBuilder.RegisterType<DiscoveryClient>()
                                   .As<IDiscoveryClient>()
                                   .InstancePerDependency();

            config.ContainerBuilder.RegisterType<MulticastClient>()
                                   .As<IMulticastClient>()
                                   .InstancePerDependency();

            // Like ServiceProvider, a RegistrationClientFactory registered earlier on the builder
            // takes the place of this default.
            config.ContainerBuilder.RegisterType<RegistrationClientFactory>()
                .As<IRegistrationClientFactory>()
                .SingleInstance()
                .IfNotRegistered(typeof(IRegistrationClientFactory));
        }

        #endregion
    }
}
