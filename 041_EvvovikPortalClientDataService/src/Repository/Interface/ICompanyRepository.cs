using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Company lookups against the given server address. GetCompanyAsync returns the current
    /// company and can be cancelled. GetCompanyByIdAsync takes a lab id instead.
    /// </summary>
    public interface ICompanyRepository
    {
        /// <summary>
        /// Gets the current company
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Response <see cref="GetCompanyResult"/></returns>
        Task<GetCompanyResult> GetCompanyAsync(Guid sessionId, string baseAddress, CancellationToken ct = default);

        /// <summary>
        /// Gets the company by its id
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="labId">lab id of the company</param>
        /// <returns>Response <see cref="GetCompanyResult"/></returns>
        Task<GetCompanyResult> GetCompanyByIdAsync(Guid sessionId, string baseAddress, Guid labId);
    }
}
