/*
 * Fetches a translation list for a session from a SOAP translation client and reports the outcome
 * through a message handler. The list type is mapped to the service enum on the way out, and the
 * reply is mapped back to a domain result. That result's status picks a handler call, and the
 * result is then returned to the caller whatever its status.
 */
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using System;
using System.Text;
using System.Threading.Tasks;
using ecm = Evvovik.PortalClient.DataService.RuntimeData.Mapping.AutoMapperWrapper.Mapper;

namespace Evvovik.PortalClient.DataService.Repository {
    public class TranslationRepository : ITranslationRepository {
        private readonly SiITranslationAsync translationWcfClient;
        private readonly IMessageHandler messageHandler;

        public TranslationRepository(SiITranslationAsync translationWcfClient, IMessageHandler messageHandler) {
            this.translationWcfClient = translationWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Makes one service call per invocation and does not retry; the caller gets the mapped
        /// result even when the status is a failure.
        /// </summary>
        public virtual async Task<GetTranslationListResult> GetTranslationListAsync(Guid sessionId, TranslationListType listType) {
            var wcfResult = await translationWcfClient.GetTranslationListAsync(sessionId, ecm.Map<wsTranslationListType>(listType));
            var soapResult = ecm.Map<GetTranslationListResult>(wcfResult);
            // Builds one context string from the requested list type and the mapped result, passed
            // unchanged to whichever handler call runs.
            var formerResult = new StringBuilder();
            formerResult.AppendFormat("listType = {0}", listType);
            formerResult.AppendFormat("result = {0} | ", soapResult);

            switch (soapResult.Status) {
                case GetTranslationListResultCode.SessionIdNotValid:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetTranslationList, false, formerResult.ToString());
                    break;

                case GetTranslationListResultCode.NoPermissions:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetTranslationList, false, false, formerResult.ToString());
                    break;

                // NotLoaded is the only status reported with its own reason resource and an
                // explicit error log type.
                case GetTranslationListResultCode.NotLoaded:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetTranslationList, SiEStringResource.TranslationNotLoaded, true, true, LogType.Error, false, false, formerResult.ToString());
                    break;

                case GetTranslationListResultCode.FatalError:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.GetTranslationList, true, false, false, formerResult.ToString());
                    break;

                case GetTranslationListResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetTranslationList, true, false, false, formerResult.ToString());
                    break;

                // Success is reported synchronously, unlike the failure cases, which are awaited.
                case GetTranslationListResultCode.Success:
                    messageHandler.HandleResultSuccessful(SiEStringResource.GetTranslationList, formerResult.ToString());
                    break;

                // Any other status is not reported to the handler and falls through to the return.
                default:
                    break;
            }
            return soapResult;
        }
    }
}
