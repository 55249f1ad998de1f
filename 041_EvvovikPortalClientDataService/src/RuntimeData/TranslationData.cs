/*
 * Fetches a translation list of the given type for the current session from the translation
 * repository. A token that is already cancelled returns a failed result at once, before the
 * session or repository is checked. Otherwise the session and repository are checked, and the
 * token is passed on to the repository call.
 */
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
	public class TranslationData : ITranslationData
    {
        private readonly ITranslationRepository repository;
        private readonly IRuntimeData runtimeData;

        public TranslationData(ITranslationRepository translationRepository, IRuntimeData runtimeData)
        {
            this.repository = translationRepository;
            this.runtimeData = runtimeData;
        }

        public virtual async Task<GetTranslationListResult> GetTranslationListAsync(TranslationListType listType, CancellationToken ct = default)
        {
            // Cancellation is returned as a result, not thrown, so callers only need to check the
            // status.
            if (ct.IsCancellationRequested)
            {
                return new GetTranslationListResult
                {
                    Status = GetTranslationListResultCode.GetTranslationListFailed,
                };
            }

            if (this.runtimeData.SessionId.Equals(System.Guid.Empty))
            {
                throw new SessionException("");
            }

            if (this.repository == null)
            {
                throw new RepositoryException("translation");
            }

            // The token is passed on, so the repository can observe cancellation that arrives
            // after this point.
            return await this.repository.GetTranslationListAsync(this.runtimeData.SessionId, listType, ct);
        }
    }
}
