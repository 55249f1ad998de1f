/*
 * Fetches the connect-direct context for the current session from a repository. It checks that a
 * session exists and that a repository is present, then forwards the session id and the REST base
 * address injected at construction.
 */
namespace Evvovik.PortalClient.DataService.RuntimeData
{
    using Domain.Exceptions;
    using Domain.Model.Results;
    using Domain.RuntimeData.Interface;
    using Unity;
    using Repository.Interface;
    using System.Threading.Tasks;

    public class CommonContextData : ICommonContextData
    {
        private readonly ICommonContextRepository commonContextRepository;
        private readonly IRuntimeData runtimeData;
        private readonly string baseAddress;

        /// <summary>
        /// The base address comes from the Unity registration named "RestBaseAddress" and is passed
        /// unchanged to every repository call.
        /// </summary>
        public CommonContextData(ICommonContextRepository commonContextRepository, IRuntimeData runtimeData, [Dependency("RestBaseAddress")] string restBaseAddress)
        {
            this.commonContextRepository = commonContextRepository;
            this.runtimeData = runtimeData;
            this.baseAddress = restBaseAddress;
        }

        /// <summary>
        /// The session is checked before the repository, so an empty session id raises
        /// SessionException even when no repository was supplied.
        /// </summary>
        public async Task<GetConnectDirectContextResult> GetConnectDirectContext()
        {
            // check session
            if (runtimeData.SessionId.Equals(System.Guid.Empty))
            {
                throw new SessionException("");
            }

            // check repository
            if (commonContextRepository == null)
            {
                throw new RepositoryException("commonContext");
            }

            return await commonContextRepository.GetConnectDirectContext(runtimeData.SessionId, this.baseAddress);
        }
    }
}
