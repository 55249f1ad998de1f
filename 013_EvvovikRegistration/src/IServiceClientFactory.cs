using Evvovik.Discovery.Client;

namespace Evvovik.Registration
{
    /// <summary>
    /// Factory interface which allows you to call services and get a <see cref="ServiceClient"/> to work with in the services.
    /// </summary>
    public interface IServiceClientFactory
    {
        /// <summary>
        /// Creates the client for the services with the specified base URL.
        /// </summary>
        /// <param name="service">The REST API of the service with all information for calling it.</param>
        /// <param name="accessToken">A JWT token for accessing the service.</param>
        /// <returns>A client to talk with with the specified service.</returns>
        IServiceClient CreateClient(IRegisteredServiceDto service, string accessToken = null);
    }
}
