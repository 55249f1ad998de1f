using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Context for the ConnectDirect client type. The server maps baseAddress to the user and the
    /// partner company.
    /// </summary>
    public interface ICommonContextRepository
    {
        /// <summary>
        /// Get Context data for ConnectDirect application
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="baseAddress">Server address (will be mapped to user and partner company)</param>
        /// <returns>Response <see cref="GetConnectDirectContextResult"/></returns>
        Task<GetConnectDirectContextResult> GetConnectDirectContext(Guid sessionId, string baseAddress);
    }
}
