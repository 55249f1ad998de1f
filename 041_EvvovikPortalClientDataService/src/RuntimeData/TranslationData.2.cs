/*
 * Fetches a translation list for the current session from the translation repository. It first
 * checks that a session exists and that a repository was supplied, then returns the repository's
 * result unchanged.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.Repository.Interface;
using System;
using System.Threading.Tasks;
using Wpf.Util;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class TranslationData : Domain.RuntimeData.Interface.ITranslationData
    {
        private readonly ITranslationRepository repository;
        private readonly Domain.RuntimeData.Interface.IRuntimeData runtimeData;

        public TranslationData(ITranslationRepository translationRepository, Domain.RuntimeData.Interface.IRuntimeData runtimeData)
        {
            repository = translationRepository;
            this.runtimeData = runtimeData;
        }

        /// <summary>
        /// Returns the translation list for the selected type
        /// </summary>
        /// <param name="listType">The selected list type</param>
        public virtual async Task<GetTranslationListResult> GetTranslationListAsync(TranslationListType listType)
        {
            // The session is checked before the repository, so with neither present the caller
            // gets a SessionException. The list type is passed through without any check.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("translation");
            }

            return await repository.GetTranslationListAsync(runtimeData.SessionId, listType);
        }
    }
}
