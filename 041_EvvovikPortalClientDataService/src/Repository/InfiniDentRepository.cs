/*
 * Creates InfiniDent orders and looks up InfiniDent portal and registration URLs through an
 * injected asynchronous service client. Each method awaits a single remote call and maps the reply
 * into a domain result with the static AutoMapperWrapper.Mapper. It then builds a pipe-separated
 * log message and passes it, with a string resource, to the IMessageHandler method that matches
 * the result's status. The mapped result is returned in every case, and status values that no
 * switch lists get no handler call. Apart from the two injected dependencies and the static
 * mapper, calls share no state.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using CreateInfiniDentOrderResultCode = Evvovik.PortalClient.Domain.Model.Enum.CreateInfiniDentOrderResultCode;
using GetInfiniDentPortalUrlResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetInfiniDentPortalUrlResultCode;
using GetInfiniDentRegistrationUrlResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetInfiniDentRegistrationUrlResultCode;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Every public method is virtual, so a subclass can replace any single operation without
    /// reimplementing the others.
    /// </summary>
    public class InfiniDentRepository : IInfiniDentRepository
    {
        /// <summary>
        /// Remote service proxy; each public method below makes exactly one awaited call on it.
        /// </summary>
        private readonly SiIInfiniDentServiceAsync infiniDentServiceWcfClient;
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Both dependencies are stored without null checks, so a null argument only fails when one
        /// of the methods is first called.
        /// </summary>
        public InfiniDentRepository(SiIInfiniDentServiceAsync infiniDentServiceWcfClient,
                                    IMessageHandler messageHandler)
        {
            this.infiniDentServiceWcfClient = infiniDentServiceWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// The domain enums are mapped to their web-service counterparts before the call, and the
        /// reply is mapped back to a domain result. An exception from the remote call or from a
        /// mapping reaches the caller directly, with no message handler call.
        /// </summary>
        public virtual async Task<CreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(Guid sessionId, 
                                                                                          Guid orderId,
                                                                                          InfiniDentModelType modelType, 
                                                                                          InfiniDentModelMaterial modelMaterial, 
                                                                                          String comment)
        {
            // The result type is fully qualified to select the domain result, which is what the
            // status switch and the return value use.
            var result = AutoMapperWrapper.Mapper.Map<Domain.Model.Results.CreateInfiniDentOrderResult>(
                             await infiniDentServiceWcfClient.CreateInfiniDentOrderAsync(sessionId,
                                                                                         orderId,
                                                                                         AutoMapperWrapper.Mapper.Map<Domain.Model.Enum.InfiniDentModelType, wsInfiniDentModelType>(modelType),
                                                                                         AutoMapperWrapper.Mapper.Map<Domain.Model.Enum.InfiniDentModelMaterial, wsInfiniDentModelMaterial>(modelMaterial),
                                                                                         comment));

            // With AppendFormat, a null comment yields "comment = | ". The result is written
            // through its ToString, so the log text depends on how the domain result formats
            // itself. Example: "orderId = <guid> | modelType = <value> | modelMaterial = <value> |
            // comment = abc | result = <result text> | ".
            string message = new StringBuilder().AppendFormat("orderId = {0} | ", orderId)
                                                .AppendFormat("modelType = {0} | ", modelType)
                                                .AppendFormat("modelMaterial = {0} | ", modelMaterial)
                                                .AppendFormat("comment = {0} | ", comment)
                                                .AppendFormat("result = {0} | ", result).ToString();

            // The timeout flag is tested before the status. A timed-out result is therefore
            // reported as the timeout failure and never reaches the success handler, whatever its
            // Status holds.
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
                // unknownError and CreateInfiniDentOrderFailed produce identical handler calls
                // with the same application-error resource. Any other status value falls through
                // with nothing reported.
                switch (result.Status)
                {
                    case CreateInfiniDentOrderResultCode.CreateInfiniDentOrderSuccessful:
                        // The success handler is synchronous and is not awaited, unlike every
                        // failure path.
                        messageHandler.HandleResultSuccessful(SiEStringResource.TransferOrdersUsingWebService, message);
                        break;
                    case CreateInfiniDentOrderResultCode.unknownError:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.ManufactoringOrderView_Confirm_ApplicationError, true, true, LogType.Error, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.InvalidSession:
                        await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.TransferOrdersUsingWebService, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.InsufficientPermission:
                        await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.TransferOrdersUsingWebService, false, false, message);
                        break;
                    case CreateInfiniDentOrderResultCode.CreateInfiniDentOrderFailed:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.TransferOrdersUsingWebService, SiEStringResource.ManufactoringOrderView_Confirm_ApplicationError, true, true, LogType.Error, false, false, message);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike order creation, this method has no timeout check, so reporting depends only on
        /// Status.
        /// </summary>
        public virtual async Task<GetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync(Guid sessionId)
        {
            var result = AutoMapperWrapper.Mapper.Map<Domain.Model.Results.GetInfiniDentPortalUrlResult>(
                             await infiniDentServiceWcfClient.GetInfinidentPortalUrlAsync(sessionId));

            // The session id is the only input and is deliberately left out of the message, hence
            // the fixed "no parameters" prefix.
            string message = $"no parameters | result = {result} | ";

            switch (result.Status)
            {
                // GetPortalUrlFailed goes through the generic unknown-error handler. The
                // unknownError status, by contrast, goes through HandleResultFailedAsync with the
                // portal-specific unknown-error resource.
                case GetInfiniDentPortalUrlResultCode.GetPortalUrlFailed:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetInfiniDentPortalUrl, true, false, false, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.GetPortalUrlSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.GetInfiniDentPortalUrl, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.unknownError:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetInfiniDentPortalUrl, SiEStringResource.GetInfiniDentPortalUrl_UnknownError, true, true, LogType.Error, false, false, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetInfiniDentPortalUrl, false, message);
                    break;
                case GetInfiniDentPortalUrlResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetInfiniDentPortalUrl, false, false, message);
                    break;
            }

            return result;
        }

        /// <summary>
        /// This method mirrors GetInfinidentPortalUrlAsync step for step, differing only in the
        /// service call, the result code enum and the string resources. A change to one usually
        /// needs the same change in the other.
        /// </summary>
        public virtual async Task<GetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync(Guid sessionId)
        {
            var result = AutoMapperWrapper.Mapper.Map<Domain.Model.Results.GetInfiniDentRegistrationUrlResult>(
                             await infiniDentServiceWcfClient.GetInfinidentRegistrationUrlAsync(sessionId));

            string message = $"no parameters | result = {result} | ";

            switch (result.Status)
            {
                // A failed registration URL lookup is routed the same way as its portal
                // counterpart, through the generic unknown-error handler rather than a specific
                // resource.
                case GetInfiniDentRegistrationUrlResultCode.GetRegistrationUrlFailed:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetInfiniDentRegistrationUrl, true, false, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.GetRegistrationUrlSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.GetInfiniDentRegistrationUrl, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.unknownError:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetInfiniDentRegistrationUrl, SiEStringResource.GetInfiniDentRegistrationUrl_UnknownError, true, true, LogType.Error, false, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetInfiniDentRegistrationUrl, false, message);
                    break;
                case GetInfiniDentRegistrationUrlResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetInfiniDentRegistrationUrl, false, false, message);
                    break;
            }

            // The result is returned whatever its status, so callers must check Status themselves
            // before using the URL. The handler calls above only report the outcome and do not
            // stop the method.
            return result;
        }
    }
}
