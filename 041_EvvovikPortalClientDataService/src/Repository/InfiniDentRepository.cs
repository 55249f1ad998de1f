using System;
using System.Text;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Configuration;
using Evvovik.PortalClient.Domain.Model.DentalPortalServer.Account;
using Evvovik.PortalClient.Domain.Model.DentalPortalServer.Order;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain.Model.LocalServer;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Wraps the portal's WCF service: each call maps the wire result to the domain result, reports
    /// the outcome through the message handler, and hands the mapped result back unchanged to the
    /// caller.
    /// </summary>
    public class InfiniDentRepository : IInfiniDentRepository
    {
        private readonly SiIInfiniDentServiceAsync infiniDentServiceWcfClient;
        private readonly IMessageHandler messageHandler;

        public InfiniDentRepository(SiIInfiniDentServiceAsync infiniDentServiceWcfClient,
                                    IMessageHandler messageHandler)
        {
            this.infiniDentServiceWcfClient = infiniDentServiceWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Places one model order for orderId. The domain enums are mapped to their ws counterparts
        /// before the call, so every enum value used here needs an AutoMapper mapping or the call
        /// fails before reaching the service.
        /// </summary>
        public virtual async Task<CreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(Guid sessionId, 
                                                                                          Guid orderId,
                                                                                          InfiniDentModelType modelType, 
                                                                                          InfiniDentModelMaterial modelMaterial, 
                                                                                          String comment)
        {
            // The service call is awaited inside the mapping; an exception thrown by the WCF
            // client is not caught here and reaches the caller without any report to the user.
            var result = AutoMapperWrapper.Mapper.Map<Domain.Model.Results.CreateInfiniDentOrderResult>(
                             await infiniDentServiceWcfClient.CreateInfiniDentOrderAsync(sessionId,
                                                                                         orderId,
                                                                                         AutoMapperWrapper.Mapper.Map<Domain.Model.Enum.InfiniDentModelType, wsInfiniDentModelType>(modelType),
                                                                                         AutoMapperWrapper.Mapper.Map<Domain.Model.Enum.InfiniDentModelMaterial, wsInfiniDentModelMaterial>(modelMaterial),
                                                                                         comment));

            // The log line always carries the raw comment text and the mapped result, so whatever
            // the user typed into the comment ends up in the log.
            string message = new StringBuilder().AppendFormat("orderId = {0} | ", orderId)
                                                .AppendFormat("modelType = {0} | ", modelType)
                                                .AppendFormat("modelMaterial = {0} | ", modelMaterial)
                                                .AppendFormat("comment = {0} | ", comment)
                                                .AppendFormat("result = {0} | ", result).ToString();

            // A timeout is checked before Status is read, so a timed-out call is reported as a
            // timeout whatever its status holds.
            if (result.TimeoutOccurred)
            {
                await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService,
                                                             SiEStringResource.WcfCreateOrderTimeout,
                                                             true,
                                                             true,
                                                             LogType.Error,
                                                             false,
                                                             false,
                                                             message);
            }
            else
            {
                // Status codes with no case here fall through silently: nothing is shown or logged
                // and the result is still returned.
                switch (result.Status)
                {
                    // ModelSizeLimit is reported through the generic unknown-error path, not with
                    // a size-specific message.
                    case CreateInfiniDentOrderResultCode.ModelSizeLimit:
                        await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.TransferOrdersUsingWebService, true, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.WorkflowActionError:
                        await messageHandler.HandleResultUnknownAsync(SiEStringResource.TransferOrdersUsingWebService, true, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.Success:
                        // The success handler is not awaited; it is called synchronously and the
                        // method continues at once.
                        messageHandler.HandleResultSuccessful(SiEStringResource.TransferOrdersUsingWebService, message);
                        break;
                    case CreateInfiniDentOrderResultCode.UnknownError:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.ManufactoringOrderView_Confirm_ApplicationError, true, true, LogType.Error, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.CommunicationFailed:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.WcfCreateOrderCommunicationFailed, true, true, LogType.Error, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.UploadFailed:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.WcfCreateOrderUploadFailed, true, true, LogType.Error, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.PreviousUploadStillInProgress:
                        // Unlike the other failures, the fourth argument here is false, so this
                        // outcome is reported with different handler flags from UnknownError or
                        // UploadFailed.
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.WcfCreateOrderPreviousUploadStillInProgress, true, false, LogType.Error, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.InvalidSession:
                        await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.TransferOrdersUsingWebService, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.ProductNotRegistered:
                        // ProductNotRegistered is shown with the model-file-not-found text, and
                        // both leading flags are false.
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.WcfCreateOrderModelFileNotFound, false, false, LogType.Error, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.MissingPrivileges:
                        await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.TransferOrdersUsingWebService, false, false, message);
                        break;
                    // ApplicationError and UnknownError use the same resource and flags, so the
                    // user cannot tell them apart from the message.
                    case CreateInfiniDentOrderResultCode.ApplicationError:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.ManufactoringOrderView_Confirm_ApplicationError, true, true, LogType.Error, false, false, message);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches the portal address for the session. The result is returned for every status, so
        /// callers must check Status before using any address it holds.
        /// </summary>
        public virtual async Task<GetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync(Guid sessionId)
        {
            var result = AutoMapperWrapper.Mapper.Map<Domain.Model.Results.GetInfiniDentPortalUrlResult>(
                             await infiniDentServiceWcfClient.GetInfinidentPortalUrlAsync(sessionId));

            // This call takes no parameters besides the session, so the log line records only the
            // result.
            string message = $"no parameters | result = {result} | ";

            switch (result.Status)
            {
                // Here ApplicationError is routed to the unknown-error handler, whereas the order
                // call sends ApplicationError to the failed handler with its own message.
                case GetInfiniDentPortalUrlResultCode.ApplicationError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetInfiniDentPortalUrl, true, false, false, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.WorkflowActionError:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.GetInfiniDentPortalUrl, true, false, false, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.Success:
                    messageHandler.HandleResultSuccessful(SiEStringResource.GetInfiniDentPortalUrl, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.UnknownError:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetInfiniDentPortalUrl, SiEStringResource.GetInfiniDentPortalUrl_UnknownError, true, true, LogType.Error, false, false, message);
                    break;
                // NotConfigured is the only outcome logged at Info level; it goes through the
                // general message handler rather than the failed handler.
                case GetInfiniDentPortalUrlResultCode.NotConfigured:
                    await messageHandler.HandleResultMessageAsync(SiEStringResource.GetInfiniDentPortalUrl, SiEStringResource.GetInfiniDentPortalUrl_NotConfigured, false, false, LogType.Info, false, false, true, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetInfiniDentPortalUrl, false, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.MissingPrivileges:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetInfiniDentPortalUrl, false, false, message);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same pattern as the portal address call, but its status set has no NotConfigured case.
        /// </summary>
        public virtual async Task<GetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync(Guid sessionId)
        {
            var result = AutoMapperWrapper.Mapper.Map<Domain.Model.Results.GetInfiniDentRegistrationUrlResult>(
                             await infiniDentServiceWcfClient.GetInfinidentRegistrationUrlAsync(sessionId));

            string message = $"no parameters | result = {result} | ";

            switch (result.Status)
            {
                case GetInfiniDentRegistrationUrlResultCode.ApplicationError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetInfiniDentRegistrationUrl, true, false, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.WorkflowActionError:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.GetInfiniDentRegistrationUrl, true, false, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.Success:
                    messageHandler.HandleResultSuccessful(SiEStringResource.GetInfiniDentRegistrationUrl, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.UnknownError:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetInfiniDentRegistrationUrl, SiEStringResource.GetInfiniDentRegistrationUrl_UnknownError, true, true, LogType.Error, false, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetInfiniDentRegistrationUrl, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.MissingPrivileges:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetInfiniDentRegistrationUrl, false, false, message);
                    break;
            }

            return result;
        }
    }
}
