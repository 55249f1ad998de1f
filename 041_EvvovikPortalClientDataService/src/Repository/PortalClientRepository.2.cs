/*
 * Forwards portal order operations to a server and turns each server outcome into a domain result
 * object plus reports to an IMessageHandler. The list query, redirected-order creation, cart
 * addition and single-order read go over HTTP through the base class's postContentAsync or
 * getAsync. Each of those reads the response body into a server REST model and maps it with the
 * shared AutoMapperWrapper.Mapper. The remaining operations call the SOAP client held in
 * portalClientWcfClient and map its ws result types the same way. Every operation then builds a
 * pipe-separated parameter string and reports through the handler according to the result status,
 * and for HTTP calls also the status code. The constructor passes the same handler instance to the
 * base class and keeps it here, so both report through one channel.
 */
using AutoMapper;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.SoapService.Interface.DataContract;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping.Rest;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions;
using wsOrderState = Evvovik.DentalPortal.Server.Interface.wsOrderState;
using wsSortDirection = Evvovik.DentalPortal.Server.Interface.wsSortDirection;
using wsWhereFilter = Evvovik.DentalPortal.Server.Interface.wsWhereFilter;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Each public operation stands alone and reads no state besides the two injected
    /// collaborators, so the methods may be called in any order. GetFlatOrderListAsync through
    /// SaveOrderCommentAsync are virtual; the four methods after them are not, so a subclass cannot
    /// replace those four.
    /// </summary>
    public class PortalClientRepository : HttpBaseRepository, IPortalClientRepository
    {
        #region Constructor
        /// <summary>
        /// SOAP proxy used by UpdateOrderAsync, GetKeyListAsync, SaveOrderCommentAsync, the three
        /// additional-order-information methods and FunctionEnabledAsync; the HTTP-based methods
        /// never touch it.
        /// </summary>
        private readonly SiIPortalClientAsync portalClientWcfClient;
        /// <summary>
        /// Receives every success, failure and info report raised in this class; the constructor
        /// also hands it to the base class.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Neither argument is checked for null in this constructor; a null client shows up only
        /// when a SOAP-based operation first uses it.
        /// </summary>
        public PortalClientRepository(SiIPortalClientAsync portalClientWcfClient, IMessageHandler messageHandler) : base(messageHandler)
        {
            this.portalClientWcfClient = portalClientWcfClient;
            this.messageHandler = messageHandler;
        }
        #endregion Constructor

        #region IPortalClientRepository implementation

        /// <summary>
        /// Posts the list query and returns the mapped result, which keeps Status Undefined
        /// whenever no body can be read. onlyTotalCount, pageIndex, resultsPerPage, orderBy and
        /// searchString are forwarded unchanged with no range or null check on this side. Reporting
        /// depends on the pair of HTTP status and result status: 200 reports only Successful, 500
        /// and 401 report their listed codes, and any other pair, for example 200 with
        /// DatabaseError or 404 with a readable body, returns the result without a message.
        /// </summary>
        public virtual async Task<GetFlatPortalClientOrderListResult> GetFlatOrderListAsync(Guid sessionId, string baseAddress, List<OrderState> filterStates,
            bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection,
            List<WhereFilter> whereFilter, string searchString, UserRole roleFilter, UserRole role)
        {
            // The state list, sort direction and filters are converted by the shared mapper
            // configuration, but the two roles are cast by number. roleFilter All is sent as
            // wsUserRole.Undefined; any other roleFilter is cast to wsUserRole and then to
            // UserTransactionRole, so these enums must agree on underlying values for the casts to
            // land on the matching member. role is cast directly, with no special case for All.
            GetOrderListForTransactionRoleParameters getListforTransactionParameters = new GetOrderListForTransactionRoleParameters
            {
                SessionId = sessionId,
                OrderStates = AutoMapperWrapper.Mapper.Map<List<Evvovik.DentalPortal.Server.Interface.wsOrderState>>(filterStates),
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<Evvovik.DentalPortal.Server.Interface.wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter>>(whereFilter),
                SearchString = searchString,
                TransactionRole = (Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.UserTransactionRole)(roleFilter == UserRole.All ? wsUserRole.Undefined : (wsUserRole)roleFilter),
                UserRole = (wsUserRole)role
            };
            
            // baseAddress is joined by plain string concatenation, so it must already end with its
            // separator: a base of "api/" gives "api/PortalClient/GetPortalClientOrderList", while
            // "api" would give "apiPortalClient/GetPortalClientOrderList". Nothing in this method
            // catches an exception from the send, so one would reach the caller.
            HttpResponseMessage response = await postContentAsync(baseAddress + "PortalClient/GetPortalClientOrderList", getListforTransactionParameters);

            // Default returned when no body is read, so callers always get a non-null result whose
            // Status they can test.
            GetFlatPortalClientOrderListResult result = new GetFlatPortalClientOrderListResult { Status = GetOrderListResultCode.Undefined };

            // A null Content skips deserialisation and goes to the outer else branches, which
            // judge the failure from the status code alone.
            if (response.Content != null)
            {

                // Reads the body into the server's REST result model; only after this is it mapped
                // to the domain result type.
                var resultRest = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.GetFlatPortalClientOrderListResult>();

                // The mapped value replaces the Undefined default only when the body deserialised
                // to an object.
                result = resultRest != null ? AutoMapperWrapper.Mapper.Map<GetFlatPortalClientOrderListResult>(resultRest) : result;

                // Detailed messages are only produced when the body deserialised to an object. An
                // empty or unreadable body keeps the Undefined default and reports a generic failure.
                if (resultRest != null)
                {
                    // The parameter string is built only when a body was read, and it embeds the
                    // mapped result's ToString, so the log shows the server's answer next to the
                    // request values.
                    StringBuilder logParameters = new StringBuilder();
                    logParameters.AppendFormat("filterStates = {0} | ", filterStates.ToSeparatedString(", "));
                    logParameters.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
                    logParameters.AppendFormat("pageIndex = {0} | ", pageIndex);
                    logParameters.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
                    logParameters.AppendFormat("orderBy = {0} | ", orderBy);
                    logParameters.AppendFormat("sortDirection = {0} | ", sortDirection);
                    // A null whereFilter is logged as an empty string instead of being passed to
                    // ToSeparatedString.
                    logParameters.AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty);
                    logParameters.AppendFormat("searchString = {0} | ", searchString);
                    logParameters.AppendFormat("result = {0} | ", result);

                    string logParametersResult = logParameters.ToString();

                    // 200 with Status Successful is the only success report; a 200 carrying any
                    // other status returns without a message.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetOrderListResultCode.Successful)
                        {
                            messageHandler.HandleResultSuccessful(PortalClientResources.GetOrderListLog, logParametersResult);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Only these three statuses have a 500 handler; any other status under 500
                        // is returned without a report. Undefined reaches this switch only when
                        // the server body itself carried it, because the local default is replaced
                        // whenever a body is read.
                        switch (result.Status)
                        {
                            case GetOrderListResultCode.DatabaseError:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderListLog, PortalClientResources.Log_DatabaseError, true, true, LogType.Error, true, true, logParametersResult);
                                break;
                            case GetOrderListResultCode.UnknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.GetOrderListLog, true, true, true, logParametersResult);
                                break;
                            case GetOrderListResultCode.Undefined:
                                await messageHandler.HandleResultUnknownAsync(PortalClientResources.GetOrderListLog, true, true, true, logParametersResult);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // 401 covers session and permission failures only; the default case
                        // returns every other status without a report.
                        switch (result.Status)
                        {
                            case GetOrderListResultCode.InvalidSessionId:
                                await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.GetOrderListLog, true, logParametersResult);
                                break;
                            case GetOrderListResultCode.InsufficientUserRolePermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.GetOrderListLog, true, true, logParametersResult);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // A body was present but read as null. The status code is turned into its
                    // decimal text and tested for a leading "4": 400, 401 and 404 choose the
                    // client-error message, while 200, 302 or 500 choose the generic failure. In
                    // this report the reason phrase takes the place of the parameter string.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderListLog, ((int)response.StatusCode).ToString().StartsWith("4") ? PortalClientResources.DefaultResult_ClientError : PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderListLog, PortalClientResources.DefaultResult_ClientError, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderListLog, PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }

            // Failures are reported through the handler and never thrown from here, so callers
            // must inspect Status.
            return result;
        }

        /// <summary>
        /// Asks the server to create a redirected order from orderId and returns the mapped result,
        /// or a result with Status Undefined when no body is read. The reporting follows
        /// GetFlatOrderListAsync and adds one 400 case.
        /// </summary>
        public virtual async Task<CreateRedirectedOrderResult> CreateRedirectedOrderAsync(Guid sessionId, string baseAddress, Guid orderId, bool anonymizePatientData)
        {

            // The request fields are copied as given; the mapper is used only on the response in
            // this method.
            CreateOrderParameters createOrderParameters = new CreateOrderParameters()
            {
                SessionId = sessionId,
                OrderId = orderId,
                AnonymizePatientData = anonymizePatientData
            };

            // The same concatenation rule applies: baseAddress must end with its separator for the
            // relative path to attach correctly.
            HttpResponseMessage response =
                await postContentAsync(baseAddress + "PortalClient/CreateRedirectedOrder", createOrderParameters);

            CreateRedirectedOrderResult result =
                new CreateRedirectedOrderResult { Status = CreateFollowUpOrderResultCode.Undefined };

            if (response.Content != null)
            {
                var resultRest = await response.Content.ReadAsAsync<
                    Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.CreateRedirectedOrderResult>();

                result = resultRest != null ? AutoMapperWrapper.Mapper.Map<CreateRedirectedOrderResult>(resultRest) : result;

                // An empty body keeps the Undefined default and reports a generic failure.
                if (resultRest != null)
                {
                    // Only the result goes into this log string; orderId and the anonymize flag
                    // are not included.
                    string logParameters = string.Format("no parameters | result = {0} | ", result);

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // For 200, only Successful produces a report.
                        if (result.Status == CreateFollowUpOrderResultCode.Successful)
                            messageHandler.HandleResultSuccessful(PortalClientResources.CreateRedirectedOrderLog, logParameters);
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Undefined, UnknownError and DatabaseError are the only statuses handled
                        // for 500; any other status returns without a report.
                        switch (result.Status)
                        {
                            case CreateFollowUpOrderResultCode.Undefined:
                                await messageHandler.HandleResultUnknownAsync(PortalClientResources.CreateRedirectedOrderLog, true, true, true, logParameters);
                                break;
                            case CreateFollowUpOrderResultCode.UnknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.CreateRedirectedOrderLog, true, true, true, logParameters);
                                break;
                            case CreateFollowUpOrderResultCode.DatabaseError:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.CreateRedirectedOrderLog, PortalClientResources.CreateRedirectedOrderLog_DatabaseError, true, true, LogType.Error, true, true, logParameters);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Statuses other than these two under 401 are returned without a report.
                        switch (result.Status)
                        {
                            case CreateFollowUpOrderResultCode.InvalidSessionId:
                                await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.CreateRedirectedOrderLog, true, logParameters);
                                break;
                            case CreateFollowUpOrderResultCode.InsufficientUserRolePermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.CreateRedirectedOrderLog, true, true, logParameters);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest
                            && result.Status == CreateFollowUpOrderResultCode.OrderNotAccepted)
                    {
                        // Reached only when both conditions hold; a 400 carrying any other status,
                        // or OrderNotAccepted under a different code, produces no report.
                        await messageHandler.HandleResultOrderNotAccepted(PortalClientResources.CreateRedirectedOrderLog, true, true, logParameters);

                    }
                }
                else
                {
                    // Same leading-"4" test as in the list query: 403 chooses the client-error
                    // message, 503 the generic failure.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.CreateRedirectedOrderLog, ((int)response.StatusCode).ToString().StartsWith("4") ? PortalClientResources.DefaultResult_ClientError : PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.CreateRedirectedOrderLog, PortalClientResources.DefaultResult_ClientError, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.CreateRedirectedOrderLog, PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            return result;
        }

        /// <summary>
        /// Calls the SOAP client instead of HTTP and reports purely from the mapped status, with no
        /// HTTP status involved. The call used is UpdateOrderWithAppUserAsync, which also takes
        /// applicationUserName and applicationUserId. There is no Undefined default here, because
        /// the SOAP reply is always mapped directly, and an exception from the proxy is not caught.
        /// </summary>
        public virtual async Task<UpdateOrderResult> UpdateOrderAsync(Guid sessionId, Guid orderId, Guid receiverId,
            DateTime? returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber,
            string firstName, string lastName, string patientInternalId, char gender, DateTime? dateOfBirth,
            string insurance,string applicationUserName, string applicationUserId, bool anonymizePatientData)
        {
            // The SOAP call takes non-nullable dates, so a null returnDate or dateOfBirth is sent
            // as DateTime.MinValue.
            wsUpdateOrderResult orderResult = await portalClientWcfClient.UpdateOrderWithAppUserAsync(sessionId, orderId, receiverId, returnDate ?? DateTime.MinValue, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth ?? DateTime.MinValue,insurance, applicationUserName,applicationUserId, anonymizePatientData);

            // Status and every other field of the result come from the mapper configuration for
            // the SOAP result type.
            var result = AutoMapperWrapper.Mapper.Map<UpdateOrderResult>(orderResult);

            // The log string applies the same MinValue substitution, so the logged dates match
            // what was sent. applicationUserName and applicationUserId are sent but not logged.
            var logParameters = new StringBuilder();
            logParameters.AppendFormat("orderId = {0} | ", orderId);
            logParameters.AppendFormat("receiverId = {0} | ", receiverId);
            logParameters.AppendFormat("returnDate = {0} | ", returnDate ?? DateTime.MinValue);
            logParameters.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
            logParameters.AppendFormat("instruction = {0} | ", instruction);
            logParameters.AppendFormat("patientNumber = {0} | ", patientNumber);
            logParameters.AppendFormat("firstName = {0} | ", firstName);
            logParameters.AppendFormat("lastName = {0} | ", lastName);
            logParameters.AppendFormat("patientInternalId = {0} | ", patientInternalId);
            logParameters.AppendFormat("gender = {0} | ", gender);
            logParameters.AppendFormat("dateOfBirth = {0} | ", dateOfBirth ?? DateTime.MinValue);
            logParameters.AppendFormat("insurance = {0} | ", insurance);
            logParameters.AppendFormat("anonymize = {0} | ", anonymizePatientData);
            logParameters.AppendFormat("result = {0} | ", result);
            string logParametersResult = logParameters.ToString();

            // Each listed status maps to one handler call, and any status not listed reaches
            // default and returns without a report. Most calls here pass false for the trailing
            // flags where the HTTP methods pass true. OrderNotFound reuses the
            // GetOrderLog_OrderNotFound message.
            switch (result.Status)
            {
                case UpdateOrderResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.UpdateOrderLog, true, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.Undefined:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResources.UpdateOrderLog, true, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.Successful:
                    // HandleResultSuccessful is called without await here and in every other
                    // method of this class.
                    messageHandler.HandleResultSuccessful(PortalClientResources.UpdateOrderLog, logParametersResult);
                    break;
                case UpdateOrderResultCode.DatabaseError:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.UpdateOrderLog, PortalClientResources.UpdateOrderLog_Failed, true, true, LogType.Error, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.InvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.UpdateOrderLog, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.OrderNotFound:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.UpdateOrderLog, PortalClientResources.GetOrderLog_OrderNotFound, true, true, LogType.Error, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.OrderCannotBeChanged:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.UpdateOrderLog, PortalClientResources.UpdateOrderLog_NotAccepted, true, true, LogType.Error, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.NotYourOrder:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.UpdateOrderLog, PortalClientResources.UpdateOrderLog_NotAccepted_NotYourOrder, true, true, LogType.Error, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.NotYourChangeRequest:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.UpdateOrderLog, PortalClientResources.UpdateOrderLog_NotAccepted_NotYourChangeRequest, true, true, LogType.Error, false, false, logParametersResult);
                    break;
                case UpdateOrderResultCode.InsufficientUserRolePermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.UpdateOrderLog, false, false, logParametersResult);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Posts a request to add a redirected order to the cart for dentalCaseFileId and
        /// receiverId, and returns the mapped result or an Undefined default. Besides the shared
        /// handling of 200, 500 and 401, a 400 response distinguishes four statuses.
        /// </summary>
        public virtual async Task<AddRedirectedOrderToCartResult> AddRedirectedOrderToCartAsync(Guid sessionId, string baseAddress, Guid orderId, Guid dentalCaseFileId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory, string instruction, bool anonymizePatientData)
        {
            // A null return date is sent as DateTime.MinValue, the same placeholder
            // UpdateOrderAsync uses.
            DateTime returnDateValue = returnDate ?? DateTime.MinValue;

            AddOrderToCartParameters addOrderToCartParameters = new AddOrderToCartParameters()
            {
                SessionId = sessionId,
                OrderId = orderId,
                DentalCaseFileId = dentalCaseFileId,
                ReceiverId = receiverId,
                ReturnDate = returnDateValue,
                ReturnTimeIsMandatory = returnTimeIsMandatory,
                Instructions = instruction,
                AnonymizePatientData = anonymizePatientData,
            };

            // The same concatenation rule applies to baseAddress.
            var response = await postContentAsync(baseAddress + "PortalClient/AddRedirectedOrderToCart", addOrderToCartParameters);

            var result = new AddRedirectedOrderToCartResult { Status = AddRedirectedOrderToCartResultCode.Undefined };

            if (response.Content != null)
            {
                var resultRest = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.AddRedirectedOrderToCartResult>();

                result = resultRest != null ? AutoMapperWrapper.Mapper.Map<AddRedirectedOrderToCartResult>(resultRest) : result;


                // An empty body keeps the Undefined default and reports a generic failure.
                if (resultRest != null)
                {
                    // receiverId is logged under the label labId, and anonymizePatientData is not
                    // part of the log string.
                    var logParameters = new StringBuilder();
                    logParameters.AppendFormat("orderId = {0} | ", orderId);
                    logParameters.AppendFormat("dentalCaseFileId = {0} | ", dentalCaseFileId);
                    logParameters.AppendFormat("labId = {0} | ", receiverId);
                    // The MinValue substitution is repeated here instead of reusing
                    // returnDateValue; both expressions give the same value.
                    logParameters.AppendFormat("returnDate = {0} | ", returnDate ?? DateTime.MinValue);
                    logParameters.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
                    logParameters.AppendFormat("instruction = {0} | ", instruction);
                    logParameters.AppendFormat("result = {0} | ", result);
                    string logParametersResult = logParameters.ToString();
                    
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == AddRedirectedOrderToCartResultCode.Successful)
                        {
                            messageHandler.HandleResultSuccessful(PortalClientResources.AddRedirectedOrderToCartLog, logParametersResult);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Any 500 status other than the three listed falls to default and is
                        // returned without a report.
                        switch (result.Status)
                        {
                            case AddRedirectedOrderToCartResultCode.Undefined:
                                await messageHandler.HandleResultUnknownAsync(PortalClientResources.AddRedirectedOrderToCartLog, true, true, true, logParametersResult);
                                break;
                            case AddRedirectedOrderToCartResultCode.UnknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.AddRedirectedOrderToCartLog, true, true, true, logParametersResult);
                                break;
                            case AddRedirectedOrderToCartResultCode.DatabaseError:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.AddRedirectedOrderToCartLog_DatabaseError, true, true, LogType.Error, true, true, logParametersResult);
                                break;

                            default:
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case AddRedirectedOrderToCartResultCode.InvalidSessionId:
                                await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.AddRedirectedOrderToCartLog, true, logParametersResult);
                                break;
                            case AddRedirectedOrderToCartResultCode.InsufficientUserRolePermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.AddRedirectedOrderToCartLog, true, true, logParametersResult);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // Three of the 400 cases reuse resources from other operations.
                        // TreatmentStepsNotFound shows the order-not-found text, JobAlreadyExists
                        // the update-not-accepted text, and JobToIgnore the not-your-order text.
                        // Only ServiceApprovalRequired has its own resource, and any other 400
                        // status is not reported.
                        switch (result.Status)
                        {
                            case AddRedirectedOrderToCartResultCode.TreatmentStepsNotFound:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.GetOrderLog_OrderNotFound, true, true, LogType.Error, true, true, logParametersResult);
                                break;
                            case AddRedirectedOrderToCartResultCode.JobAlreadyExists:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.UpdateOrderLog_NotAccepted, true, true, LogType.Error, true, true, logParametersResult);
                                break;
                            case AddRedirectedOrderToCartResultCode.JobToIgnore:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.UpdateOrderLog_NotAccepted_NotYourOrder, true, true, LogType.Error, true, true, logParametersResult);
                                break;
                            case AddRedirectedOrderToCartResultCode.ServiceApprovalRequired:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.AddRedirectedOrderToCartLog_ServiceApprovalRequired, true, true, LogType.Error, true, true, logParametersResult);
                                break;
                        }
                    }
                }
                else
                {
                    // Same leading-"4" test on the numeric status code as in the other HTTP
                    // methods.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, ((int)response.StatusCode).ToString().StartsWith("4") ? PortalClientResources.DefaultResult_ClientError : PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.DefaultResult_ClientError, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.AddRedirectedOrderToCartLog, PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }

            return result;
        }

        /// <summary>
        /// Reads one order through the base class's getAsync instead of a POST. The inputs are
        /// passed as string pairs, and their encoding into the request is decided in the base
        /// class. Reporting follows the other HTTP methods, with one 400 case for OrderNotFound.
        /// </summary>
        public virtual async Task<GetOrderResult> GetOrderAsync(Guid sessionId, string baseAddress, Guid orderId)
        {
            // Guid.ToString gives the default hyphenated format, and true.ToString() gives "True",
            // so mapAnonymizedPatientNames is always sent as true from this method.
            var parameters = new Dictionary<string, string>();
            parameters.Add("sessionId", sessionId.ToString());
            parameters.Add("orderId", orderId.ToString());
            parameters.Add("mapAnonymizedPatientNames", true.ToString());
            
            // This path is under Order/ rather than PortalClient/, on the same baseAddress.
            var response = await getAsync(baseAddress + "Order/GetOrder", parameters);

            var result = new GetOrderResult { Status = GetOrderResultCode.Undefined };

            if (response.Content != null)
            {
                var orderResultRest = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.GetOrderResult>();

                result = orderResultRest != null ? AutoMapperWrapper.Mapper.Map<GetOrderResult>(orderResultRest) : result;
                // An empty body keeps the Undefined default and reports a generic failure.
                if (orderResultRest != null)
                {
                    StringBuilder logParameters = new StringBuilder();
                    logParameters.AppendFormat("orderId = {0} | ", orderId);
                    logParameters.AppendFormat("result = {0} | ", result);
                    string logParametersResult = logParameters.ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetOrderResultCode.Successful)
                        {
                            messageHandler.HandleResultSuccessful(PortalClientResources.GetOrderLog, logParametersResult);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // The 500 cases pass false for the trailing flags, while the fallback
                        // reports for an unreadable body or missing content pass true.
                        switch (result.Status)
                        {
                            case GetOrderResultCode.UnknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.GetOrderLog, true, false, false, logParametersResult);
                                break;
                            case GetOrderResultCode.Undefined:
                                await messageHandler.HandleResultUnknownAsync(PortalClientResources.GetOrderLog, true, false, false, logParametersResult);
                                break;
                            case GetOrderResultCode.DatabaseError:
                                await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderLog, PortalClientResources.GetOrderLog_DatabaseError, true, true, LogType.Error, false, false, logParametersResult);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetOrderResultCode.InvalidSessionId:
                                await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.GetOrderLog, false, logParametersResult);
                                break;
                            case GetOrderResultCode.InsufficientUserRolePermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.GetOrderLog, false, false, logParametersResult);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest
                        && result.Status == GetOrderResultCode.OrderNotFound)
                    {
                        // Reached only for 400 with OrderNotFound; a 400 with any other status
                        // returns without a report.
                        await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderLog, PortalClientResources.GetOrderLog_OrderNotFound, true, true, LogType.Error, false, false, logParametersResult);
                    }
                }
                else
                {
                    // Same leading-"4" test: 404 chooses the client-error message, 502 the generic
                    // failure.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderLog, ((int)response.StatusCode).ToString().StartsWith("4") ? PortalClientResources.DefaultResult_ClientError : PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderLog, PortalClientResources.DefaultResult_ClientError, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                await messageHandler.HandleResultFailedAsync(PortalClientResources.GetOrderLog, PortalClientResources.DefaultResult_Failed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
            }

            return result;
        }

        /// <summary>
        /// Fetches the key list through the SOAP client and reports from the mapped GetUrlResult
        /// status alone. Each of the six listed statuses has one handler call; a status outside the
        /// switch is returned without a report.
        /// </summary>
        public virtual async Task<GetUrlResult> GetKeyListAsync(Guid sessionId)
        {
            wsGetUrlResult wsResult = await portalClientWcfClient.GetKeyListAsync(sessionId);

            var result = AutoMapperWrapper.Mapper.Map<GetUrlResult>(wsResult);

            // Only the result goes into the log string, since the session id is the only input.
            string logParameters = string.Format("no parameters | result = {0} | ", result);

            switch (result.Status)
            {
                case GetUrlResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.GetKeyListLog, true, true, true, logParameters);
                    break;
                case GetUrlResultCode.Undefined:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResources.GetKeyListLog, true, true, true, logParameters);
                    break;
                case GetUrlResultCode.Successful:
                    messageHandler.HandleResultSuccessful(PortalClientResources.GetKeyListLog, logParameters);
                    break;
                case GetUrlResultCode.Failed:
                    // Failed is reported with the GetKeyListLog_Failed resource and true for the
                    // trailing flags, unlike the false used by the order-comment and update calls.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.GetKeyListLog, PortalClientResources.GetKeyListLog_Failed, true, true, LogType.Error, true, true, logParameters);
                    break;
                case GetUrlResultCode.InvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.GetKeyListLog, true, logParameters);
                    break;
                case GetUrlResultCode.InsufficientUserRolePermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.GetKeyListLog, true, true, logParameters);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Saves a comment on orderId through the SOAP client and reports by the mapped status. The
        /// comment text is copied unchanged into the log string.
        /// </summary>
        public virtual async Task<SaveOrderCommentResult> SaveOrderCommentAsync(Guid sessionId, Guid orderId, string comment)
        {
            wsSaveOrderCommentResult wsResult = await portalClientWcfClient.SaveOrderCommentAsync(sessionId, orderId, comment);

            var result = AutoMapperWrapper.Mapper.Map<SaveOrderCommentResult>(wsResult);

            StringBuilder logParameters = new StringBuilder();
            logParameters.AppendFormat("orderId = {0} | ", orderId);
            logParameters.AppendFormat("comment = {0} | ", comment);
            logParameters.AppendFormat("result = {0} | ", result);
            string logParametersResult = logParameters.ToString();

            // The switch has no default; statuses outside the seven listed are returned without a
            // report. OrderNotFound reuses GetOrderLog_OrderNotFound as its message.
            switch (result.Status)
            {
                case SaveOrderCommentResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.SaveOrderCommentLog, true, false, false, logParametersResult);
                    break;
                case SaveOrderCommentResultCode.Undefined:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResources.SaveOrderCommentLog, true, false, false, logParametersResult);
                    break;
                case SaveOrderCommentResultCode.Successful:
                    messageHandler.HandleResultSuccessful(PortalClientResources.SaveOrderCommentLog, logParametersResult);
                    break;
                case SaveOrderCommentResultCode.Failed:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.SaveOrderCommentLog, PortalClientResources.SaveOrderCommentLog_Failed, true, true, LogType.Error, false, false, logParametersResult);
                    break;
                case SaveOrderCommentResultCode.InvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.SaveOrderCommentLog, false, logParametersResult);
                    break;
                case SaveOrderCommentResultCode.InsufficientUserRolePermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.SaveOrderCommentLog, false, false, logParametersResult);
                    break;
                case SaveOrderCommentResultCode.OrderNotFound:
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.SaveOrderCommentLog, PortalClientResources.GetOrderLog_OrderNotFound, true, true, LogType.Error, false, false, logParametersResult);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Loads the additional-information templates for companyId through the SOAP client. The
        /// success report uses the _Success resource variant instead of the plain log resource, as
        /// SaveAdditionalOrderInformationEntriesAsync does; the delete method uses the plain one.
        /// </summary>
        public async Task<GetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(Guid sessionId, Guid companyId)
        {
            wsGetAdditionalOrderInformationTemplateListResult wsResult = await portalClientWcfClient.GetAdditionalOrderInformationTemplateListAsync(sessionId, companyId);

            var result = AutoMapperWrapper.Mapper.Map<GetAdditionalOrderInformationTemplateListResult>(wsResult);

            StringBuilder logParameters = new StringBuilder();
            logParameters.AppendFormat("companyId = {0} | ", companyId);
            logParameters.AppendFormat("result = {0} | ", result);
            string logParametersResult = logParameters.ToString();

            switch (result.Status)
            {
                case GetAdditionalOrderInformationTemplateListResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.GetAdditionalOrderInformationTemplateListLog, true, false, false, logParametersResult);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.Undefined:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResources.GetAdditionalOrderInformationTemplateListLog, true, false, false, logParametersResult);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.Successful:
                    messageHandler.HandleResultSuccessful(PortalClientResources.GetAdditionalOrderInformationTemplateListLog_Success, logParametersResult);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.Failed:
                    // The named arguments leave out the message parameter, so Failed is reported
                    // with whatever default IMessageHandler declares for it, with
                    // showMessageLocally, getNotification and getSendMessage all false.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.GetAdditionalOrderInformationTemplateListLog, showMessageLocally: false, logType: LogType.Error, getNotification: false, getSendMessage: false, resultParameters: logParametersResult);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.InvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.GetAdditionalOrderInformationTemplateListLog, false, logParametersResult);
                    break;
                case GetAdditionalOrderInformationTemplateListResultCode.InsufficientUserRolePermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.GetAdditionalOrderInformationTemplateListLog, false, false, logParametersResult);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps the domain entries to the SOAP entry type before calling, so a mapping failure is
        /// raised before anything is sent. The status dispatch then matches the template-list
        /// method: six listed statuses, with any other returned silently.
        /// </summary>
        public async Task<SaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(Guid sessionId, List<AdditionalOrderInformationEntry> entries)
        {
            List<wsAdditionalOrderInformationEntry> wsEntries =
                AutoMapperWrapper.Mapper.Map<List<wsAdditionalOrderInformationEntry>>(entries);

            wsSaveAdditionalOrderInformationEntriesResult wsResult = await portalClientWcfClient.SaveAdditionalOrderInformationEntriesAsync(sessionId, wsEntries);

            var result = AutoMapperWrapper.Mapper.Map<SaveAdditionalOrderInformationEntriesResult>(wsResult);

            StringBuilder logParameters = new StringBuilder();
            // The entries list is formatted as a single object here; no ToSeparatedString call is
            // made, unlike for filterStates in GetFlatOrderListAsync.
            logParameters.AppendFormat("entries = {0} | ", entries);
            logParameters.AppendFormat("result = {0} | ", result);
            string logParametersResult = logParameters.ToString();

            switch (result.Status)
            {
                case SaveAdditionalOrderInformationEntriesResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.SaveAdditionalOrderInformationEntriesLog, true, false, false, logParametersResult);
                    break;
                case SaveAdditionalOrderInformationEntriesResultCode.Undefined:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResources.SaveAdditionalOrderInformationEntriesLog, true, false, false, logParametersResult);
                    break;
                case SaveAdditionalOrderInformationEntriesResultCode.Successful:
                    messageHandler.HandleResultSuccessful(PortalClientResources.SaveAdditionalOrderInformationEntriesLog_Success, logParametersResult);
                    break;
                case SaveAdditionalOrderInformationEntriesResultCode.Failed:
                    // The message parameter is left to its default here too, in the same way as
                    // for the template list.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.SaveAdditionalOrderInformationEntriesLog, showMessageLocally: false, logType: LogType.Error, getNotification: false, getSendMessage: false, resultParameters: logParametersResult);
                    break;
                case SaveAdditionalOrderInformationEntriesResultCode.InvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.SaveAdditionalOrderInformationEntriesLog, false, logParametersResult);
                    break;
                case SaveAdditionalOrderInformationEntriesResultCode.InsufficientUserRolePermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.SaveAdditionalOrderInformationEntriesLog, false, false, logParametersResult);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Deletes one additional-information entry by entryUid through the SOAP client and reports
        /// by the mapped status, in the same shape as the two methods above.
        /// </summary>
        public async Task<DeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(Guid sessionId, Guid entryUid)
        {
            wsDeleteAdditionalOrderInformationEntryResult wsResult = await portalClientWcfClient.DeleteAdditionalOrderInformationEntryAsync(sessionId, entryUid);

            var result = AutoMapperWrapper.Mapper.Map<DeleteAdditionalOrderInformationEntryResult>(wsResult);

            StringBuilder logParameters = new StringBuilder();
            logParameters.AppendFormat("entryUid = {0} | ", entryUid);
            logParameters.AppendFormat("result = {0} | ", result);
            string logParametersResult = logParameters.ToString();

            switch (result.Status)
            {
                case DeleteAdditionalOrderInformationEntryResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResources.DeleteAdditionalOrderInformationEntryLog, true, false, false, logParametersResult);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.Undefined:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResources.DeleteAdditionalOrderInformationEntryLog, true, false, false, logParametersResult);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.Successful:
                    messageHandler.HandleResultSuccessful(PortalClientResources.DeleteAdditionalOrderInformationEntryLog, logParametersResult);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.Failed:
                    // The message parameter is again left to IMessageHandler's default for a
                    // Failed result.
                    await messageHandler.HandleResultFailedAsync(PortalClientResources.DeleteAdditionalOrderInformationEntryLog, showMessageLocally: false, logType: LogType.Error, getNotification: false, getSendMessage: false, resultParameters: logParametersResult);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.InvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResources.DeleteAdditionalOrderInformationEntryLog, false, logParametersResult);
                    break;
                case DeleteAdditionalOrderInformationEntryResultCode.InsufficientUserRolePermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResources.DeleteAdditionalOrderInformationEntryLog, false, false, logParametersResult);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Asks the server whether functionName is enabled for the session and returns the answer
        /// unchanged. No result object or status is involved; the only report is an info line such
        /// as "Method: FunctionEnabled returns True | functionName = Export". If the proxy call
        /// throws, the exception propagates and no line is logged.
        /// </summary>
        public async Task<bool> FunctionEnabledAsync(Guid sessionId, string functionName)
        {
            bool functionEnabled = false;
            functionEnabled = await portalClientWcfClient.FunctionEnabledAsync(sessionId, functionName);
            messageHandler.LogInfo($"Method: FunctionEnabled returns {functionEnabled} | functionName = {functionName}");
            return functionEnabled;
        }

        #endregion
    }
}
