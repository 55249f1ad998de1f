using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Data class for InfiniDent related methods
    /// </summary>
    public class InfiniDentData : IInfiniDentData
    {
        /// <summary>
        /// Null is not rejected here; each public method checks it before use and throws a
        /// RepositoryException instead.
        /// </summary>
        private readonly IInfiniDentRepository repository;
        private readonly IRuntimeData runtimeData;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="infiniDentRepository">the InfiniDent repository</param>
        /// <param name="runtimeData">the actual runtime data (session)</param>
        public InfiniDentData(IInfiniDentRepository infiniDentRepository, IRuntimeData runtimeData)
        {
            repository = infiniDentRepository;
            this.runtimeData = runtimeData;
        }

        /// <summary>
        /// Create an InfiniDent order.
        /// </summary>
        /// <param name="orderId">Id of the order object</param>
        /// <param name="modelType">Desired model type</param>
        /// <param name="modelMaterial">DesiredModelMaterial</param>
        /// <param name="comment">comment</param>
        virtual public async Task<CreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(Guid orderId, InfiniDentModelType modelType, InfiniDentModelMaterial modelMaterial, string comment)
        {
            // The session check runs before the repository and argument checks, so a caller with
            // no session gets a SessionException even when the arguments are also invalid.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("infinident");
            }

            // Only Guid.Empty is rejected; whether the order exists is left to the repository.
            // Model type, material and comment are passed on unchecked, and the comment may be
            // null.
            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await repository.CreateInfiniDentOrderAsync(runtimeData.SessionId, orderId, modelType, modelMaterial, comment);
        }

        /// <summary>
        /// Gets the url for the infinident portal for the currently logged in user
        /// </summary>
        virtual public async Task<GetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync()
        {
            // Both URL calls take no arguments; the user is identified only by the session id.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("infinident");
            }
            
            return await repository.GetInfinidentPortalUrlAsync(runtimeData.SessionId);
        }

        /// <summary>
        /// Gets the url for the infinident registration view for the currently logged in user
        /// </summary>
        virtual public async Task<GetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync()
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("infinident");
            }

            return await repository.GetInfinidentRegistrationUrlAsync(runtimeData.SessionId);
        }
    }
}
