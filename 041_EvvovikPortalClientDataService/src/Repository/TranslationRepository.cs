using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.PortalClientResourceManager;
using PortalClientResourceManager = Evvovik.PortalClient.Domain.PortalClientResourceManager;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Fetches translation lists from the portal server and reports each result status to the user
    /// through the message handler.
    /// </summary>
    public class TranslationRepository : ITranslationRepository
    {
        #region Dependencies

        #region WcfClients

        private readonly SiITranslationAsync translationWcfClient;
        #endregion

        #region Service
        private readonly IMessageHandler messageHandler;

        #endregion


        public TranslationRepository(SiITranslationAsync translationWcfClient,IMessageHandler messageHandler)
        {
            this.translationWcfClient = translationWcfClient;
            this.messageHandler = messageHandler;
            

        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancellation yields a result with Status Unknown instead of an exception, and no message
        /// is shown for it.
        /// </summary>
        public virtual async Task<GetTranslationListResult> GetTranslationListAsync(Guid sessionId, TranslationListType listType, CancellationToken ct = default(CancellationToken))
        {
            //define return value
            GetTranslationListResult result;

            //return unknown result when token is already canceled
            if (ct.IsCancellationRequested)
                return new GetTranslationListResult() { Status = GetTranslationListResultCode.Unknown };

            // The token is not passed to this call, so cancellation is only observed before the
            // request and after the reply arrives.
            wsGetTranslationListResult wsReturn = await translationWcfClient.GetTranslationListAsync(sessionId, AutoMapperWrapper.Mapper.Map<wsTranslationListType>(listType));

            //transform wsResult to ServiceResult 
            result = AutoMapperWrapper.Mapper.Map<GetTranslationListResult>(wsReturn);


            //log service result info
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("listType = {0}", listType);
            builder.AppendFormat("result = {0} | ", result);
            string resultInfo = builder.ToString();

            //return unknown result when token is canceled
            if (ct.IsCancellationRequested)
                return new GetTranslationListResult { Status = GetTranslationListResultCode.Unknown };


            //handle all incoming Service Results 
            switch (result.Status)
            {
                case GetTranslationListResultCode.Successful:

                    // This is the only handler that is called without await.
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, resultInfo);
                    break;

                case GetTranslationListResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, woLog: false, additionalInfo: resultInfo);
                    break;

                case GetTranslationListResultCode.NotAllowed:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, woLog: false, inclEmptyLine: false, additionalInfo: resultInfo);
                    break;

                case GetTranslationListResultCode.FailedDatabaseConnection:
                    // Only this status passes a specific error text and an Error log type.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, PortalClientResourceManager.SiEStringResource.EI_GenericFailedDatabaseConnection,
                        inclEmptyLine: true, inclLog: true, logType: LogType.Error, woLog: false, woMsg: false, additionalInfo: resultInfo);
                    break;

                case GetTranslationListResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, inclEmptyLine: true, woLog: false, woMsg: false, additionalInfo: resultInfo);
                    break;

                // Undefined goes to a different handler than Unknown, so the two statuses produce
                // different messages.
                case GetTranslationListResultCode.Undefined:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.MI_GenericOkMessage, inclEmptyLine: true, woLog: false, woMsg: false, additionalInfo: resultInfo);
                    break;
                  
            }

            // The mapped result is returned for every status, including failures, so callers must
            // check Status themselves.
            return result;
        }
        #endregion
    }
}
