/*
 * Extends the CerecConnect order repository contract with one asynchronous lookup that returns a
 * lab select list for a session and lab identifier.
 */
using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.FixedLab.Repository.Interfaces
{
    public interface IOrthoOrderRepository : ICerecConnectOrderRepository
    {
        #region Custom methods

        Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, string labIdentifier);


        #endregion
    }
}
