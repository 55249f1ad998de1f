// Written like 045's IOrthoOrderRepository: 046's order data view model names this interface, which
// the part lacked.
namespace Evvovik.PortalClient.CysaRen.Repository.Interfaces
{
    using System;
    using System.Threading.Tasks;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.DataService.Repository.Interface;

    /// <summary>
    /// Adds the ortho lab lookup to the operations of `ICerecConnectOrderRepository`.
    /// </summary>
    public interface IOrthoOrderRepository : ICerecConnectOrderRepository
    {
        /// <summary>
        /// Returns the mapped lab list result for the given session and lab identifier, whatever
        /// its status.
        /// </summary>
        Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, string labIdentifier);
    }
}
