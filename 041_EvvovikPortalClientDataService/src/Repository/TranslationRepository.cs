/*
 * Fetches a translation list for a session from a SOAP translation service, mapping the request
 * and the response through the shared AutoMapper instance, and reports the mapped status to a
 * message handler. GetTranslationListAsync checks the cancellation token before the service call
 * and again after mapping. In either case it returns a result with status unknown, and the handler
 * is not told. Otherwise each known status is passed to its matching handler method along with a
 * text summary, and the mapped result is returned to the caller.
 */
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using PortalClientResourceManager = Evvovik.PortalClient.Domain.PortalClientResourceManager;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GetTranslationListResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetTranslationListResultCode;


namespace Evvovik.PortalClient.DataService.Repository
{
    public class TranslationRepository : ITranslationRepository
    {
        #region Dependencies

        #region WcfClients

        /// <summary>
        /// Injected asynchronous client for the translation SOAP service; each list request goes
        /// through it.
        /// </summary>
        private readonly SiITranslationAsync translationWcfClient;
        #endregion

        #region Service
        /// <summary>
        /// Receives the outcome of every completed request that was not cancelled, for user
        /// messages and logging.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        #endregion


        /// <summary>
        /// Stores both dependencies as given, with no checks of its own.
        /// </summary>
        public TranslationRepository(SiITranslationAsync translationWcfClient,IMessageHandler messageHandler)
        {
            this.translationWcfClient = translationWcfClient;
            this.messageHandler = messageHandler;
            

        }

        #endregion

        #region Methods

        public virtual async Task<GetTranslationListResult> GetTranslationListAsync(Guid sessionId, TranslationListType listType, CancellationToken ct = default(CancellationToken))
        {
            //define return value
            GetTranslationListResult result;

            //return unknown result when token is already canceled
            if (ct.IsCancellationRequested)
                return new GetTranslationListResult() { Status = GetTranslationListResultCode.unknown };

            // The domain list type is mapped to the service enum before sending. The token is not
            // passed to this call, so cancellation is only observed before and after it.
            wsGetTranslationListResult wsReturn = await translationWcfClient.GetTranslationListAsync(sessionId, AutoMapperWrapper.Mapper.Map<wsTranslationListType>(listType));

            //transform wsResult to ServiceResult 
            result = AutoMapperWrapper.Mapper.Map<GetTranslationListResult>(wsReturn);


            //log service result info
            StringBuilder builder = new StringBuilder();
            // The summary text holds the list type and the result's string form and goes to every
            // handler call below.
            builder.AppendFormat("listType = {0}", listType);
            builder.AppendFormat("result = {0} | ", result);
            string resultInfo = builder.ToString();

            //return unknown result when token is canceled
            if (ct.IsCancellationRequested)
                return new GetTranslationListResult { Status = GetTranslationListResultCode.unknown };


            //handle all incoming Service Results 
            switch (result.Status)
            {
                case GetTranslationListResultCode.GetTranslationListSuccessful:

                    // Success is the only case handled synchronously.
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, resultInfo);
                    break;

                case GetTranslationListResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, parameters: resultInfo);
                    break;

                case GetTranslationListResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, parameters: resultInfo);
                    break;

                case GetTranslationListResultCode.GetTranslationListFailed:
                    // Only the failed case asks for server logging at Error level and passes the
                    // database-connection error resource.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, PortalClientResourceManager.SiEStringResource.EI_GenericFailedDatabaseConnection,
                        logServer: true, logType: LogType.Error, parameters: resultInfo);
                    break;

                case GetTranslationListResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, parameters: resultInfo);
                    break;

            }

            // A status not listed in the switch reaches here without any handler call, and the
            // mapped result is still returned.
            return result;
        }
        #endregion
    }
}
