using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.Registration
{
    /// <summary>
    /// Interface for accessing the service registration server or gateway.
    /// </summary>
    public interface IServiceConsumer
    {
        /// <summary>
        /// Lists the services matching the specified search term.  If no search term is specified, all known services are returned.
        /// </summary>
        /// <param name="searchTerm">The search term used for filtering the list of services.</param>
        /// <param name="fetchHostName">if set to <c>true</c> the name of the host each service runs on will be informed.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The list of known services matching the specified search term.</returns>
        Task<RegisteredServices<RegisteredServiceDto>> ListServices(string searchTerm = null, bool fetchHostName = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// Lists the services matching the specified search term.  If no search term is specified, all known services are returned.
        /// </summary>
        /// <param name="searchTerm">The search term used for filtering the list of services.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The list of known services matching the specified search term.</returns>
        Task<RegisteredServices<RegisteredServiceBaseDto>> ListServicesBaseData(string searchTerm = null, CancellationToken cancellationToken = default);
    }
}
