/*
 * Sends accept and decline requests for in-lab orders to an asynchronous service client, maps each
 * raw reply into a domain result with the shared AutoMapper instance, and reports the outcome
 * through an injected message handler before returning that result. Both operations follow the
 * same steps: await the remote call, map the reply, build a pipe-separated log string, then switch
 * on the mapped status to choose a handler method and message resource. The class keeps no state
 * beyond its two injected dependencies, so calls may come in any order.
 */
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository
{
    public class InLabOrderRepository : Interface.IInLabOrderRepository
    {
        private readonly SiIInlabOrderAsync inlabOrderWcfClient;
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Stores both dependencies exactly as given, without checks, so a null one only fails when
        /// an operation first uses it.
        /// </summary>
        public InLabOrderRepository(SiIInlabOrderAsync inlabOrderWcfClient, IMessageHandler messageHandler)
        {
            this.inlabOrderWcfClient = inlabOrderWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Returns the mapped result whatever its status, so callers must read Status themselves;
        /// the handler calls only report the outcome. Being virtual, it can be overridden.
        /// </summary>
        public virtual async Task<AcceptOrderResult> AcceptOrderAsync(Guid sessionId, Guid orderId, string comment)
        {
            // ConfigureAwait(false) lets the continuation run on any thread, so the mapping and
            // handler calls below may run off the caller's synchronization context.
            var wcfResult = await inlabOrderWcfClient.AcceptOrderAsync(sessionId, orderId, comment).ConfigureAwait(false);
            var result = AutoMapperWrapper.Mapper.Map<AcceptOrderResult>(wcfResult);

            var stringBuilder = new StringBuilder();
            // The log text looks like "orderId = <guid> | comment = please redo | result =
            // <result.ToString()> | ". A null comment formats as an empty string rather than
            // throwing.
            stringBuilder.AppendFormat("orderId = {0} | ", orderId);
            stringBuilder.AppendFormat("comment = {0} | ", comment);
            stringBuilder.AppendFormat("result = {0} | ", result);
            var logMessage = stringBuilder.ToString();

            // Every status reports under the same InLabOrderAcceptOrder title. The failure cases
            // differ only in the handler method and the message resource chosen.
            switch (result.Status)
            {
                // Success is the only case whose handler call is synchronous and not awaited.
                case AcceptOrderResultCode.Success:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, logMessage);
                    break;
                case AcceptOrderResultCode.Failed:
                    // The generic Failed code uses the operation's own failure message, while the
                    // later order-specific codes reuse this handler with a more specific message.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, PortalClientResourceManager.SiEStringResource.MessageInLabOrderAcceptOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.AlreadyExists:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, PortalClientResourceManager.SiEStringResource.MessageOrderAlreadyExists, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.OrderIdDoesNotExist:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, PortalClientResourceManager.SiEStringResource.MessageOrderDoesNotExist, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.OrderIdIsAlreadyAccepted:
                    // Unlike the other failure cases, the already-accepted and already-declined
                    // cases pass two extra positional arguments, true and false. The other calls
                    // omit these optional parameters and so take the handler's defaults.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, PortalClientResourceManager.SiEStringResource.MessageOrderAlreadyAccepted, true, false, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.OrderIdIsAlreadyDeclined:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, PortalClientResourceManager.SiEStringResource.MessageOrderAlreadyDeclined, true, false, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case AcceptOrderResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.InLabOrderAcceptOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                // Debug.Assert only fires in debug builds. In release an unlisted status produces
                // no message at all, and the result is still returned.
                default:
                    Debug.Assert(false, "Unknown errorCode");
                    break;
            }

            return result;
        }

        /// <summary>
        /// Mirrors AcceptOrderAsync step for step: same log format, same status-to-handler mapping
        /// and same message resources. Only the remote call, result types and the
        /// InLabOrderDeclineOrder title differ, so a change to one method usually needs the same
        /// change in the other.
        /// </summary>
        public virtual async Task<DeclineOrderResult> DeclineOrderAsync(Guid sessionId, Guid orderId, string comment)
        {
            var wcfResult = await inlabOrderWcfClient.DeclineOrderAsync(sessionId, orderId, comment).ConfigureAwait(false);
            // Mapping into DeclineOrderResult relies on an AutoMapper configuration for the
            // service reply type. If that configuration is missing, Map throws here, before any
            // message is reported.
            var result = AutoMapperWrapper.Mapper.Map<DeclineOrderResult>(wcfResult);

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("orderId = {0} | ", orderId);
            stringBuilder.AppendFormat("comment = {0} | ", comment);
            stringBuilder.AppendFormat("result = {0} | ", result);
            var logMessage = stringBuilder.ToString();

            // The DeclineOrderResultCode cases match the accept codes one for one, so the same
            // handler is chosen for each outcome.
            switch (result.Status)
            {
                case DeclineOrderResultCode.Success:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, logMessage);
                    break;
                case DeclineOrderResultCode.Failed:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, PortalClientResourceManager.SiEStringResource.MessageInLabOrderDeclineOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.AlreadyExists:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, PortalClientResourceManager.SiEStringResource.MessageOrderAlreadyExists, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.OrderIdDoesNotExist:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, PortalClientResourceManager.SiEStringResource.MessageOrderDoesNotExist, logMessage: logMessage).ConfigureAwait(false);
                    break;
                // An order that is already accepted also blocks a decline. It reports
                // MessageOrderAlreadyAccepted with the same extra true and false arguments as the
                // accept path.
                case DeclineOrderResultCode.OrderIdIsAlreadyAccepted:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, PortalClientResourceManager.SiEStringResource.MessageOrderAlreadyAccepted, true, false, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.OrderIdIsAlreadyDeclined:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, PortalClientResourceManager.SiEStringResource.MessageOrderAlreadyDeclined, true, false, logMessage: logMessage).ConfigureAwait(false);
                    break;
                case DeclineOrderResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.InLabOrderDeclineOrder, logMessage: logMessage).ConfigureAwait(false);
                    break;
                // As in the accept method, an unlisted code only asserts in debug builds and is
                // returned without any message.
                default:
                    Debug.Assert(false, "Unknown errorCode");
                    break;
            }

            // The caller receives the mapped result even after a failure has been reported, so it
            // can act on the specific status.
            return result;
        }
    }
}
