using System.Collections.Generic;
using Evvovik.Discovery;

namespace Evvovik.Registration
{
    /// <summary>
    /// Interface defining a configuration containing information to call configured
    /// services registered by their name instead of knowing URLs.
    /// </summary>
    public interface IServiceConsumerConfiguration
    {
        /// <summary>
        /// Gets a value indicating whether a discovery client shall be used for finding the services.
        /// The content of connections depends on whether this shall be used or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if a discovery client is used; otherwise, <c>false</c>.
        /// </value>
        bool UseDiscoveryClient { get; }
            
        /// <summary>
        /// Gets a list of endpoints supplying a registration server or gateway.  This is an alternative to using a discovery client.
        /// </summary>This connection list is empty if <see cref="UseDiscoveryClient" /> is set to <c>true</c>.
        /// <value>
        /// The registration server endpoints.
        /// </value>
        IEnumerable<IRegistrationServerEndpoint> RegistrationServerEndpoints { get; }
    }
}
