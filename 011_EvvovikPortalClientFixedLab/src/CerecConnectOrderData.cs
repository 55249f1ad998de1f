/*
 * Extends the shared CerecConnect order data with a lookup of the ortho lab select list for the
 * current session. It keeps its own references to the repository and runtime data it also passes
 * to the base, checks both before use, and then delegates to the concrete repository.
 */
using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.FixedLab
{
    public class CerecConnectOrderData : DataService.RuntimeData.CerecConnectOrderData,
        Domain.RuntimeData.Interface.ICerecConnectOrderData
    {
        #region CTOR
        private readonly ICerecConnectOrderRepository repository;
        private readonly Domain.RuntimeData.Interface.IRuntimeData runtimeData;

        public CerecConnectOrderData(
            ICerecConnectOrderRepository cerecConnectOrderRepository,
            Domain.RuntimeData.Interface.IRuntimeData runtimeData)
            : base(cerecConnectOrderRepository, runtimeData)
        {
            repository = cerecConnectOrderRepository;
            this.runtimeData = runtimeData;
        }
        #endregion

        public virtual async Task<GetFavoriteLabsSelectListResult> GetOrthoLabsSelectListAsync(string labIdentifier)
        {
            // The session is checked first, so an empty session id throws SessionException even
            // when the repository is also null.
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException("");
            if (repository == null) throw new RepositoryException("cerecconnect");
            // The cast requires the injected repository to be the concrete
            // Repository.CerecConnectOrderRepository; any other implementation throws
            // InvalidCastException here.
            var result = await ((Repository.CerecConnectOrderRepository)repository).GetOrthoLabsSelectListAsync(runtimeData.SessionId, labIdentifier);
            return result;
        }
    }
}
