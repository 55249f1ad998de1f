/*
 * Task-based client view of the SiITranslation contract that exposes only the translation-list
 * call; Name sets the contract name to SiITranslation.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract(Name = "SiITranslation")]
    public interface SiITranslationAsync
    {
        [OperationContract]
        Task<wsGetTranslationListResult> GetTranslationListAsync(Guid sessionId, wsTranslationListType listType);
    }
}
