/*
 * Reads dentist and lab records for the current session through the customer repository. Each
 * method checks for an open session, then for an injected repository, then for its own arguments,
 * and only then makes one awaited call whose result it returns unchanged.
 */
using System;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Repository.Interface;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class CustomerData : ICustomerData
    {
        private readonly ICustomerRepository repository;
        private readonly IRuntimeData runtimeData;

        public CustomerData(ICustomerRepository customerRepository, IRuntimeData runtimeData)
        {
            this.repository = customerRepository;
            this.runtimeData = runtimeData;
        }

        public virtual async Task<GetDentistResult> GetDentistAsync()
        {
            // This check uses == where the other methods use Equals; both compare Guid values, so
            // they behave the same.
            if (this.runtimeData.SessionId == Guid.Empty)
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("customer");
            }

            return await this.repository.GetDentistAsync(this.runtimeData.SessionId);
        }

        public virtual async Task<GetLabResult> GetLabAsync()
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("customer");
            }

            return await this.repository.GetLabAsync(runtimeData.SessionId);
        }

        /// <summary>
        /// Looks up the lab with the given id, so an empty labId is refused before the repository
        /// is called.
        /// </summary>
        public virtual async Task<GetLabResult> GetLabByIdAsync(Guid labId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("customer");
            }

            if (labId == Guid.Empty)
            {
                throw new ArgumentException("labId is empty");
            }

            return await this.repository.GetLabByIdAsync(runtimeData.SessionId, labId);
        }
    }
}
