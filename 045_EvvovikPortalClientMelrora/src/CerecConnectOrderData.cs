/*
 * Adds an asynchronous ortho-lab select-list lookup to the shared order-data base class. The
 * constructor hands both dependencies to the base and keeps its own references. The lookup checks
 * the session and repository first, then forwards the session id and lab identifier to the
 * repository.
 */
using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Melrora.Repository;

namespace Evvovik.PortalClient.Melrora
{
    /// <summary>
    /// Provides methods to get and set data (necessary for a lab-order).
    /// </summary>
    public class CerecConnectOrderData : DataService.RuntimeData.CerecConnectOrderData, Domain.RuntimeData.Interface.ICerecConnectOrderData
    {
        #region Member

        /// <summary>
        /// Kept here as well as in the base, so the lookup below can reach the concrete repository
        /// type.
        /// </summary>
        private readonly ICerecConnectOrderRepository repository;
        private readonly IRuntimeData runtimeData;
        #endregion

        #region Constructor

        public CerecConnectOrderData(ICerecConnectOrderRepository cerecConnectOrderRepository, IRuntimeData runtimeData) : base(cerecConnectOrderRepository, runtimeData)
        {
            repository = cerecConnectOrderRepository;
            this.runtimeData = runtimeData;
        }

        #endregion
        public virtual async Task<GetFavoriteLabsSelectListResult> GetOrthoLabsSelectListAsync(string labIdentifier)
        {
            // An empty session id means no session is set, so the call fails before touching the
            // repository.
            if (runtimeData.SessionId.Equals(Guid.Empty)) throw new SessionException("");
            if (repository == null) throw new RepositoryException("cerecconnect");

            // The explicit cast requires the injected repository to be a
            // CerecConnectOrderRepository; any other implementation of the interface throws
            // InvalidCastException here.
            GetFavoriteLabsSelectListResult result = await ((CerecConnectOrderRepository)repository).GetOrthoLabsSelectListAsync(runtimeData.SessionId, labIdentifier);
            return result;
        }
    }
}
