using System.Collections.Generic;
using Evvovik.Discovery;

namespace Evvovik.Registration
{
    public class ServiceConsumerConfiguration : IServiceConsumerConfiguration
    {
        /// <summary>
        /// Gets a value indicating whether the <see cref="DiscoveryClient"/> should be used for discovering SRS instances.
        /// If no discovery client is used then at least one static <see cref="RegistrationServerEndpoints"/> should be added.
        /// </summary>
        public bool UseDiscoveryClient { get; }

        /// <summary>
        /// Gets registration server endpoints.
        /// </summary>
        public IEnumerable<IRegistrationServerEndpoint> RegistrationServerEndpoints { get; }

        /// <summary>
        /// A null endpoint list becomes an empty list. Discovery is on by default. With discovery
        /// off and no endpoints, listing always returns nothing.
        /// </summary>
        public ServiceConsumerConfiguration(bool useDiscoveryClient = true, IEnumerable<IRegistrationServerEndpoint> registrationServerEndpoints = null)
        {
            UseDiscoveryClient = useDiscoveryClient;
            // Consumers can rely on this property never being null.
            RegistrationServerEndpoints = registrationServerEndpoints ?? new List<IRegistrationServerEndpoint>();
        }
    }
}
