using System;
using System.IO;
using System.Threading.Tasks;
using Unity;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    // ReSharper disable once InconsistentNaming
    public class InLabOrderData : IInLabOrderData
    {
        /// <summary>
        /// May be null after construction; every call except the constructor checks it and throws a
        /// RepositoryException naming "inlaborder".
        /// </summary>
        private readonly IInLabOrderRepository repository;
        
        private readonly IRuntimeData runtimeData;
       
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="inLabOrderRepository">the inlaborder repository</param>
        /// <param name="runtimeData">the actual runtime data properties and message handler</param>
        public InLabOrderData(IInLabOrderRepository inLabOrderRepository, IRuntimeData runtimeData)
        {
            repository = inLabOrderRepository;
            this.runtimeData = runtimeData;
        }
        
        /// <summary>
        /// Sets the state of an orders designer order to accepted.
        /// </summary>
        /// <param name="orderId">the id of the order which will change its state</param>        
        /// <param name="comment">the comment which will be supplied to the state change</param>
        public virtual async Task<AcceptOrderResult> AcceptOrderAsync(Guid orderId, string comment = "")
        {
            // An empty session id means no user is logged in, so nothing reaches the repository.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("inlaborder");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }


            // The comment is passed as given. The default is an empty string, but a caller can
            // still pass null.
            var retVal = await repository.AcceptOrderAsync(runtimeData.SessionId, orderId, comment);


            return retVal;
        }

        /// <summary>
        /// Sets the state of an orders designer order to declined.
        /// </summary>
        /// <param name="orderId">the id of the order which will change its state</param>
        /// <param name="comment">the comment which will be supplied to the state change</param>
        virtual public async Task<DeclineOrderResult> DeclineOrderAsync(Guid orderId, string comment)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("inlaborder");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            // Unlike AcceptOrderAsync, the comment has no default, so callers must supply one, and
            // null is not rejected.
            var retVal = await repository.DeclineOrderAsync(runtimeData.SessionId, orderId, comment);

            return retVal;
        }
    }
}
