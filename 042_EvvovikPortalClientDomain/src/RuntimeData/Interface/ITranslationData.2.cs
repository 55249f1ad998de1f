/*
 * Declares a single asynchronous request for the translation list of a given TranslationListType.
 */
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface ITranslationData
  {
    Task<GetTranslationListResult> GetTranslationListAsync(TranslationListType listType);
  }
}
