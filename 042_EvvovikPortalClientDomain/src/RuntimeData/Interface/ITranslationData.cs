/*
 * Declares a single asynchronous lookup that fetches the translation list of the given
 * TranslationListType and can be cancelled through ct.
 */
using System.Threading;
using System.Threading.Tasks;

using ModelEnum = Evvovik.PortalClient.Domain.Model.Enum;
using Results = Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    public interface ITranslationData
    {
        Task<Results.GetTranslationListResult> GetTranslationListAsync(ModelEnum.TranslationListType listType, CancellationToken ct = default);
    }
}
