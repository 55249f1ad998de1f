/*
 * Sends accept and decline requests for an order to an asynchronous service client, maps each
 * reply onto a domain result with AutoMapper, and reports the outcome through a message handler
 * before returning it. Both methods follow the same order: call the service, map the reply, build
 * a description text, then switch on the mapped status to choose one handler call. The client and
 * handler are injected once and shared by both methods.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Both public methods are virtual, so a subclass can replace either flow.
    /// </summary>
    public class InLabOrderRepository : IInLabOrderRepository
    {
        /// <summary>
        /// Serves both accept and decline calls; it is set only in the constructor.
        /// </summary>
        private readonly SiIInlabOrderAsync inlabOrderWcfClient;
        private readonly IMessageHandler messageHandler;

        public InLabOrderRepository(SiIInlabOrderAsync inlabOrderWcfClient, IMessageHandler messageHandler)
        {
            this.inlabOrderWcfClient = inlabOrderWcfClient;
            this.messageHandler = messageHandler;
        }

        public virtual async Task<AcceptOrderResult> AcceptOrderAsync(Guid sessionId, Guid orderId, string comment)
        {
            // The arguments are passed on unchanged; if this call throws, the exception propagates
            // before any mapping or handler call happens.
            var wcfResult = await inlabOrderWcfClient.AcceptOrderAsync(sessionId, orderId, comment);

            // The switch below reads Status from this mapped object, not from the raw service
            // reply.
            AcceptOrderResult result = AutoMapperWrapper.Mapper.Map<AcceptOrderResult>(wcfResult);
            // The description is passed to every handler call. For example, a comment of "late"
            // produces "orderId = <id> | comment = late | result = <result text> | ", where the
            // result text comes from the result's ToString. A null comment formats as empty text.
            var descMsg = new StringBuilder();
            descMsg.AppendFormat("orderId = {0} | ", orderId);
            descMsg.AppendFormat("comment = {0} | ", comment);
            descMsg.AppendFormat("result = {0} | ", result);
            string desc = descMsg.ToString();
            // There is no default case, so a status that matches none of these cases gets no
            // handler call and is still returned.
            switch (result.Status)
            {
                case AcceptOrderResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.ACCEPT_ORDER_RESULT, true, false, false, desc);
                    break;
                case AcceptOrderResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.ACCEPT_ORDER_RESULT, true, false, false, desc);
                    break;
                case AcceptOrderResultCode.AcceptOrderSuccessful:
                    // The success handler is synchronous and is not awaited, unlike every other
                    // branch.
                    messageHandler.HandleResultSuccessful(SiEStringResource.ACCEPT_ORDER_RESULT, desc);
                    break;
                case AcceptOrderResultCode.AcceptOrderFailed:
                    // The three failure codes share HandleResultFailedAsync with LogType.Error and
                    // the same flags. Only the second resource text changes: not successful,
                    // invalid order state or permission denied.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ACCEPT_ORDER_RESULT, SiEStringResource.ACCEPT_ORDER_NOT_SUCCESSFULL, true, true, LogType.Error, false, false, desc);
                    break;
                case AcceptOrderResultCode.InvalidSession:
                    // An invalid session has its own handler, which takes a single flag instead of
                    // the set of flags used for failures.
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.ACCEPT_ORDER_RESULT, false, desc);
                    break;
                case AcceptOrderResultCode.InvalidOrderState:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ACCEPT_ORDER_RESULT, SiEStringResource.INVALID_ORDER_STATE, true, true, LogType.Error, false, false, desc);
                    break;
                case AcceptOrderResultCode.InsufficientPermission:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ACCEPT_ORDER_RESULT, SiEStringResource.PERMISSION_DENIED, true, true, LogType.Error, false, false, desc);
                    break;
            }

            // The mapped result is returned only after the chosen handler call has finished.
            return result;
        }

        /// <summary>
        /// Same flow as accepting an order. It uses the decline title and the decline failure text
        /// for DeclineOrderFailed.
        /// </summary>
        public virtual async Task<DeclineOrderResult> DeclineOrderAsync(Guid sessionId, Guid orderId, string comment)
        {
            var wcfResult = await inlabOrderWcfClient.DeclineOrderAsync(sessionId, orderId, comment);

            DeclineOrderResult result = AutoMapperWrapper.Mapper.Map<DeclineOrderResult>(wcfResult);

            var descMsg = new StringBuilder();
            descMsg.AppendFormat("orderId = {0} | ", orderId);
            descMsg.AppendFormat("comment = {0} | ", comment);
            descMsg.AppendFormat("result = {0} | ", result);
            string desc = descMsg.ToString();
            // Each status is sent to the same handler as in AcceptOrderAsync. The only difference
            // is the decline title.
            switch (result.Status)
            {
                case DeclineOrderResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, true, false, false, desc);
                    break;
                case DeclineOrderResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, true, false, false, desc);
                    break;
                case DeclineOrderResultCode.DeclineOrderSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, desc);
                    break;
                case DeclineOrderResultCode.DeclineOrderFailed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, SiEStringResource.DECLINE_INLAB_ORDER_NOT_SUCCESSFUL, true, true, LogType.Error, false, false, desc);
                    break;
                case DeclineOrderResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, false, desc);
                    break;
                case DeclineOrderResultCode.InvalidOrderState:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, SiEStringResource.INVALID_ORDER_STATE, true, true, LogType.Error, false, false, desc);
                    break;
                case DeclineOrderResultCode.InsufficientPermission:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.DECLINE_INLAB_ORDER_TITLE, SiEStringResource.PERMISSION_DENIED, true, true, LogType.Error, false, false, desc);
                    break;
            }

            // Callers get the mapped result whatever the status, so they must check Status
            // themselves.
            return result;
        }
    }
}
