/*
 * Serves company data for the logged-in session by delegating to a company repository. Each call
 * checks that the session id is not empty and that a repository exists before forwarding the
 * session id and the injected REST base address. Fetching the own company supports cancellation,
 * while fetching another company by id requires a non-empty id.
 */
namespace Evvovik.PortalClient.DataService.RuntimeData
{
    using Domain.Exceptions;
    using System;
    using System.Threading.Tasks;
    using Domain.Model.Results;
    using Domain.RuntimeData.Interface;
    using Repository.Interface;
    using Unity;
    using System.Threading;

    /// <summary>
    /// Runtime data implementation for company
    /// </summary>
    public class CompanyData : ICompanyData
    {
        private readonly ICompanyRepository repository;

        private readonly IRuntimeData runtimeData;

        private readonly string baseAddress;

        /// <summary>
        /// Initializes a new instance with the specified company repository.
        /// </summary>
        /// <param name="companyRepository">The company repository.</param>
        public CompanyData(ICompanyRepository companyRepository, IRuntimeData runtimeData, [Dependency("RestBaseAddress")] string restBaseAddress)
        {
            this.repository = companyRepository;
            this.runtimeData = runtimeData;
            this.baseAddress = restBaseAddress;
        }

        /// <summary>
        /// An already cancelled token returns a result with status unknown instead of throwing, and
        /// this happens before the session check. Otherwise the token is passed on to the
        /// repository call.
        /// </summary>
        public virtual async Task<GetCompanyResult> GetCompanyAsync(CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return new GetCompanyResult() { Status = Domain.Model.Enum.GetCompanyResultCode.unknown };
            }

            // check session
            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            // check repository
            if (this.repository == null)
            {
                throw new RepositoryException("company");
            }

            return await this.repository.GetCompanyAsync(this.runtimeData.SessionId, this.baseAddress, ct);
        }

        /// <summary>
        /// Checks run in a fixed order: session, then repository, then the id, so an empty session
        /// is reported before an empty receiver id. No cancellation token is accepted or forwarded
        /// here.
        /// </summary>
        public virtual async Task<GetCompanyResult> GetCompanyByIdAsync(Guid receiverId)
        {
            // check session
            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            // check repository
            if (this.repository == null)
            {
                throw new RepositoryException("company");
            }

            // An empty receiver id is rejected with ArgumentException before any repository call
            // is made.
            if (receiverId == Guid.Empty)
            {
                throw new ArgumentException("labId is empty");
            }

            return await this.repository.GetCompanyByIdAsync(this.runtimeData.SessionId, this.baseAddress, receiverId);
        }
    }
}
