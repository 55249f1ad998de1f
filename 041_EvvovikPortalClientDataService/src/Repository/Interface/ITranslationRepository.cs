using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Translation terms for one list type. A call returns all terms of that type with no paging,
    /// and it can be cancelled.
    /// </summary>
    public interface ITranslationRepository
    {
        /// <summary>
        /// Gets all terms for a given translation list type
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="listType">the list type to get terms from</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Response <see cref="GetTranslationListResult"/></returns>
        Task<GetTranslationListResult> GetTranslationListAsync(Guid sessionId,
                                                               TranslationListType listType, CancellationToken ct = default);
    }
}
