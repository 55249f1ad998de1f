/*
 * Wraps the order operations of the dental portal server for the portal client. Some methods send
 * JSON over HTTP through the base-class helpers, and the others call the injected asynchronous
 * service client. In both cases the server's result model is mapped to a domain result with
 * AutoMapper. Each method builds a "name = value | " text from its inputs and the mapped result.
 * It then picks one message-handler call, keyed on the HTTP status code plus the result status for
 * the HTTP methods, or on the result status alone for the service-client methods. The only state
 * is the two collaborators set in the constructor; nothing is carried from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using RestModels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using SaveOrderCommentResult = Evvovik.PortalClient.Domain.Model.Results.SaveOrderCommentResult;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using DeleteAdditionalOrderInformationEntryResultCode = Evvovik.PortalClient.Domain.Model.Enum.DeleteAdditionalOrderInformationEntryResultCode;
using GetAdditionalOrderInformationTemplateListResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetAdditionalOrderInformationTemplateListResultCode;
using GetOrderResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetOrderResultCode;
using UpdateOrderResultCode = Evvovik.PortalClient.Domain.Model.Enum.UpdateOrderResultCode;
using SaveAdditionalOrderInformationEntryResultCode = Evvovik.PortalClient.Domain.Model.Enum.SaveAdditionalOrderInformationEntryResultCode;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// HTTP methods join baseAddress and a fixed route by plain concatenation, so baseAddress needs
    /// its trailing slash. For example, "base/" gives "base/PortalClient/CreateRedirectedOrder",
    /// while "base" would give "basePortalClient/CreateRedirectedOrder".
    /// </summary>
    public class PortalClientRepository : HttpBaseRepository, IPortalClientRepository
    {
        /// <summary>
        /// Client used by every method that takes no baseAddress: UpdateOrder, GetKeyList,
        /// SaveOrderComment, the three additional-order-information methods and FunctionEnabled.
        /// </summary>
        readonly SiIPortalClientAsync portalClientWcfClient;
        /// <summary>
        /// Kept here as well as passed to the base class. Every method reports through it, except
        /// when GetFlatOrderListAsync is stopped early by cancellation.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Both references are stored as given; no null check is made on them here.
        /// </summary>
        public PortalClientRepository(SiIPortalClientAsync portalClientWcfClient,
                                      IMessageHandler messageHandler)
            : base(messageHandler)
        {
            this.portalClientWcfClient = portalClientWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// The only method that takes a cancellation token. The token is checked before the post,
        /// after the post, and after the body is read. At each check a requested cancellation
        /// produces a new result with status unknown and no handler call. Otherwise the flow is:
        /// post the query, read the body, map it, then report according to the HTTP status and the
        /// mapped status.
        /// </summary>
        public virtual async Task<GetFlatPortalClientOrderListResult> GetFlatOrderListAsync(
                Guid sessionId, string baseAddress, List<OrderState> filterStates, bool onlyTotalCount, int pageIndex,
                int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter,
                string searchString, UserRole roleFilter, UserRole role, CancellationToken ct = default(CancellationToken))
        {
            GetFlatPortalClientOrderListResult result;

            // Cancelled before sending: no request is made and nothing is reported.
            if (ct.IsCancellationRequested)
            {
                result = new GetFlatPortalClientOrderListResult
                {
                    Status = GetOrderListResultCode.unknown
                };
            }
            else
            {
                // Domain enums and lists are mapped to their wire types. PurchaserAndContractor is
                // sent as transaction role None. Any other roleFilter, and role itself, is cast by
                // numeric value, so the domain and REST enums must keep matching numbers for these
                // casts to land on the same members.
                var parameters = new GetOrderListForTransactionRoleParameters
                {
                    SessionId = sessionId,
                    OrderStates = AutoMapperWrapper.Mapper.Map<List<wsOrderState>>(filterStates),
                    OnlyTotalCount = onlyTotalCount,
                    PageIndex = pageIndex,
                    ResultsPerPage = resultsPerPage,
                    OrderBy = orderBy,
                    SortDirection = AutoMapperWrapper.Mapper.Map<wsSortDirection>(sortDirection),
                    WhereFilters = AutoMapperWrapper.Mapper.Map<List<wsWhereFilter>>(whereFilter),
                    SearchString = searchString,
                    TransactionRole = roleFilter == UserRole.PurchaserAndContractor ? RestModels.UserTransactionRole.None : (RestModels.UserTransactionRole)roleFilter,
                    UserRole = (RestModels.UserRole)role
                };

                // The token is passed along, so cancellation can also interrupt the request inside
                // the base-class helper.
                var response = await postContentAsync(baseAddress + "PortalClient/GetPortalClientOrderList", parameters, ct);
                // Default result, kept when the body is missing, cannot be read, or maps to
                // nothing.
                result = new GetFlatPortalClientOrderListResult
                {
                    Status = GetOrderListResultCode.unknown
                };

                // Cancellation that arrived during the post causes the response to be ignored
                // without reading it.
                if (!ct.IsCancellationRequested)
                {
                    // A response with no content skips mapping and goes to the status-class
                    // reports at the end, leaving the result as unknown.
                    if (response.Content != null)
                    {
                        // Reads the body as the server's REST model through the HTTP formatting
                        // extensions, passing the token along.
                        var jsonResult = await response.Content.ReadAsAsync<RestModels.GetFlatPortalClientOrderListResult>(ct);
                        if (!ct.IsCancellationRequested)
                        {
                            // A body that deserialises to null keeps the Unknown default. The
                            // detailed reporting below runs only for a non-null body.
                            result = AutoMapperWrapper.Mapper.Map<GetFlatPortalClientOrderListResult>(jsonResult) ?? result;

                            if (jsonResult != null)
                            {
                                // One flat text is built and handed unchanged to whichever handler
                                // call runs. The mapped result is written last through its own
                                // string formatting.
                                var parameterText = new StringBuilder();
                                parameterText.AppendFormat("filterStates = {0} | ", filterStates.ToSeparatedString(", "));
                                parameterText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
                                parameterText.AppendFormat("pageIndex = {0} | ", pageIndex);
                                parameterText.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
                                parameterText.AppendFormat("orderBy = {0} | ", orderBy);
                                parameterText.AppendFormat("sortDirection = {0} | ", sortDirection);
                                // A null whereFilter is written as an empty value instead of being
                                // joined.
                                parameterText.AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty);
                                parameterText.AppendFormat("searchString = {0} | ", searchString);
                                parameterText.AppendFormat("result = {0} | ", result);

                                // Built once so every branch below reports the same text.
                                var param = parameterText.ToString();

                                // Success needs HTTP 200 and GetOrderListSuccessful together.
                                // Pairings not matched below, such as 200 with a failure status,
                                // 500 with InvalidSession, or any other HTTP code, make no handler
                                // call, and the mapped result is returned as it is.
                                if (response.StatusCode == System.Net.HttpStatusCode.OK &&
                                    result.Status == GetOrderListResultCode.GetOrderListSuccessful)
                                {
                                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, param);
                                }
                                else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                                {
                                    // Under 500, only the two statuses below are reported:
                                    // GetOrderListFailed goes to the unknown-error handler and
                                    // unknown to the unknown handler.
                                    switch (result.Status)
                                    {
                                        case GetOrderListResultCode.GetOrderListFailed:
                                            await messageHandler.HandleResultUnknownErrorAsync(
                                                SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, 
                                                true, true, true, param);
                                            break;
                                        case GetOrderListResultCode.unknown:
                                            await messageHandler.HandleResultUnknownAsync(
                                                SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, 
                                                true, true, true, param);
                                            break;
                                    }
                                }
                                else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                                {
                                    // Under 401, a bad session and missing permission go to
                                    // separate handlers. A 401 with any other status is not
                                    // reported.
                                    switch (result.Status)
                                    {
                                        case GetOrderListResultCode.InvalidSession:
                                            await messageHandler.HandleResultInvalidSessionAsync(
                                                SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, 
                                                true, param);
                                            break;
                                        case GetOrderListResultCode.InsufficientPermission:
                                            await messageHandler.HandleResultInsufficientPermissionAsync(
                                                SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, 
                                                true, true, param);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Body present but mapped to null. The message text is chosen from
                                // the first digit of the status code: 404 becomes "404", which
                                // starts with "4", so the 400 text is used; 500 or 200 gives the
                                // 500 text. The reason phrase is sent instead of the parameter
                                // text.
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful,
                                    ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.PortalClientService_Http400BadRequest : SiEStringResource.PortalClientService_Http500InternalServerError,
                                    true, true, Domain.Model.Enum.LogType.Info,
                                    true, true, "reasonPhrase: " + response.ReasonPhrase);
                            }
                        }
                        else
                        {
                            // Cancellation during the read discards whatever was mapped, so the
                            // caller gets unknown even if the body was complete.
                            result = new GetFlatPortalClientOrderListResult
                            {
                                Status = GetOrderListResultCode.unknown
                            };
                        }
                    }
                    else if (((int)response.StatusCode).ToString().StartsWith("4"))
                    {
                        // No content and a status starting with 4 are reported with the 400 text;
                        // the result stays unknown.
                        await messageHandler.HandleResultFailedAsync(
                            SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, 
                            SiEStringResource.PortalClientService_Http400BadRequest,
                            true, true, Domain.Model.Enum.LogType.Info,
                            true, true, "reasonPhrase: " + response.ReasonPhrase);
                    }
                    else
                    {
                        // No content and any status not starting with 4, including 2xx and 3xx
                        // codes, are reported with the 500 text.
                        await messageHandler.HandleResultFailedAsync(
                            SiEStringResource.PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful, 
                            SiEStringResource.PortalClientService_Http500InternalServerError,
                            true, true, Domain.Model.Enum.LogType.Info,
                            true, true, "reasonPhrase: " + response.ReasonPhrase);
                    }
                }
                else
                {
                    // Cancellation after the post: the response is dropped and nothing is
                    // reported.
                    result = new GetFlatPortalClientOrderListResult
                    {
                        Status = GetOrderListResultCode.unknown
                    };
                }
            }

            // Every branch above leaves result non-null, so callers can read Status without a null
            // check.
            return result;
        }

        /// <summary>
        /// Creates a redirected order from orderId through an HTTP post. It follows the same
        /// read-map-report shape as the order list, but takes no token and has no cancellation
        /// checks.
        /// </summary>
        public virtual async Task<CreateRedirectedOrderResult> CreateRedirectedOrderAsync(Guid sessionId, string baseAddress, Guid orderId, bool anonymizePatientData)
        {
            // The request carries only the session, the source order and the anonymisation flag.
            var parameters = new CreateOrderParameters
            {
                SessionId = sessionId,
                OrderId = orderId,
                AnonymizePatientData = anonymizePatientData
            };

            // Posted without a cancellation token.
            var response = await postContentAsync(baseAddress + "PortalClient/CreateRedirectedOrder", parameters);
            // The redirected-order result uses the follow-up order status codes, starting at
            // unknown.
            var result = new CreateRedirectedOrderResult
            {
                Status = CreateFollowUpOrderResultCode.unknown
            };

            // Without content, mapping is skipped and the status-class reports at the end run.
            if (response.Content != null)
            {
                var jsonResult = await response.Content.ReadAsAsync<RestModels.CreateRedirectedOrderResult>();
                // Mapping a null body keeps the unknown default through the ?? fallback.
                result = AutoMapperWrapper.Mapper.Map<CreateRedirectedOrderResult>(jsonResult) ?? result;

                if (jsonResult != null)
                {
                    // The text lists no inputs, only the mapped result, so the order id does not
                    // appear in the reports.
                    var param = string.Format("no parameters | result = {0} | ", result);

                    // Success needs both 200 and CreateOrderSuccessful; 200 with any other status
                    // is returned without a report.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK &&
                        result.Status == CreateFollowUpOrderResultCode.CreateOrderSuccessful)
                    {
                        messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, param);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        // Under 500, three statuses are reported. CreateOrderFailed goes to the
                        // failed handler with the already-exists message rather than to an unknown
                        // handler.
                        switch (result.Status)
                        {
                            case CreateFollowUpOrderResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(
                                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, true, true, true, param);
                                break;
                            case CreateFollowUpOrderResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(
                                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, true, true, true, param);
                                break;
                            // Of the 500 cases, only this one passes a specific message resource
                            // and a log type.
                            case CreateFollowUpOrderResultCode.CreateOrderFailed:
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameErrorAlreadyExists,
                                    true, true, Domain.Model.Enum.LogType.Info,
                                    true, true, param);
                                break;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // A 401 with a status other than these two is returned without a report.
                        switch (result.Status)
                        {
                            case CreateFollowUpOrderResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, true, param);
                                break;
                            case CreateFollowUpOrderResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, true, true, param);
                                break;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest &&
                        result.Status == CreateFollowUpOrderResultCode.OrderIsNotAccepted)
                    {
                        // A 400 is reported only when the status is OrderIsNotAccepted, through
                        // its own handler; a 400 with any other status gets no call.
                        await messageHandler.HandleResultOrderNotAccepted(
                            SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, true, true, param);
                    }
                }
                else
                {
                    // Body present but mapped to null: as in the order list, the first digit of
                    // the status code picks the 400 or 500 text.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful,
                        ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.PortalClientService_Http400BadRequest : SiEStringResource.PortalClientService_Http500InternalServerError,
                        true, true, Domain.Model.Enum.LogType.Info,
                        true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                // Empty content with a 4xx status is reported as a bad request; the result stays
                // unknown.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Http400BadRequest,
                    true, true, Domain.Model.Enum.LogType.Info,
                    true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                // Empty content with any other status, including success codes, is reported with
                // the 500 text.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Http500InternalServerError,
                    true, true, Domain.Model.Enum.LogType.Info,
                    true, true, "reasonPhrase: " + response.ReasonPhrase);
            }

            // Always non-null; either the mapped server result or the unknown default.
            return result;
        }

        /// <summary>
        /// Sends the order changes through the service client instead of HTTP, so there is no
        /// status code, and the report is chosen from result.Status alone. The call receives plain
        /// DateTime values, so a null returnDate or dateOfBirth is sent as DateTime.MinValue.
        /// </summary>
        public virtual async Task<UpdateOrderResult> UpdateOrderAsync(
                Guid sessionId, Guid orderId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory, string instruction,
                string patientNumber, string firstName, string lastName, string patientInternalId, Char gender, DateTime? dateOfBirth, string insurance,
                string applicationUserName, string applicationUserId, bool anonymizePatientData)
        {
            // The service result is mapped directly; unlike the HTTP methods, there is no unknown
            // default to fall back on here.
            var result = AutoMapperWrapper.Mapper.Map<UpdateOrderResult>(await 
                portalClientWcfClient.UpdateOrderWithAppUserAsync(
                    sessionId, orderId,
                    receiverId, returnDate ?? DateTime.MinValue, returnTimeIsMandatory, instruction,
                    patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth ?? DateTime.MinValue, insurance,
                    applicationUserName, applicationUserId, anonymizePatientData));

            // The text holds the order fields and the patient fields. applicationUserName and
            // applicationUserId are sent to the service but left out of the text.
            var paramText = new StringBuilder();
            paramText.AppendFormat("orderId = {0} | ", orderId);
            paramText.AppendFormat("receiverId = {0} | ", receiverId);
            // Written with the same DateTime.MinValue substitution used for the call, so the
            // report shows exactly what was sent.
            paramText.AppendFormat("returnDate = {0} | ", returnDate ?? DateTime.MinValue);
            paramText.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
            paramText.AppendFormat("instruction = {0} | ", instruction);
            paramText.AppendFormat("patientNumber = {0} | ", patientNumber);
            paramText.AppendFormat("firstName = {0} | ", firstName);
            paramText.AppendFormat("lastName = {0} | ", lastName);
            paramText.AppendFormat("patientInternalId = {0} | ", patientInternalId);
            paramText.AppendFormat("gender = {0} | ", gender);
            paramText.AppendFormat("dateOfBirth = {0} | ", dateOfBirth ?? DateTime.MinValue);
            paramText.AppendFormat("insurance = {0} | ", insurance);
            paramText.AppendFormat("anonymize = {0} | ", anonymizePatientData);
            paramText.AppendFormat("result = {0} | ", result);
            
            var parameter = paramText.ToString();

            // Unknown outcomes pass true, false, false here, where the HTTP methods pass true,
            // true, true, and the session and permission handlers receive false. Statuses not
            // listed below are returned without a report.
            switch (result.Status)
            {
                case UpdateOrderResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.PortalClientService_UpdateOrderAsync_MethodName, true, false, false, parameter);
                    break;
                case UpdateOrderResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.PortalClientService_UpdateOrderAsync_MethodName, true, false, false, parameter);
                    break;
                case UpdateOrderResultCode.UpdateOrderSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_UpdateOrderAsync_MethodName, parameter);
                    break;
                // An order in a state that forbids the update is reported as a failure with the
                // invalid-state message; the result is still returned to the caller.
                case UpdateOrderResultCode.InvalidOrderState:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.PortalClientService_UpdateOrderAsync_MethodName, SiEStringResource.PortalClientService_Order_Error_State_Invalid,
                        true, true, Domain.Model.Enum.LogType.Info, false, false, parameter);
                    break;
                case UpdateOrderResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.PortalClientService_UpdateOrderAsync_MethodName, false, parameter);
                    break;
                case UpdateOrderResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.PortalClientService_UpdateOrderAsync_MethodName, false, false, parameter);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Adds the redirected order to the cart for the given receiver and case file through an
        /// HTTP post, with no token. The reporting follows the same status-code branches as the
        /// other HTTP methods.
        /// </summary>
        public virtual async Task<AddRedirectedOrderToCartResult> AddRedirectedOrderToCartAsync(
                Guid sessionId, string baseAddress, Guid orderId, Guid dentalCaseFileId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory,
                string instruction, bool anonymizePatientData)
        {
            // A null returnDate is sent as DateTime.MinValue, matching the text below.
            var parameters = new AddOrderToCartParameters
            {
                SessionId = sessionId,
                OrderId = orderId,
                DentalCaseFileId = dentalCaseFileId,
                ReceiverId = receiverId,
                ReturnDate = returnDate ?? DateTime.MinValue,
                ReturnTimeIsMandatory = returnTimeIsMandatory,
                Instructions = instruction,
                AnonymizePatientData = anonymizePatientData
            };

            // Posted without a cancellation token, so the call cannot be abandoned from here.
            var response = await postContentAsync(baseAddress + "PortalClient/AddRedirectedOrderToCart", parameters);
            // Unknown default, kept when there is no content or when the body maps to null.
            var result = new AddRedirectedOrderToCartResult
            {
                Status = AddRedirectedOrderToCartResultCode.unknown
            };

            if (response.Content != null)
            {
                var restResult = await response.Content.ReadAsAsync<RestModels.AddRedirectedOrderToCartResult>();
                result = AutoMapperWrapper.Mapper.Map<AddRedirectedOrderToCartResult>(restResult) ?? result;

                if (restResult != null)
                {
                    // receiverId is written under the label labId, and the anonymisation flag is
                    // not written at all.
                    var paramText = new StringBuilder();
                    paramText.AppendFormat("orderId = {0} | ", orderId);
                    paramText.AppendFormat("dentalCaseFileId = {0} | ", dentalCaseFileId);
                    paramText.AppendFormat("labId = {0} | ", receiverId);
                    paramText.AppendFormat("returnDate = {0} | ", returnDate ?? DateTime.MinValue);
                    paramText.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
                    paramText.AppendFormat("instruction = {0} | ", instruction);
                    paramText.AppendFormat("result = {0} | ", result);

                    var param = paramText.ToString();
                    
                    // Success needs 200 together with AddRedirectedOrderToCartSuccessful.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK &&
                        result.Status == AddRedirectedOrderToCartResultCode.AddRedirectedOrderToCartSuccessful)
                    {
                        messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, param);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        // Under 500, the save failure gets its own message about an exception
                        // while saving; the other two statuses go to the unknown handlers.
                        switch (result.Status)
                        {
                            case AddRedirectedOrderToCartResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(
                                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, true, true, true, param);
                                break;
                            case AddRedirectedOrderToCartResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(
                                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, true, true, true, param);
                                break;
                            case AddRedirectedOrderToCartResultCode.AddRedirectedOrderToCartFailed:
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameErrorExceptionWhileSavingSoOrder,
                                    true, true, Domain.Model.Enum.LogType.Info,
                                    true, true, param);
                                break;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // A 401 is reported only for the two statuses below.
                        switch (result.Status)
                        {
                            case AddRedirectedOrderToCartResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, true, param);
                                break;
                            case AddRedirectedOrderToCartResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, true, true, param);
                                break;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        switch (result.Status)
                        {
                        }
                    }
                }
                else
                {
                    // Body present but mapped to null: the first digit of the status code selects
                    // the 400 or 500 text.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful,
                        ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.PortalClientService_Http400BadRequest : SiEStringResource.PortalClientService_Http500InternalServerError,
                        true, true, Domain.Model.Enum.LogType.Info,
                        true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                // No content and a 4xx status: the 400 text is used, and the result stays unknown.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Http400BadRequest,
                    true, true, Domain.Model.Enum.LogType.Info, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                // No content and any other status falls back to the 500 text.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Http500InternalServerError,
                    true, true, Domain.Model.Enum.LogType.Info, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }

            return result;
        }

        /// <summary>
        /// Fetches one order with a GET request, asking the server to map anonymised patient names.
        /// bool.ToString gives "True", so that value is sent as the text "True".
        /// </summary>
        public virtual async Task<GetOrderResult> GetOrderAsync(Guid sessionId, string baseAddress, Guid orderId)
        {
            // Each key becomes a request parameter name, and the values are passed to getAsync as
            // strings.
            var param = new Dictionary<string, string>();
            param.Add("sessionId", sessionId.ToString());
            param.Add("orderId", orderId.ToString());
            param.Add("mapAnonymizedPatientNames", true.ToString());

            // Uses the Order route, not the PortalClient route used by the other HTTP methods.
            var response = await getAsync(baseAddress + "Order/GetOrder", param);
            var result = new GetOrderResult
            {
                Status = GetOrderResultCode.unknown
            };

            if (response.Content != null)
            {
                var restResult = await response.Content.ReadAsAsync<RestModels.GetOrderResult>();
                // A null body leaves GetOrderResultCode.unknown in place through the fallback.
                result = AutoMapperWrapper.Mapper.Map<GetOrderResult>(restResult) ?? result;

                if (restResult != null)
                {
                    // Only orderId and the mapped result go into the text.
                    var paramText = new StringBuilder();
                    paramText.AppendFormat("orderId = {0} | ", orderId);
                    paramText.AppendFormat("result = {0} | ", result);

                    var text = paramText.ToString();

                    // Success needs 200 together with GetOrderSuccessful.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK &&
                        result.Status == GetOrderResultCode.GetOrderSuccessful)
                    {
                        messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, text);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        // Unknown outcomes pass true, false, false here, unlike the true, true,
                        // true of the other HTTP methods.
                        switch (result.Status)
                        {
                            case GetOrderResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(
                                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, true, false, false, text);
                                break;
                            case GetOrderResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(
                                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, true, false, false, text);
                                break;
                            // Under 500, GetOrderFailed is reported with the download-failed
                            // message.
                            case GetOrderResultCode.GetOrderFailed:
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Order_Error_DownloadFailed,
                                    true, true, Domain.Model.Enum.LogType.Info, false, false, text);
                                break;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // Session and permission reports pass false flags here as well, unlike the
                        // other HTTP methods.
                        switch (result.Status)
                        {
                            case GetOrderResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, false, text);
                                break;
                            case GetOrderResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, false, false, text);
                                break;
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest &&
                                    result.Status == GetOrderResultCode.GetOrderFailed)
                    {
                        // The same GetOrderFailed status gets a different message under 400, about
                        // missing mandatory fields. The HTTP code therefore decides which text the
                        // user sees.
                        await messageHandler.HandleResultFailedAsync(
                            SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Order_MandatoryFieldsMissing_Error,
                            true, true, Domain.Model.Enum.LogType.Info, false, false, text);
                    }
                }
                else
                {
                    // Body present but mapped to null: the first digit of the code picks the 400
                    // or 500 text.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful,
                        ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.PortalClientService_Http400BadRequest : SiEStringResource.PortalClientService_Http500InternalServerError,
                        true, true, Domain.Model.Enum.LogType.Info,
                        true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                // Empty content with a 4xx status is reported with the 400 text.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Http400BadRequest,
                    true, true, Domain.Model.Enum.LogType.Info, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                // Empty content with any other status is reported with the 500 text.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.PortalClientService_GetOrderAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Http500InternalServerError,
                    true, true, Domain.Model.Enum.LogType.Info, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }

            return result;
        }

        /// <summary>
        /// Reads the key list through the service client. The result is a GetUrlResult with
        /// GetUrlResultCode statuses, and a failed fetch is reported with the order download-failed
        /// text.
        /// </summary>
        public virtual async Task<GetUrlResult> GetKeyListAsync(Guid sessionId)
        {
            var result = AutoMapperWrapper.Mapper.Map<GetUrlResult>(await portalClientWcfClient.GetKeyListAsync(sessionId));

            // There are no inputs to list apart from the session, so the text holds only the
            // result.
            var text = string.Format("no parameters | result = {0} | ", result);
            // This service-client method passes true flags like the HTTP methods, not the false
            // ones used by UpdateOrder and SaveOrderComment. Statuses not listed are returned
            // without a report.
            switch (result.Status)
            {
                case GetUrlResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.PortalClientService_GetKeyListAsync_MethodName, true, true, true, text);
                    break;
                case GetUrlResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.PortalClientService_GetKeyListAsync_MethodName, true, true, true, text);
                    break;
                case GetUrlResultCode.GetUrlSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_GetKeyListAsync_MethodName, text);
                    break;
                case GetUrlResultCode.GetUrlFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.PortalClientService_GetKeyListAsync_MethodName, SiEStringResource.PortalClientService_Order_DownloadFailed,
                        true, true, Domain.Model.Enum.LogType.Info, true, true, text);
                    break;
                case GetUrlResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.PortalClientService_GetKeyListAsync_MethodName, true, text);
                    break;
                case GetUrlResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.PortalClientService_GetKeyListAsync_MethodName, true, true, text);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Saves a comment on an order through the service client and reports it from result.Status
        /// alone.
        /// </summary>
        public virtual async Task<SaveOrderCommentResult> SaveOrderCommentAsync(Guid sessionId, Guid orderId, string comment)
        {
            var result = AutoMapperWrapper.Mapper.Map<SaveOrderCommentResult>(await portalClientWcfClient.SaveOrderCommentAsync(sessionId, orderId, comment));

            var paramText = new StringBuilder();
            paramText.AppendFormat("orderId = {0} | ", orderId);
            // The whole comment is placed in the report text as given, with no trimming or length
            // limit.
            paramText.AppendFormat("comment = {0} | ", comment);
            paramText.AppendFormat("result = {0} | ", result);
            var param = paramText.ToString();

            // A failed save uses its own message. The flags match UpdateOrder: true, false, false
            // for unknown outcomes and false for session and permission.
            switch (result.Status)
            {
                case SaveOrderCommentResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case SaveOrderCommentResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case SaveOrderCommentResultCode.SaveOrderCommentSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful, param);
                    break;
                case SaveOrderCommentResultCode.SaveOrderCommentFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful, SiEStringResource.PortalClientService_Order_SavingOrderCommentFailed,
                        true, true, Domain.Model.Enum.LogType.Info, false, false, param);
                    break;
                case SaveOrderCommentResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful, false, param);
                    break;
                case SaveOrderCommentResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful, false, false, param);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Template list for one company through the service client. A failed status goes to the
        /// unknown-error handler, not the failed handler. Success uses a resource key separate from
        /// the one used by the other cases.
        /// </summary>
        public async Task<GetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(Guid sessionId, Guid companyId)
        {
            var result = AutoMapperWrapper.Mapper.Map<GetAdditionalOrderInformationTemplateListResult>(await portalClientWcfClient.GetAdditionalOrderInformationTemplateListAsync(sessionId, companyId));

            var paramText = new StringBuilder();
            paramText.AppendFormat("companyId = {0} | ", companyId);
            paramText.AppendFormat("result = {0} | ", result);
            var param = paramText.ToString();

            // Only the five statuses below are reported; any other value is returned silently.
            switch (result.Status)
            {
                case GetAdditionalOrderInformationTemplateListResultCode.GetAdditionalOrderInformationTemplateListFailed:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.PortalClientService_GetAdditionalOrderInformationTemplateListAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.PortalClientService_GetAdditionalOrderInformationTemplateListAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.GetAdditionalOrderInformationTemplateListSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_GetAdditionalOrderInformationTemplateListAsync_ResultSuccessful, param);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.PortalClientService_GetAdditionalOrderInformationTemplateListAsync_MethodNameResultSuccessful, false, param);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.PortalClientService_GetAdditionalOrderInformationTemplateListAsync_MethodNameResultSuccessful, false, false, param);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps the domain entries to the wire entry type and saves them all in one service call.
        /// The result reuses the single-entry status codes.
        /// </summary>
        public async Task<SaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(Guid sessionId, List<AdditionalOrderInformationEntry> entries)
        {
            // The entries are mapped before the call; a null list is passed to the mapper
            // unchanged.
            var result = AutoMapperWrapper.Mapper.Map<SaveAdditionalOrderInformationEntriesResult>(
                                await portalClientWcfClient.SaveAdditionalOrderInformationEntriesAsync(sessionId, AutoMapperWrapper.Mapper.Map<List<wsAdditionalOrderInformationEntry>>(entries)));

            var paramText = new StringBuilder();
            // A null list is written as "none"; otherwise the entries are joined with ", ".
            paramText.AppendFormat("entries = {0} | ", entries != null ? entries.ToSeparatedString(", ") : "none");
            paramText.AppendFormat("result = {0} | ", result);
            var param = paramText.ToString();

            // Only the five statuses below are reported, using the same flag pattern as the other
            // service-client save methods.
            switch (result.Status)
            {
                case SaveAdditionalOrderInformationEntryResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.PortalClientService_SaveAdditionalOrderInformationEntriesAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case SaveAdditionalOrderInformationEntryResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.PortalClientService_SaveAdditionalOrderInformationEntriesAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case SaveAdditionalOrderInformationEntryResultCode.SaveAdditionalOrderInformationEntrySuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_SaveAdditionalOrderInformationEntriesAsync_MethodNameResultSuccessful, param);
                    break;
                case SaveAdditionalOrderInformationEntryResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.PortalClientService_SaveAdditionalOrderInformationEntriesAsync_MethodNameResultSuccessful, false, param);
                    break;
                case SaveAdditionalOrderInformationEntryResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.PortalClientService_SaveAdditionalOrderInformationEntriesAsync_MethodNameResultSuccessful, false, false, param);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Deletes one additional-information entry by its id through the service client.
        /// </summary>
        public async Task<DeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(Guid sessionId, Guid entryUid)
        {
            var result = AutoMapperWrapper.Mapper.Map<DeleteAdditionalOrderInformationEntryResult>(await portalClientWcfClient.DeleteAdditionalOrderInformationEntryAsync(sessionId, entryUid));

            var paramText = new StringBuilder();
            paramText.AppendFormat("entryUid = {0} | ", entryUid);
            paramText.AppendFormat("result = {0} | ", result);
            var param = paramText.ToString();

            // A failed delete goes to the unknown-error handler, as in the template list. No other
            // message text is involved.
            switch (result.Status)
            {
                case DeleteAdditionalOrderInformationEntryResultCode.DeleteAdditionalOrderInformationEntryFailed:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.PortalClientService_DeleteAdditionalOrderInformationEntryAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.PortalClientService_DeleteAdditionalOrderInformationEntryAsync_MethodNameResultSuccessful, true, false, false, param);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.DeleteAdditionalOrderInformationEntrySuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.PortalClientService_DeleteAdditionalOrderInformationEntryAsync_MethodNameResultSuccessful, param);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.PortalClientService_DeleteAdditionalOrderInformationEntryAsync_MethodNameResultSuccessful, false, param);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.PortalClientService_DeleteAdditionalOrderInformationEntryAsync_MethodNameResultSuccessful, false, false, param);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the service's bool unchanged. There is no result code, so the only report is one
        /// info log line holding the returned value and the function name, for example "Method:
        /// FunctionEnabled returns True | functionName = X".
        /// </summary>
        public async Task<bool> FunctionEnabledAsync(Guid sessionId, string functionName)
        {
            var result = await portalClientWcfClient.FunctionEnabledAsync(sessionId, functionName);
            messageHandler.LogInfo(string.Format("Method: FunctionEnabled returns {0} | functionName = {1}", result, functionName));
            return result;
        }
    }
}
