using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using RestModels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;


namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Procides acces to the web service portal.
    /// </summary>
    public class MessageRepository : HttpBaseRepository, IMessageRepository
    {
        #region Fields

        /// <summary>
        /// WCF proxy for the SOAP message service. It is cast to ICommunicationObject in Abort and
        /// Close, so the instance passed in must implement that interface.
        /// </summary>
        private readonly SiIMessageAsync messageWcfClient;
        private readonly IMessageHandler messageHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// The same handler goes to the base class and is kept here, so the REST helpers and the
        /// result handling in this class report through one handler.
        /// </summary>
        public MessageRepository(SiIMessageAsync messageWcfClient, IMessageHandler messageHandler)
            : base(messageHandler)
        {
            this.messageWcfClient = messageWcfClient;
            this.messageHandler = messageHandler;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tears the channel down at once without waiting for pending calls. Use this when the
        /// channel is faulted, because WCF can throw from Close on a faulted channel.
        /// </summary>
        public void Abort()
        {
            ((ICommunicationObject)this.messageWcfClient).Abort();
        }

        /// <summary>
        /// Closes the channel gracefully and waits for calls in progress. On a faulted channel WCF
        /// can throw here, so callers use Abort in that case.
        /// </summary>
        public void Close()
        {
            ((ICommunicationObject)this.messageWcfClient).Close();
        }

        /// <summary>
        /// Sends a message.
        /// </summary>
        public virtual async Task<SendMessageResult> SendMessageAsync(Guid sessionId, ChatMessage message, Guid clientIdentificationId)
        {
            // The domain message is mapped to the wire type before the call, and the wire result
            // is mapped back before anything is logged, so the log shows domain values.
            wsSendMessageResult result = await this.messageWcfClient.SendMessageAsync(sessionId, AutoMapperWrapper.Mapper.Map<wsChatMessage>(message), clientIdentificationId);
            var domainResult = AutoMapperWrapper.Mapper.Map<SendMessageResult>(result);

            // The log text is built after the result is mapped, so it includes the status the
            // server returned.
            string logText = new StringBuilder().AppendFormat("clientIdentificationId = {0} | ", clientIdentificationId)
                                                .AppendFormat("chatMessage = {0} | ", message)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            // The switch has no default, so a status code not listed here returns to the caller
            // without any handler call.
            switch (domainResult.Status)
            {
                case SendMessageResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_SendMessageAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SendMessageResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_SendMessageAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SendMessageResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SendMessageAsync, logText: logText);
                    break;
                case SendMessageResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_SendMessageAsync, false, logText: logText);
                    break;
                case SendMessageResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_SendMessageAsync, false, false, logText: logText);
                    break;
                // Delivery to an offline receiver still counts as a success. The message is
                // stored, and the user is given the normal success feedback.
                case SendMessageResultCode.SuccessfullReceiverOffline:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SendMessageAsync, logText: logText);
                    break;
                // The four false flags keep user notification and warning-level logging off for
                // send failures. Only the error-level log entry is requested.
                case SendMessageResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SendMessageAsync, SiEStringResource.Task_MessageRepository_SendMessageAsync_Failed, false, false, LogType.Error, false, false, logText);
                    break;
                case SendMessageResultCode.NoDataFound:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SendMessageAsync, SiEStringResource.Task_MessageRepository_SendMessageAsync_NoDataFound, false, false, LogType.Error, false, false, logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// Sends a message whose file was already uploaded under messageId. Unlike
        /// SendMessageAsync, its Failed and NoDataFound cases pass true for the first two flags of
        /// the failure handler.
        /// </summary>
        public virtual async Task<SendMessageResult> SendFileMessageAsync(Guid messageId, Guid sessionId, Guid clientIdentificationId)
        {
            wsSendMessageResult result = await this.messageWcfClient.SendFileMessageAsync(messageId, sessionId, clientIdentificationId);
            var domainResult = AutoMapperWrapper.Mapper.Map<SendMessageResult>(result);

            string logText = new StringBuilder().AppendFormat("messageId = {0} | ", messageId)
                                                .AppendFormat("clientIdentificationId = {0} | ", clientIdentificationId)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case SendMessageResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SendMessageResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SendMessageResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, logText: logText);
                    break;
                case SendMessageResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, false, logText: logText);
                    break;
                case SendMessageResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, false, false, logText: logText);
                    break;
                // Receiver offline is reported as success, the same way as in SendMessageAsync.
                case SendMessageResultCode.SuccessfullReceiverOffline:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SendMessageAsync, logText: logText);
                    break;
                case SendMessageResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, SiEStringResource.Task_MessageRepository_SendMessageAsync_Failed, true, true, LogType.Error, false, false, logText);
                    break;
                case SendMessageResultCode.NoDataFound:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SendFileMessageAsync, SiEStringResource.Task_MessageRepository_SendMessageAsync_NoDataFound, true, true, LogType.Error, false, false, logText);
                    break;
            }

            return domainResult;
        }

        public virtual async Task<GetChatOrdersResult> GetChatHistoryAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, UserRole role)
        {
            // Paging, sorting and filters go in the POST body. Sort direction and filters are
            // mapped to their wire types first, and the role tells the server which view of the
            // chats to return.
            var parameters = new GetListForRoleParameters()
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<wsWhereFilter>>(whereFilter),
                UserRole = role
            };

            // baseAddress is joined to the route by plain concatenation, so it must already end
            // with a path separator. For example, a base ending in "/api/" gives
            // "/api/Message/GetChatHistory".
            HttpResponseMessage response = await postContentAsync(baseAddress + "Message/GetChatHistory", parameters);
            // Unknown is the default so that a response without content still returns a non-null
            // result whose status the caller can test.
            GetChatOrdersResult result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.Unknown };

            // Two cases follow. With content, the body carries a result code and the HTTP status
            // chooses which codes are reported. Without content, only the HTTP status class is
            // reported, and the result keeps its Unknown default.
            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetChatOrdersResult>();

                // The mapped result replaces the Unknown default only when the body deserialized to
                // an object; a null body keeps it and gets the generic failure below.
                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(responseResult) : result;

                // Any HTTP status other than 200, 500 or 401 that comes with a body gets no
                // handler call, and the mapped result is returned as it is.
                if (responseResult != null)
                {
                    // A null whereFilter is logged as an empty string, so the log text can always
                    // be built. The session id is deliberately not part of the text.
                    string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                        .AppendFormat("pageIndex = {0} | ", pageIndex)
                                                        .AppendFormat("resultsPerPage = {0} | ", resultsPerPage)
                                                        .AppendFormat("orderBy = {0} | ", orderBy)
                                                        .AppendFormat("sortDirection = {0} | ", sortDirection)
                                                        .AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    // With 200 OK, only Successfull is reported. Any other code in an OK body is
                    // returned to the caller without a handler call.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.Successfull)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.LocalStorageAccessError:
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, SiEStringResource.WcfCaller_LocalStorageAccessError, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false,  logText: logText);
                                break;
                            case GetChatOrdersResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.UnknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.AuthorizationFailedInvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.AuthorizationFailedInsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // Reached only when the response has no content. The class is taken from the first
                // digit of the numeric status, so 404 gives "404" and is handled as a client
                // error, while 500 or 503 falls to the unhandled-status message below.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatHistoryAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// Moves a chat into or out of the history view, as isInHistory says, and reports the
        /// outcome through the handler.
        /// </summary>
        public virtual async Task<SetChatHistoryResult> SetChatHistoryAsync(Guid sessionId, bool isInHistory, Guid chatId)
        {
            wsSetChatHistoryResult result = await this.messageWcfClient.SetChatHistoryAsync(sessionId, isInHistory, chatId);
            var domainResult = AutoMapperWrapper.Mapper.Map<SetChatHistoryResult>(result);

            string logText = new StringBuilder().AppendFormat("isInHistory = {0} | ", isInHistory)
                                                .AppendFormat("chatId = {0} | ", chatId)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case SetChatHistoryResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_SetChatHistoryAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SetChatHistoryResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_SetChatHistoryAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SetChatHistoryResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SetChatHistoryAsync, logText: logText);
                    break;
                case SetChatHistoryResultCode.UpdateFailed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SetChatHistoryAsync, SiEStringResource.Task_MessageRepository_SetChatHistoryAsync_UpdateFailed, true, true, LogType.Error, false, false, logText);
                    break;
                case SetChatHistoryResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_SetChatHistoryAsync, false, logText: logText);
                    break;
                case SetChatHistoryResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_SetChatHistoryAsync, false, false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// Query-string GET. Both ids are sent in their default Guid string form, and the same
        /// content and status rules apply as in the POST list calls.
        /// </summary>
        public virtual async Task<GetMessagingUserResult> GetMessagingUserAsync(Guid userId, Guid sessionId, string baseAddress)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "userId", userId.ToString() },
                { "sessionId", sessionId.ToString() }
            };

            HttpResponseMessage response = await getAsync(baseAddress + "Message/GetMessagingUser", parameters);

            var result = new GetMessagingUserResult { Status = GetMessagingUserResultCode.Unknown };

            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetMessagingUserResult>();
                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetMessagingUserResult>(responseResult) : result;

                if (responseResult != null)
                {
                    string logText = new StringBuilder().AppendFormat("userId = {0} | ", userId)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetMessagingUserResultCode.Successfull)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // For this lookup a 500 body can also carry NoDataFound, which is reported
                        // as a failure with its own message. The two unknown codes here pass log:
                        // true.
                        switch (result.Status)
                        {
                            case GetMessagingUserResultCode.Unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetMessagingUserResultCode.UnknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetMessagingUserResultCode.NoDataFound:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, SiEStringResource.Task_MessageRepository_GetMessagingUserAsync_NoDataFound, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetMessagingUserResultCode.AuthorizationFailedInvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetMessagingUserResultCode.AuthorizationFailedInsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetMessagingUserAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// With onlyTotalCount set, the server is asked for the count only instead of the list,
        /// which is used for badge-style totals.
        /// </summary>
        public virtual async Task<GetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(Guid sessionId, bool onlyTotalCount)
        {
            wsGetChatsWithUnreadMessagesResult result = await this.messageWcfClient.GetChatsWithUnreadMessagesAsync(sessionId, onlyTotalCount);
            var domainResult = AutoMapperWrapper.Mapper.Map<GetChatsWithUnreadMessagesResult>(result);

            string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case GetChatsWithUnreadMessagesResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case GetChatsWithUnreadMessagesResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case GetChatsWithUnreadMessagesResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync, logText: logText);
                    break;
                case GetChatsWithUnreadMessagesResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync, SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync_Failed, true, true, LogType.Error, false, false, logText);
                    break;
                case GetChatsWithUnreadMessagesResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync, false, logText: logText);
                    break;
                case GetChatsWithUnreadMessagesResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetChatsWithUnreadMessagesAsync, false, false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// Unknown and UnknownError pass log: true here, unlike most SOAP calls in this class.
        /// Insufficient permission also resets the web-service session.
        /// </summary>
        public virtual async Task<GetMessageResult> GetMessageAsync(Guid messageId, Guid sessionId)
        {
            wsGetMessageResult result = await this.messageWcfClient.GetMessageAsync(messageId, sessionId);

            var domainResult = AutoMapperWrapper.Mapper.Map<GetMessageResult>(result);

            string logText = new StringBuilder().AppendFormat("messageId = {0} | ", messageId)
                                                .AppendFormat("result = {0} | ", domainResult).ToString(); ;

            switch (domainResult.Status)
            {
                case GetMessageResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetMessageAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                    break;
                case GetMessageResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetMessageAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                    break;
                case GetMessageResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetMessageAsync, logText: logText);
                    break;
                case GetMessageResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetMessageAsync, false, logText: logText);
                    break;
                case GetMessageResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetMessageAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                    break;
                case GetMessageResultCode.NoDataFound:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetMessageAsync, SiEStringResource.Task_MessageRepository_GetMessageAsync_NoDataFound, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// orderId comes second in this signature but last in the service call, so a reordering
        /// must keep the two lists apart.
        /// </summary>
        public virtual async Task<AddFileResult> AddMessageFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            wsAddFileResult result = (await this.messageWcfClient.AddMessageFileWithOrderReferenceAsync(sessionId, fileName, filePath, fileSize, fileDate, checksum, orderId));
            var domainResult = AutoMapperWrapper.Mapper.Map<AddFileResult>(result);

            // All file metadata is logged, including path and checksum, so a rejected file can be
            // traced from the log alone.
            string logText = new StringBuilder().AppendFormat("orderId = {0} | ", orderId)
                                                .AppendFormat("fileName = {0} | ", fileName)
                                                .AppendFormat("filePath = {0} | ", filePath)
                                                .AppendFormat("fileSize = {0} | ", fileSize)
                                                .AppendFormat("fileDate = {0} | ", fileDate)
                                                .AppendFormat("checksum = {0} | ", checksum)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case AddFileResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case AddFileResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case AddFileResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_AddFileAsync, logText: logText);
                    break;
                case AddFileResultCode.AddFileFailed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, SiEStringResource.Task_MessageRepository_AddFileAsync_AddFileFailed, true, true, LogType.Error, false, false, logText);
                    break;
                case AddFileResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, false, logText: logText);
                    break;
                case AddFileResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, false, false, logText: logText);
                    break;
                case AddFileResultCode.NoDataFound:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, SiEStringResource.Task_MessageRepository_AddFileAsync_NoDataFound, true, true, LogType.Error, logCommunicationErrorAsWarning: false, logAsWarning: false, logText: logText);
                    break;
                // A file the server rejects as invalid is reported as a failure with its own
                // message. It is not treated as an unknown error.
                case AddFileResultCode.FileNotValid:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_AddFileAsync, SiEStringResource.Task_MessageRepository_AddFileAsync_FileNotValid, true, true, LogType.Error, logCommunicationErrorAsWarning: false, logAsWarning: false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// Looks up the chat attached to an order. NoDataFound uses the shared no-data message,
        /// while Failed uses the GetChat failure message.
        /// </summary>
        public virtual async Task<GetChatResult> GetChatByOrderAsync(Guid orderId, Guid sessionId, string baseAddress)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "orderId", orderId.ToString() },
                { "sessionId", sessionId.ToString() }
            };

            HttpResponseMessage response = await getAsync(baseAddress + "Message/GetChatByOrder", parameters);
            GetChatResult result = new GetChatResult { Status = GetChatResultCode.Unknown };

            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetChatResult>();

                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetChatResult>(responseResult) : result;

                if (responseResult != null)
                {
                    string logText = new StringBuilder().AppendFormat("orderId = {0} | ", orderId)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatResultCode.Successfull)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Here Unknown and UnknownError each go to their own handler with log:
                        // true, unlike the list calls, which send both to the unknown-error
                        // handler.
                        switch (result.Status)
                        {
                            case GetChatResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatResultCode.UnknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatResultCode.NoDataFound:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, SiEStringResource.WcfCaller_NoDataFound, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                            case GetChatResultCode.Failed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, SiEStringResource.Task_MessageRepository_GetChatAsync_Failed, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetChatResultCode.AuthorizationFailedInvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetChatResultCode.AuthorizationFailedInsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatByOrderAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// The method name says company, but the route is Message/GetCustomerChats. The route
        /// string has to match the server endpoint, not the name of this method.
        /// </summary>
        public virtual async Task<GetChatOrdersResult> GetCompanyChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, UserRole role)
        {
            var parameters = new GetListForRoleParameters()
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<wsWhereFilter>>(whereFilter),
                UserRole = role
            };

            HttpResponseMessage response = await postContentAsync(baseAddress + "Message/GetCustomerChats", parameters);
            GetChatOrdersResult result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.Unknown };

            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetChatOrdersResult>();

                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(responseResult) : result;

                if (responseResult != null)
                {
                    string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                        .AppendFormat("pageIndex = {0} | ", pageIndex)
                                                        .AppendFormat("resultsPerPage = {0} | ", resultsPerPage)
                                                        .AppendFormat("orderBy = {0} | ", orderBy)
                                                        .AppendFormat("sortDirection = {0} | ", sortDirection)
                                                        .AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.Successfull)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        switch (result.Status)
                        {
                            // LocalStorageAccessError is reported with the shared local-storage
                            // message rather than a message for this call.
                            case GetChatOrdersResultCode.LocalStorageAccessError:
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, SiEStringResource.WcfCaller_LocalStorageAccessError, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.UnknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.AuthorizationFailedInvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.AuthorizationFailedInsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCompanyChatsAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// Same flow as GetChatByOrderAsync, keyed by chatId instead of orderId.
        /// </summary>
        public virtual async Task<GetChatResult> GetChatAsync(Guid chatId, Guid sessionId, string baseAddress)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "chatId", chatId.ToString() },
                { "sessionId", sessionId.ToString() }
            };

            HttpResponseMessage response = await getAsync(baseAddress + "Message/GetChat", parameters);
            GetChatResult result = new GetChatResult { Status = GetChatResultCode.Unknown };

            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetChatResult>();

                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetChatResult>(responseResult) : result;

                if (responseResult != null)
                {
                    string logText = new StringBuilder().AppendFormat("chatId = {0} | ", chatId)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatResultCode.Successfull)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetChatAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        switch (result.Status)
                        {
                            case GetChatResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatResultCode.UnknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatResultCode.NoDataFound:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, SiEStringResource.WcfCaller_NoDataFound, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                            case GetChatResultCode.Failed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, SiEStringResource.Task_MessageRepository_GetChatAsync_Failed, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetChatResultCode.AuthorizationFailedInvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetChatResultCode.AuthorizationFailedInsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetChatAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the other list calls, this one goes over SOAP. All paging and filter arguments
        /// are passed positionally, so the order must match the contract.
        /// </summary>
        public virtual async Task<GetChatMessageListResult> GetNotificationListAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter)
        {
            wsGetChatMessageListResult result = await this.messageWcfClient.GetNotificationListAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, AutoMapperWrapper.Mapper.Map<wsSortDirection>(sortDirection), AutoMapperWrapper.Mapper.Map<List<wsWhereFilter>>(whereFilter));
            var domainResult = AutoMapperWrapper.Mapper.Map<GetChatMessageListResult>(result);

            string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                .AppendFormat("pageIndex = {0} | ", pageIndex)
                                                .AppendFormat("resultsPerPage = {0} | ", resultsPerPage)
                                                .AppendFormat("orderBy = {0} | ", orderBy)
                                                .AppendFormat("sortDirection = {0} | ", sortDirection)
                                                .AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case GetMessageListResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetNotificationListAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                    break;
                case GetMessageListResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetNotificationListAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                    break;
                case GetMessageListResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetNotificationListAsync, logText: logText);
                    break;
                case GetMessageListResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetNotificationListAsync, false, logText: logText);
                    break;
                // Insufficient permission resets the web-service session here, passed as the
                // positional true, and Failed logs communication errors as warnings.
                case GetMessageListResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetNotificationListAsync, true, false, logText: logText);
                    break;
                case GetMessageListResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetNotificationListAsync, SiEStringResource.Task_MessageRepository_GetNotificationListAsync_Failed, true, true, LogType.Error, true, false, logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// Marks the chat as seen for the session's user. The log text is built with string.Format,
        /// and its content matches the builder style used elsewhere.
        /// </summary>
        public virtual async Task<SetChatReadStateResult> SetUserHasSeenChatAsync(Guid sessionId, Guid chatId)
        {
            wsSetChatReadStateResult result = await this.messageWcfClient.SetUserHasSeenChatAsync(sessionId, chatId);
            var domainResult = AutoMapperWrapper.Mapper.Map<SetChatReadStateResult>(result);

            string logText = string.Format("chatId = {0} | result = {1} | ", chatId, domainResult);

            switch (domainResult.Status)
            {
                case SetChatReadStateResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_SetUserHasSeenChat, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SetChatReadStateResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_SetUserHasSeenChat, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SetChatReadStateResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SetUserHasSeenChat, logText: logText);
                    break;
                case SetChatReadStateResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SetUserHasSeenChat, SiEStringResource.Task_MessageRepository_SetUserHasSeenChat_Failed, true, true, LogType.Error, false, false, logText);
                    break;
                case SetChatReadStateResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_SetUserHasSeenChat, false, logText: logText);
                    break;
                case SetChatReadStateResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_SetUserHasSeenChat, false, false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// Uses GetListParameters without a role, unlike the history and company calls, because the
        /// endpoint does not filter by role.
        /// </summary>
        public virtual async Task<GetChatOrdersResult> GetNewlyReceivedInLabChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount,
            int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter)
        {
            var parameters = new GetListParameters
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<wsWhereFilter>>(whereFilter)
            };

            HttpResponseMessage response = await postContentAsync(baseAddress + "Message/GetNewlyReceivedInLabChats", parameters);
            GetChatOrdersResult result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.Unknown };

            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetChatOrdersResult>();

                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(responseResult) : result;

                if (responseResult != null)
                {
                    string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                        .AppendFormat("pageIndex = {0} | ", pageIndex)
                                                        .AppendFormat("resultsPerPage = {0} | ", resultsPerPage)
                                                        .AppendFormat("orderBy = {0} | ", orderBy)
                                                        .AppendFormat("sortDirection = {0} | ", sortDirection)
                                                        .AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.Successfull)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Unlike history and company chats, Unknown here goes to the unknown
                        // handler rather than the unknown-error handler, with log: true.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.LocalStorageAccessError:
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, SiEStringResource.WcfCaller_LocalStorageAccessError, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.UnknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.AuthorizationFailedInvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.AuthorizationFailedInsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetNewlyReceivedInLabChatsAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// Same request shape as GetNewlyReceivedInLabChatsAsync, sent to the current-user route.
        /// </summary>
        public virtual async Task<GetChatOrdersResult> GetCurrentUserChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount,
            int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter)
        {
            var parameters = new GetListParameters
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<wsWhereFilter>>(whereFilter)
            };

            HttpResponseMessage response = await postContentAsync(baseAddress + "Message/GetCurrentUserChats", parameters);
            GetChatOrdersResult result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.Unknown };

            if (response.Content != null)
            {
                var responseResult = await response.Content.ReadAsAsync<RestModels.GetChatOrdersResult>();

                result = responseResult != null ? AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(responseResult) : result;

                if (responseResult != null)
                {
                    string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                        .AppendFormat("pageIndex = {0} | ", pageIndex)
                                                        .AppendFormat("resultsPerPage = {0} | ", resultsPerPage)
                                                        .AppendFormat("orderBy = {0} | ", orderBy)
                                                        .AppendFormat("sortDirection = {0} | ", sortDirection)
                                                        .AppendFormat("whereFilter = {0} | ", whereFilter != null ? whereFilter.ToSeparatedString(", ") : string.Empty)
                                                        .AppendFormat("result = {0} | ", result).ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.Successfull)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, logText);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.LocalStorageAccessError:
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, SiEStringResource.WcfCaller_LocalStorageAccessError, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.UnknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, logCommunicationError: true, log: true, handlingDataServiceException: false, logText: logText);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.AuthorizationFailedInvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, logAccessDenied: false, logText: logText);
                                break;
                            case GetChatOrdersResultCode.AuthorizationFailedInsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, doWebServiceAccessDeniedResetSession: true, logNotificationItemNotFound: false, logText: logText);
                                break;
                        }
                    }
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.WcfCaller_Unknown : SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, SiEStringResource.WcfCaller_Unknown, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCurrentUserChatsAsync, SiEStringResource.WcfCaller_Unhandled_HttpStatus, true, true, LogType.Error, logCommunicationErrorAsWarning: true, logAsWarning: true, logText: "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return result;
        }

        /// <summary>
        /// onlyTotalCount limits the reply to the unread count. The status handling is the same
        /// either way.
        /// </summary>
        public virtual async Task<GetUnreadMessagesResult> GetUnreadMessagesAsync(Guid sessionId, bool onlyTotalCount)
        {
            wsGetUnreadMessagesResult result = await this.messageWcfClient.GetUnreadMessagesAsync(sessionId, onlyTotalCount);
            var domainResult = AutoMapperWrapper.Mapper.Map<GetUnreadMessagesResult>(result);

            string logText = new StringBuilder().AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case GetUnreadMessagesResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case GetUnreadMessagesResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case GetUnreadMessagesResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync, logText: logText);
                    break;
                case GetUnreadMessagesResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync, SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync_Failed, true, true, LogType.Error, false, false, logText);
                    break;
                case GetUnreadMessagesResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync, false, logText: logText);
                    break;
                case GetUnreadMessagesResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetUnreadMessagesAsync, false, false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// The method name says company, but the service operation is GetCustomerOnlineStateAsync,
        /// and the resource keys use the customer name too.
        /// </summary>
        public virtual async Task<GetOnlineStateResult> GetCompanyOnlineStateAsync(Guid sessionId, Guid companyId)
        {
            wsGetOnlineStateResult result = await this.messageWcfClient.GetCustomerOnlineStateAsync(sessionId, companyId);
            var domainResult = AutoMapperWrapper.Mapper.Map<GetOnlineStateResult>(result);

            string logText = new StringBuilder().AppendFormat("companyId = {0} | ", companyId)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case GetOnlineStateResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case GetOnlineStateResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case GetOnlineStateResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync, logText: logText);
                    break;
                case GetOnlineStateResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync, SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync_Failed, true, true, LogType.Error, false, false, logText);
                    break;
                case GetOnlineStateResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync, false, logText: logText);
                    break;
                case GetOnlineStateResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_GetCustomerOnlineStateAsync, false, false, logText: logText);
                    break;
            }

            return domainResult;
        }

        /// <summary>
        /// The domain enum is mapped to wsOnlineStates before sending, so every OnlineStates value
        /// needs a mapping to the wire enum.
        /// </summary>
        public virtual async Task<SetOnlineStateResult> SetOnlineStateAsync(Guid sessionId, OnlineStates onlineState)
        {
            wsSetOnlineStateResult result = await this.messageWcfClient.SetOnlineStateAsync(sessionId, AutoMapperWrapper.Mapper.Map<wsOnlineStates>(onlineState));
            var domainResult = AutoMapperWrapper.Mapper.Map<SetOnlineStateResult>(result);

            string logText = new StringBuilder().AppendFormat("onlineState = {0} | ", onlineState)
                                                .AppendFormat("result = {0} | ", domainResult).ToString();

            switch (domainResult.Status)
            {
                case SetOnlineStateResultCode.Unknown:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.Task_MessageRepository_SetOnlineStateAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SetOnlineStateResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Task_MessageRepository_SetOnlineStateAsync, logCommunicationError: true, log: false, handlingDataServiceException: false, logText: logText);
                    break;
                case SetOnlineStateResultCode.Successfull:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.Task_MessageRepository_SetOnlineStateAsync, logText: logText);
                    break;
                case SetOnlineStateResultCode.Failed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.Task_MessageRepository_SetOnlineStateAsync, SiEStringResource.Task_MessageRepository_SetOnlineStateAsync_Failed, true, true, LogType.Error, false, false, logText);
                    break;
                case SetOnlineStateResultCode.AuthorizationFailedInvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Task_MessageRepository_SetOnlineStateAsync, false, logText: logText);
                    break;
                case SetOnlineStateResultCode.AuthorizationFailedInsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Task_MessageRepository_SetOnlineStateAsync, false, false, logText: logText);
                    break;
            }

            return domainResult;
        }

        #endregion
    }
}
