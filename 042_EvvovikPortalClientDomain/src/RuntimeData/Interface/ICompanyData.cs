using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Interface that provides all methods involved in handling the company object.
    /// </summary>
    public interface ICompanyData
    {
        /// <summary>
        /// Requests the company object which is tied to the requesting user.
        /// </summary>
        /// <returns><see cref="GetCompanyResult" /> result</returns>
        Task<GetCompanyResult> GetCompanyAsync(CancellationToken ct = default);

        /// <summary>
        /// Requests a company object from the portal server by the specified id.
        /// </summary>
        /// <param name="receiverId">The unique identifier of the company you want to request</param>
        /// <returns><see cref="GetCompanyResult" /> result</returns>
        Task<GetCompanyResult> GetCompanyByIdAsync(Guid receiverId);
    }
}
