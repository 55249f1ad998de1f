/*
 * Client-side repository for chat and message operations: each method sends one request to the
 * portal server, maps the wire result into a domain result with the shared AutoMapper instance,
 * reports the outcome to the injected message handler and returns the mapped result. Eleven
 * methods call the WCF client and switch on the returned status alone. Seven others send a GET
 * query or POST body through the inherited HTTP helpers and judge the HTTP status code together
 * with the deserialized status. No method catches exceptions, so transport and deserialization
 * errors reach the caller. Abort and Close end the same WCF client, so they belong after its last
 * use.
 */
using AutoMapper;
using Microsoft.AspNet.SignalR.Client;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Implements <see cref="IMessageRepository"/>
    /// </summary>
    public class MessageRepository : HttpBaseRepository, Interface.IMessageRepository
    {
        /// <summary>
        /// Generated async WCF proxy behind every non-HTTP method here. Abort and Close reach it
        /// through a cast to ICommunicationObject, so the instance passed in must also implement
        /// that interface.
        /// </summary>
        private readonly DentalPortal.Server.WebService.SoapService.SiIMessageAsync messageWcfClient;
        /// <summary>
        /// The same handler instance is given to the base class and kept here. Every outcome report
        /// below goes through it: success is reported synchronously, all other outcomes are
        /// awaited.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        ///Create new instance of <see cref="MessageRepository"/>
        /// </summary>
        public MessageRepository(DentalPortal.Server.WebService.SoapService.SiIMessageAsync messageWcfClient, IMessageHandler messageHandler) :base (messageHandler)
        {
            // Neither argument is checked for null; a null client or handler only shows up as a
            // NullReferenceException on the first call that uses it.
            this.messageWcfClient = messageWcfClient;
            this.messageHandler = messageHandler;
        }

        #region Connection

        /// <summary>
        /// Tears the WCF channel down at once without waiting for pending calls, per the standard
        /// ICommunicationObject contract. This is the choice for a faulted channel, where Close can
        /// itself throw. An InvalidCastException is thrown if the injected client does not
        /// implement the interface.
        /// </summary>
        public void Abort()
        {
            ((System.ServiceModel.ICommunicationObject)this.messageWcfClient).Abort();
        }

        /// <summary>
        /// Closes the channel gracefully, letting outstanding work finish first. Unlike Abort, it
        /// can throw on a faulted or timed-out channel, and nothing here catches that. Both methods
        /// leave the field set, so later WCF calls go to the closed channel.
        /// </summary>
        public void Close()
        {
            ((System.ServiceModel.ICommunicationObject)this.messageWcfClient).Close();
        }

        #endregion Connection

        #region Message

        /// <summary>
        /// Sends a new message.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="message">The message.</param>
        public virtual async Task<SendMessageResult> SendMessageAsync(Guid sessionId, ChatMessage message, Guid clientIdentificationId)
        {
            // The domain ChatMessage is mapped to the wire wsChatMessage before the call. Any
            // property the mapping profile does not cover is never sent.
            var wsResult = await messageWcfClient.SendMessageAsync(sessionId, AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsChatMessage>(message), clientIdentificationId);
            // The switch below reads result.Status without a null check, so this relies on the
            // mapping producing an object for whatever the service returned.
            var result = AutoMapperWrapper.Mapper.Map<SendMessageResult>(wsResult);

            // The diagnostic text is a chain of "name = value | " segments, for example
            // "clientIdentificationId = <guid> | chatMessage = <message.ToString()> | result =
            // <result.ToString()> | ". The session id is left out of it.
            var messageText = new StringBuilder();
            messageText.AppendFormat("clientIdentificationId = {0} | ", clientIdentificationId);
            messageText.AppendFormat("chatMessage = {0} | ", message);
            messageText.AppendFormat("result = {0} | ", result);

            // Exactly one handler call per listed status. A status with no case here is returned
            // to the caller without any report.
            switch (result.Status)
            {
                case SendMessageResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_Send, true, false, false, messageText.ToString());
                    break;

                case SendMessageResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_Send, true, false, false, messageText.ToString());
                    break;

                case SendMessageResultCode.SendMessageSuccessful:
                    // Not awaited, unlike every other handler call, so the result is returned as
                    // soon as this call returns.
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_Send, messageText.ToString());
                    break;

                case SendMessageResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_Send, false, messageText.ToString());
                    break;

                case SendMessageResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_Send, false, false, messageText.ToString());
                    break;

                case SendMessageResultCode.SendMessageFailed:
                    // The two boolean arguments after Message_Failed are false here but true in
                    // SendFileMessageAsync's matching call, so a failed text send and a failed
                    // file send are reported with different flags.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_Send, SiEStringResource.Message_Failed, false, false, LogType.Error, false, false, messageText.ToString());
                    break;

            }

            // The caller gets the mapped result whatever the status was. Handling never changes or
            // replaces it, so callers still have to inspect Status themselves.
            return result;
        }

        /// <summary>
        /// Sends the file message.
        /// </summary>
        /// <param name="messageId">The message identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        public virtual async Task<SendMessageResult> SendFileMessageAsync(Guid messageId, Guid sessionId, Guid clientIdentificationId)
        {
            // Sends a message that already exists on the server, identified by messageId. The file
            // itself is registered beforehand through AddMessageFileAsync in a separate call.
            var wsResult = await messageWcfClient.SendFileMessageAsync(messageId, sessionId, clientIdentificationId);
            var result = AutoMapperWrapper.Mapper.Map<SendMessageResult>(wsResult);

            // Unlike SendMessageAsync, the text starts with the messageId, since there is no
            // ChatMessage object to print.
            var messageText = new StringBuilder();
            messageText.AppendFormat("messageId = {0} | ", messageId);
            messageText.AppendFormat("clientIdentificationId = {0} | ", clientIdentificationId);
            messageText.AppendFormat("result = {0} | ", result);

            switch (result.Status)
            {
                case SendMessageResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_SendFile, true, false, false, messageText.ToString());
                    break;

                case SendMessageResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_SendFile, true, false, false, messageText.ToString());
                    break;

                case SendMessageResultCode.SendMessageSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_SendFile, messageText.ToString());
                    break;

                case SendMessageResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_SendFile, false, messageText.ToString());
                    break;

                case SendMessageResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_SendFile, false, false, messageText.ToString());
                    break;

                case SendMessageResultCode.SendMessageFailed:
                    // Same failure key as a text send, but with true, true for the two flags after
                    // it, unlike SendMessageAsync.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_SendFile, SiEStringResource.Message_Failed, true, true, LogType.Error, false, false, messageText.ToString());
                    break;

            }

            // Returned unchanged after the report, as in the other WCF-backed methods.
            return result;
        }

        /// <summary>
        /// Gets a complete chat history including system messages.
        /// </summary>
        /// <param name="onlyTotalCount">Whether only the number is of the total result set or the items.</param>
        /// <param name="pageIndex">The page index.</param>
        /// <param name="resultsPerPage">The results per page.</param>
        /// <param name="orderBy">The columns and order direction written as: "Customer.ASC, Lab.DESC".</param>
        /// <param name="whereFilter">Filter sent with query.</param>
        public virtual async Task<GetChatOrdersResult> GetChatHistoryAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, UserRole role)
        {
            // Paging and filter arguments go into one POST body. Sort direction and filters are
            // converted to their wire types through AutoMapper. The role is a plain enum cast, so
            // it is sent by underlying number, not by name.
            var wsGetListParameters = new GetListForRoleParameters
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<DentalPortal.Server.Interface.wsWhereFilter>>(whereFilter),
                UserRole = (Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.UserRole)role
            };

            var response = await postContentAsync($"{baseAddress}Message/GetChatHistory", wsGetListParameters);

            var result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.unknown };
            // When a body is present, the Unknown default is overwritten by the mapped body; a body
            // that deserializes to null keeps it.
            if (response.Content != null)
            {
                // ReadAsAsync picks a formatter from the response content type and deserializes
                // the REST model. A body the formatter cannot read throws here, and the exception
                // reaches the caller.
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetChatOrdersResult>();
                // If the mapper returns null, the "?? result" keeps the Unknown placeholder, so
                // the method never returns null from this point on.
                result = AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(wsResult) ?? result;

                // A body that deserializes to null gets the generic failure below. The text for the
                // handler is built only inside this block.
                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
                    messageText.AppendFormat("pageIndex = {0} | ", pageIndex);
                    messageText.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
                    messageText.AppendFormat("orderBy = {0} | ", orderBy);
                    messageText.AppendFormat("sortDirection = {0} | ", sortDirection);
                    // A null filter list is printed as an empty string rather than failing, for
                    // example "whereFilter =  | ".
                    messageText.AppendFormat("whereFilter = {0} | ", whereFilter?.ToSeparatedString(", ") ?? string.Empty);
                    messageText.AppendFormat("result = {0} | ", result);

                    // Each HTTP status is paired only with the result codes the server is expected
                    // to send with it. For a 200, only the successful code is reported.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_ChatGetHistory, messageText.ToString());
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Under a 500, Successful and InvalidSession are deliberately matched and
                        // silently ignored. InsufficientPermission has no case and is also not
                        // reported.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_ChatGetHistory, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_ChatGetHistory, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersSuccessful:
                                break;

                            case GetChatOrdersResultCode.InvalidSession:
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatGetHistory, SiEStringResource.GetDataFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // A 401 reports only session and permission problems. Any other status
                        // code that arrives with a 401 is returned without a report.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_ChatGetHistory, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_ChatGetHistory, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // A body that deserializes to null is classified by the first digit of the
                    // status code: 404 gives "404", which starts with "4" and maps to LoginFailed,
                    // while 502 maps to UnhandledWebException. The detail text is the HTTP reason
                    // phrase, not the parameter list.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatGetHistory, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatGetHistory, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatGetHistory, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Holds either the mapped server result or the Unknown placeholder, even when a
            // failure was reported.
            return result;
        }

        /// <summary>
        /// Sets a chat to history or active using chatId based on given values.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="isInHistory">Shows whether the chat gets added to history (true) or log is to be reset (false).</param>
        /// <param name="chatId">The chat identifier.</param>
        public virtual async Task<SetChatHistoryResult> SetChatHistoryAsync(Guid sessionId, bool isInHistory, Guid chatId)
        {
            // isInHistory chooses between moving the chat into history (true) and resetting it
            // (false). Both directions use this one call and share one failure message.
            var wsResult = await messageWcfClient.SetChatHistoryAsync(sessionId, isInHistory, chatId);
            var result = AutoMapperWrapper.Mapper.Map<SetChatHistoryResult>(wsResult);

            // Only the flag and chatId are logged. For example "isInHistory = True | chatId =
            // <guid> | result = ... | ". bool prints as True/False.
            var messageText = new StringBuilder();
            messageText.AppendFormat("isInHistory = {0} | ", isInHistory);
            messageText.AppendFormat("chatId = {0} | ", chatId);
            messageText.AppendFormat("result = {0} | ", result);

            // Failed is checked before the session and permission cases here. The order has no
            // effect on which branch runs, since the cases are distinct enum values.
            switch (result.Status)
            {
                case SetChatHistoryResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_ChatSetHistory, true, false, false, messageText.ToString());
                    break;

                case SetChatHistoryResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_ChatSetHistory, true, false, false, messageText.ToString());
                    break;

                case SetChatHistoryResultCode.SetChatHistorySuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_ChatSetHistory, messageText.ToString());
                    break;

                case SetChatHistoryResultCode.SetChatHistoryFailed:
                    // Unlike SendMessageAsync, this failure passes true, true for the two flags
                    // after the message key.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatSetHistory, SiEStringResource.Message_ChatSetHistoryFailed, true, true, LogType.Error, false, false, messageText.ToString());
                    break;

                case SetChatHistoryResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_ChatSetHistory, false, messageText.ToString());
                    break;

                case SetChatHistoryResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_ChatSetHistory, false, false, messageText.ToString());
                    break;
            }

            // Mapped result, returned whatever the status.
            return result;
        }

        /// <summary>
        /// Gets the messaging user by <paramref name="userId"/>
        /// </summary>
        public virtual async Task<GetMessagingUserResult> GetMessagingUserAsync(Guid userId, Guid sessionId, string baseAddress)
        {
            // These pairs become query parameters through getAsync. GUIDs use the default "D"
            // format, for example "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            var parameters = new Dictionary<string, string>
            {
                {"userId", userId.ToString()},
                {"sessionId", sessionId.ToString()}
            };

            // GET to "{baseAddress}Message/GetMessagingUser". The base address needs its trailing
            // slash, as with the POST helpers.
            var response = await getAsync(baseAddress + "Message/GetMessagingUser", parameters);

            var result = new GetMessagingUserResult { Status = GetMessagingUserResultCode.unknown };
            // Same rules as the other HTTP reads: a missing body or one that deserializes to null
            // is classified by the first digit of the status code. Otherwise the result is
            // returned as mapped.
            if (response.Content != null)
            {
                // Deserialized into the REST result model, then mapped into the domain type on the
                // next line.
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetMessagingUserResult>();
                result = AutoMapperWrapper.Mapper.Map<GetMessagingUserResult>(wsResult) ?? result;

                // A null deserialization falls to the else below, where only the status-code digit
                // decides the message.
                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("userId = {0} | ", userId);
                    messageText.AppendFormat("result = {0} | ", result);

                    // Only a 200 with Successful, a 500 with unknownError, unknown or Failed,
                    // and a 401 with InvalidSession or InsufficientPermission are reported. Every
                    // other pairing returns silently.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetMessagingUserResultCode.GetMessagingUserSuccessful)
                        {
                            // Only a 200 with the successful code produces a success report. A 200
                            // carrying any other code is returned silently.
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_PortalClientGetLoginSettings, messageText.ToString());
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Under a 500, unknownError, unknown and Failed each get their own
                        // handler. Other codes fall through without a report.
                        switch (result.Status)
                        {
                            case GetMessagingUserResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_PortalClientGetLoginSettings, true, true, false, messageText.ToString());
                                break;

                            case GetMessagingUserResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_PortalClientGetLoginSettings, true, true, false, messageText.ToString());
                                break;

                            case GetMessagingUserResultCode.GetMessagingUserFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_PortalClientGetLoginSettings, SiEStringResource.Message_GetMessagingUserFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // The permission handler gets true for its first flag here, like the other
                        // read methods, while the WCF write methods pass false.
                        switch (result.Status)
                        {
                            case GetMessagingUserResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_PortalClientGetLoginSettings, false, messageText.ToString());
                                break;

                            case GetMessagingUserResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_PortalClientGetLoginSettings, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // Same first-digit classification as in GetChatHistoryAsync: for example a 401
                    // with an empty JSON body that reads as null is reported as LoginFailed.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_PortalClientGetLoginSettings, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // Reached when the response carries no content object. The method still returns
                // the Unknown placeholder created above.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_PortalClientGetLoginSettings, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_PortalClientGetLoginSettings, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Either the mapped user result or the Unknown placeholder. It is never null after the
            // "??" fallback.
            return result;
        }

        /// <summary>
        /// Gets a list of chats with unread message with last message information.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlyTotalCount">Whether only the number is of the total result set or the items.</param>
        public virtual async Task<GetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(Guid sessionId, bool onlyTotalCount)
        {
            // onlyTotalCount is sent to the service unchanged, and the result is mapped the same
            // way in both modes. The count-only shape depends on the server.
            var wsResult = await messageWcfClient.GetChatsWithUnreadMessagesAsync(sessionId, onlyTotalCount);
            var result = AutoMapperWrapper.Mapper.Map<GetChatsWithUnreadMessagesResult>(wsResult);

            var messageText = new StringBuilder();
            messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
            messageText.AppendFormat("result = {0} | ", result);

            // This result enum spells its codes UnknownError/Unknown in Pascal case, unlike the
            // lower-case unknownError/unknown of most other codes in this class.
            switch (result.Status)
            {
                case GetChatsWithUnreadMessagesResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetChats, true, false, false, messageText.ToString());
                    break;

                case GetChatsWithUnreadMessagesResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetChats, true, false, false, messageText.ToString());
                    break;

                case GetChatsWithUnreadMessagesResultCode.GetChatsWithUnreadMessagesSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetChats, messageText.ToString());
                    break;

                case GetChatsWithUnreadMessagesResultCode.GetChatsWithUnreadMessagesFailed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChats, SiEStringResource.Message_GetChatsFailed, true, true, LogType.Error, false, false, messageText.ToString());
                    break;

                case GetChatsWithUnreadMessagesResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetChats, false, messageText.ToString());
                    break;

                case GetChatsWithUnreadMessagesResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetChats, false, false, messageText.ToString());
                    break;
            }

            // Mapped result, unchanged by the reporting above.
            return result;
        }

        /// <summary>
        /// Gets a complete <see cref="ChatMessage"/>
        /// </summary>
        public virtual async Task<GetMessageResult> GetMessageAsync(Guid messageId, Guid sessionId)
        {
            // Fetches one complete message. messageId comes first, session second, the reverse of
            // the argument order in SendFileMessageAsync.
            var wsResult = await messageWcfClient.GetMessageAsync(messageId, sessionId);
            var result = AutoMapperWrapper.Mapper.Map<GetMessageResult>(wsResult);

            var messageText = new StringBuilder();
            messageText.AppendFormat("messageId = {0} | ", messageId);
            messageText.AppendFormat("result = {0} | ", result);

            // This read passes true as the second flag to the unknown handlers, where the write
            // methods pass false.
            switch (result.Status)
            {
                case GetMessageResultCode.unknownError:
                    // Arguments true, true, false, matching the read-style HTTP methods rather
                    // than the other WCF calls.
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetMessage, true, true, false, messageText.ToString());
                    break;

                case GetMessageResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetMessage, true, true, false, messageText.ToString());
                    break;

                case GetMessageResultCode.GetMessageSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetMessage, messageText.ToString());
                    break;

                case GetMessageResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetMessage, false, messageText.ToString());
                    break;

                case GetMessageResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetMessage, true, false, messageText.ToString());
                    break;

                case GetMessageResultCode.GetMessageFailed:
                    // Reported as a failure with the read flags true, true, then true, false for
                    // the two trailing flags.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetMessage, SiEStringResource.Message_GetMessageFailed, true, true, LogType.Error, true, false, messageText.ToString());
                    break;
            }

            // Mapped result returned as is.
            return result;
        }

        /// <summary>
        /// Adds a new message file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="orderId">The order unique identifier.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="fileDate">The file date.</param>
        /// <param name="checksum">The checksum.</param>
        public virtual async Task<AddFileResult> AddMessageFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            // Argument order differs from this method's own parameters: orderId moves from second
            // place to last in the service call. Reordering either list has to keep this mapping.
            var wsResult = await messageWcfClient.AddMessageFileWithOrderReferenceAsync(sessionId, fileName, filePath, fileSize, fileDate, checksum, orderId);
            var result = AutoMapperWrapper.Mapper.Map<AddFileResult>(wsResult);

            // Every file attribute is echoed, for example "fileSize = 1048576 | fileDate =
            // <DateTime.ToString()> | checksum = <value> | ". The date uses the current culture's
            // default format.
            var messageText = new StringBuilder();
            messageText.AppendFormat("orderId = {0} | ", orderId);
            messageText.AppendFormat("fileName = {0} | ", fileName);
            messageText.AppendFormat("filePath = {0} | ", filePath);
            messageText.AppendFormat("fileSize = {0} | ", fileSize);
            messageText.AppendFormat("fileDate = {0} | ", fileDate);
            messageText.AppendFormat("checksum = {0} | ", checksum);
            messageText.AppendFormat("result = {0} | ", result);

            // Each listed code gets exactly one report. An unlisted code is returned silently.
            switch (result.Status)
            {
                case AddFileResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_AddMessageFile, true, false, false, messageText.ToString());
                    break;

                case AddFileResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_AddMessageFile, true, false, false, messageText.ToString());
                    break;

                case AddFileResultCode.AddFileSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_AddMessageFile, messageText.ToString());
                    break;

                case AddFileResultCode.AddFileFailed:
                    // AddDataFailed is a general resource string, not one specific to messages.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_AddMessageFile, SiEStringResource.AddDataFailed, true, true, LogType.Error, false, false, messageText.ToString());
                    break;

                case AddFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_AddMessageFile, false, messageText.ToString());
                    break;

                case AddFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_AddMessageFile, false, false, messageText.ToString());
                    break;
            }

            // Mapped result. On success, its contents are what SendFileMessageAsync later needs in
            // order to send the file message.
            return result;
        }

        /// <summary>
        /// Gets the chat by order unique identifier
        /// </summary>
        /// <param name="orderId">The order unique identifier.</param>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="baseAddress">Base Address</param>
        public virtual async Task<GetChatResult> GetChatByOrderAsync(Guid orderId, Guid sessionId, string baseAddress)
        {
            // orderId and sessionId become query parameters. The dictionary keys must match the
            // server's parameter names exactly.
            var parameters = new Dictionary<string, string>
            {
                { "orderId", orderId.ToString()},
                { "sessionId", sessionId.ToString()}
            };

            // GET to "{baseAddress}Message/GetChatByOrder". The response is read with the same
            // null-body rules as the other HTTP reads.
            var response = await getAsync(baseAddress + "Message/GetChatByOrder", parameters);
            var result = new GetChatResult { Status = GetChatResultCode.unknown };
            // Same body and null handling as the other HTTP reads. The Unknown default survives
            // when there is no body or it deserializes to null.
            if (response.Content != null)
            {
                // Deserialized into the REST GetChatResult model; GetChatAsync uses the same type.
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetChatResult>();
                result = AutoMapperWrapper.Mapper.Map<GetChatResult>(wsResult) ?? result;

                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("orderId = {0} | ", orderId);
                    messageText.AppendFormat("result = {0} | ", result);

                    // Success here is InitiateChatSuccessful. A 200 with NoChatFound or any other
                    // code is returned without a report.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatResultCode.InitiateChatSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetChatByOrder, messageText.ToString());
                        }

                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Under a 500, NoChatFound is reported as a failure with its own message,
                        // and Successful and InvalidSession are matched and ignored.
                        switch (result.Status)
                        {
                            case GetChatResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetChatByOrder, true, true, false, messageText.ToString());
                                break;
                            case GetChatResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetChatByOrder, true, true, false, messageText.ToString());
                                break;
                            case GetChatResultCode.InitiateChatSuccessful:
                                break;
                            case GetChatResultCode.InvalidSession:
                                break;
                            case GetChatResultCode.GetChatFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChatByOrder, SiEStringResource.GetChatFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                            // A missing chat counts as an error only when it arrives with a 500.
                            // Under other HTTP codes the caller has to check Status itself.
                            case GetChatResultCode.NoChatFound:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChatByOrder, SiEStringResource.Message_ChatNotFound, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            // A 401 reports only session and permission codes. Other codes with a
                            // 401 return silently.
                            case GetChatResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetChatByOrder, false, messageText.ToString());
                                break;
                            case GetChatResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetChatByOrder, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // Null deserialization: for example a 400 gives "400", which starts with "4",
                    // so the report is LoginFailed with the reason phrase as detail.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChatByOrder, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // Without any content object the same digit test applies, and 5xx and every other
                // non-4xx code become UnhandledWebException.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChatByOrder, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChatByOrder, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Mapped chat or Unknown placeholder.
            return result;
        }

        /// <summary>
        /// Gets a number of chat orders. Those chat orders can be filtered or limited by passing query parameters.
        /// </summary>
        public virtual async Task<GetChatOrdersResult> GetCompanyChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, UserRole role)
        {
            // Same body shape as GetChatHistoryAsync, including the numeric role cast. Only the
            // endpoint and resource key differ.
            var wsGetListParameters = new GetListForRoleParameters
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<DentalPortal.Server.Interface.wsWhereFilter>>(whereFilter),
                UserRole = (Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.UserRole)role
            };

            // Posts to the GetCustomerChats endpoint, whose name differs from this method's name.
            var response = await postContentAsync($"{baseAddress}Message/GetCustomerChats", wsGetListParameters);

            var result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.unknown };
            if (response.Content != null)
            {
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetChatOrdersResult>();
                result = AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(wsResult) ?? result;

                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
                    messageText.AppendFormat("pageIndex = {0} | ", pageIndex);
                    messageText.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
                    messageText.AppendFormat("orderBy = {0} | ", orderBy);
                    messageText.AppendFormat("sortDirection = {0} | ", sortDirection);
                    // Null filters print as an empty value, not as an error.
                    messageText.AppendFormat("whereFilter = {0} | ", whereFilter?.ToSeparatedString(", ") ?? string.Empty);
                    messageText.AppendFormat("result = {0} | ", result);

                    // Success is reported under Message_ChatsGetForRole only when a 200 carries
                    // the successful code.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_ChatsGetForRole, messageText.ToString());
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Under a 500, Successful and InvalidSession are silently accepted, and
                        // unknown codes and Failed are reported.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_ChatsGetForRole, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_ChatsGetForRole, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersSuccessful:
                                break;

                            case GetChatOrdersResultCode.InvalidSession:
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, SiEStringResource.GetDataFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // With a 401, only session and permission codes reach the handler.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_ChatsGetForRole, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_ChatsGetForRole, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // Null body: 4xx gives LoginFailed, anything else gives UnhandledWebException,
                    // with the reason phrase as detail.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // No content object: same classification as the null-body branch above, split into
                // two explicit calls.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Either the mapped chat list or the Unknown placeholder.
            return result;
        }

        /// <summary>
        /// Gets the chat by unique identifier
        /// </summary>
        /// <param name="chatId">The chat unique identifier.</param>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="baseAddress">Base Address</param>
        public virtual async Task<GetChatResult> GetChatAsync(Guid chatId, Guid sessionId, string baseAddress)
        {
            // Looks a chat up by its own id rather than by order. Otherwise the method is the same
            // as GetChatByOrderAsync.
            var parameters = new Dictionary<string, string>
            {
                { "chatId", chatId.ToString()},
                { "sessionId", sessionId.ToString()}
            };

            // GET to "{baseAddress}Message/GetChat". The query parameter is named chatId.
            var response = await getAsync(baseAddress + "Message/GetChat", parameters);

            var result = new GetChatResult { Status = GetChatResultCode.unknown };
            if (response.Content != null)
            {
                // Same REST model as the by-order lookup, mapped through the same domain type.
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetChatResult>();
                result = AutoMapperWrapper.Mapper.Map<GetChatResult>(wsResult) ?? result;

                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("chatId = {0} | ", chatId);
                    messageText.AppendFormat("result = {0} | ", result);

                    // As in the by-order lookup, InitiateChatSuccessful is the only code reported
                    // as success.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatResultCode.InitiateChatSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetChat, messageText.ToString());
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Under a 500 both GetChatFailed and NoChatFound become failure reports
                        // with different message keys.
                        switch (result.Status)
                        {
                            case GetChatResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetChat, true, true, false, messageText.ToString());
                                break;

                            case GetChatResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetChat, true, true, false, messageText.ToString());
                                break;

                            case GetChatResultCode.InitiateChatSuccessful:
                                break;

                            case GetChatResultCode.InvalidSession:
                                break;

                            case GetChatResultCode.GetChatFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChat, SiEStringResource.GetChatFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;

                            // NoChatFound is reported with the error log type even though it
                            // describes a missing record.
                            case GetChatResultCode.NoChatFound:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChat, SiEStringResource.Message_ChatNotFound, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            // Session and permission problems with a 401 are routed to their
                            // dedicated handlers.
                            case GetChatResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetChat, false, messageText.ToString());
                                break;

                            case GetChatResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetChat, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // Null deserialization, classified by the first digit of the status code.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChat, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // Missing content object, classified by the same first-digit rule.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChat, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetChat, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Mapped chat or Unknown placeholder.
            return result;
        }

        /// <summary>
        /// Gets all messages from user's chat. Those messages can also be filtered or limited by passing query parameters.
        /// </summary>
        public virtual async Task<GetChatMessageListResult> GetNotificationListAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter)
        {
            // Unlike the chat list reads, this one goes over WCF, so it takes no base address or
            // role. Sort and filters are still mapped to wire types inline.
            var wsResult = await messageWcfClient.GetNotificationListAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsSortDirection>(sortDirection), AutoMapperWrapper.Mapper.Map<List<DentalPortal.Server.Interface.wsWhereFilter>>(whereFilter));
            var result = AutoMapperWrapper.Mapper.Map<GetChatMessageListResult>(wsResult);

            // Parameter text built the same way as in the HTTP list reads, for example
            // "onlyTotalCount = False | pageIndex = 0 | resultsPerPage = 20 | ".
            var messageText = new StringBuilder();
            messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
            messageText.AppendFormat("pageIndex = {0} | ", pageIndex);
            messageText.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
            messageText.AppendFormat("orderBy = {0} | ", orderBy);
            messageText.AppendFormat("sortDirection = {0} | ", sortDirection);
            messageText.AppendFormat("whereFilter = {0} | ", whereFilter?.ToSeparatedString(", ") ?? string.Empty);
            messageText.AppendFormat("result = {0} | ", result);

            // This switch uses GetMessageListResultCode while the method returns
            // GetChatMessageListResult, so the mapped Status must be of that enum.
            switch (result.Status)
            {
                case GetMessageListResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetMessageList, true, true, false, messageText.ToString());
                    break;

                case GetMessageListResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetMessageList, true, true, false, messageText.ToString());
                    break;

                // Success is reported under Message_GetMessageList for both count-only and item
                // requests.
                case GetMessageListResultCode.GetMessageListSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetMessageList, messageText.ToString());
                    break;

                case GetMessageListResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetMessageList, false, messageText.ToString());
                    break;

                case GetMessageListResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetMessageList, true, false, messageText.ToString());
                    break;

                case GetMessageListResultCode.GetMessageListFailed:
                    // Read-style flags: true, true, then true, false.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetMessageList, SiEStringResource.Message_GetMessageListFailed, true, true, LogType.Error, true, false, messageText.ToString());
                    break;
            }

            // Mapped list result, returned unchanged.
            return result;
        }

        /// <summary>
        /// Sets read state of chat to read.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="chatId">The chat unique identifier.</param>
        public virtual async Task<SetChatReadStateResult> SetUserHasSeenChatAsync(Guid sessionId, Guid chatId)
        {
            // Marks the whole chat as read for the session's user. No message ids are sent.
            var wsResult = await messageWcfClient.SetUserHasSeenChatAsync(sessionId, chatId);
            var result = AutoMapperWrapper.Mapper.Map<SetChatReadStateResult>(wsResult);

            // Built by interpolation instead of StringBuilder, and passed as a string directly, so
            // no ToString call is needed below.
            var messageText = $"chatId = {chatId} | result = {result} | ";

            // Pascal-case UnknownError/Unknown codes, like the unread-message and online-state
            // results.
            switch (result.Status)
            {
                case SetChatReadStateResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_ChatSetReadState, true, false, false, messageText);
                    break;

                case SetChatReadStateResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_ChatSetReadState, true, false, false, messageText);
                    break;

                case SetChatReadStateResultCode.SetChatReadStateSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_ChatSetReadState, messageText);
                    break;

                case SetChatReadStateResultCode.SetChatReadStateFailed:
                    // Uses the general ApplyDataFailed message rather than a message-specific one.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatSetReadState, SiEStringResource.ApplyDataFailed, true, true, LogType.Error, false, false, messageText);
                    break;

                case SetChatReadStateResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_ChatSetReadState, false, messageText);
                    break;

                case SetChatReadStateResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_ChatSetReadState, false, false, messageText);
                    break;
            }

            // Mapped read-state result.
            return result;
        }

        /// <summary>
        /// Gets all chats in which messages are unread and have been received in the customer laboratory.
        /// Those chats can also be filtered or limited by passing query parameters.
        /// </summary>
        public virtual async Task<GetChatOrdersResult> GetNewlyReceivedInLabChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter)
        {
            // GetListParameters carries no role, unlike the role-based list reads. The server
            // decides the scope from the session alone.
            var wsGetListParameters = new GetListParameters
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<DentalPortal.Server.Interface.wsWhereFilter>>(whereFilter),
            };

            // Posts to the GetNewlyReceivedInLabChats endpoint.
            var response = await postContentAsync($"{baseAddress}Message/GetNewlyReceivedInLabChats", wsGetListParameters);

            var result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.unknown };
            if (response.Content != null)
            {
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetChatOrdersResult>();
                result = AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(wsResult) ?? result;

                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
                    messageText.AppendFormat("pageIndex = {0} | ", pageIndex);
                    messageText.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
                    messageText.AppendFormat("orderBy = {0} | ", orderBy);
                    messageText.AppendFormat("sortDirection = {0} | ", sortDirection);
                    messageText.AppendFormat("whereFilter = {0} | ", whereFilter?.ToSeparatedString(", ") ?? string.Empty);
                    messageText.AppendFormat("result = {0} | ", result);

                    // Success is reported under the same Message_ChatsGetForRole key as
                    // GetCompanyChatsAsync, so the key alone does not show which of the two
                    // produced a report.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_ChatsGetForRole, messageText.ToString());
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Same 500 handling as the other chat list reads: Successful and
                        // InvalidSession are ignored, the rest are reported.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_ChatsGetForRole, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_ChatsGetForRole, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersSuccessful:
                                break;

                            case GetChatOrdersResultCode.InvalidSession:
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, SiEStringResource.GetDataFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            // 401 with InvalidSession goes to the session handler, with false as
                            // its flag.
                            case GetChatOrdersResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_ChatsGetForRole, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_ChatsGetForRole, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // Null body: first digit 4 gives LoginFailed, otherwise UnhandledWebException.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // No content: same digit rule, split into two explicit calls.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForRole, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Mapped chat list or Unknown placeholder.
            return result;
        }

        /// <summary>
        /// Gets all chats of the current user. Those chats can also be filtered or limited by passing query parameters.
        /// </summary>
        public virtual async Task<GetChatOrdersResult> GetCurrentUserChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter)
        {
            // Role-free parameters, as in GetNewlyReceivedInLabChatsAsync. Only the endpoint and
            // resource key differ.
            var wsGetListParameters = new GetListParameters
            {
                SessionId = sessionId,
                OnlyTotalCount = onlyTotalCount,
                PageIndex = pageIndex,
                ResultsPerPage = resultsPerPage,
                OrderBy = orderBy,
                SortDirection = AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsSortDirection>(sortDirection),
                WhereFilters = AutoMapperWrapper.Mapper.Map<List<DentalPortal.Server.Interface.wsWhereFilter>>(whereFilter),
            };

            // Posts to the GetCurrentUserChats endpoint. Reports from here use the
            // Message_ChatsGetForClient key.
            var response = await postContentAsync($"{baseAddress}Message/GetCurrentUserChats", wsGetListParameters);

            var result = new GetChatOrdersResult { Status = GetChatOrdersResultCode.unknown };
            if (response.Content != null)
            {
                var wsResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetChatOrdersResult>();
                result = AutoMapperWrapper.Mapper.Map<GetChatOrdersResult>(wsResult) ?? result;

                if (wsResult != null)
                {
                    var messageText = new StringBuilder();
                    messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
                    messageText.AppendFormat("pageIndex = {0} | ", pageIndex);
                    messageText.AppendFormat("resultsPerPage = {0} | ", resultsPerPage);
                    messageText.AppendFormat("orderBy = {0} | ", orderBy);
                    messageText.AppendFormat("sortDirection = {0} | ", sortDirection);
                    messageText.AppendFormat("whereFilter = {0} | ", whereFilter?.ToSeparatedString(", ") ?? string.Empty);
                    messageText.AppendFormat("result = {0} | ", result);

                    // Only a 200 with the successful code is reported as success.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(SiEStringResource.Message_ChatsGetForClient, messageText.ToString());
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // The 500 switch follows the same pattern as the other chat list reads.
                        switch (result.Status)
                        {
                            case GetChatOrdersResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_ChatsGetForClient, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_ChatsGetForClient, true, true, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersSuccessful:
                                break;

                            case GetChatOrdersResultCode.InvalidSession:
                                break;

                            case GetChatOrdersResultCode.GetChatOrdersFailed:
                                await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForClient, SiEStringResource.GetDataFailed, true, true, LogType.Error, true, false, messageText.ToString());
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        switch (result.Status)
                        {
                            // A 401 reports session and permission codes only.
                            case GetChatOrdersResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_ChatsGetForClient, false, messageText.ToString());
                                break;

                            case GetChatOrdersResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_ChatsGetForClient, true, false, messageText.ToString());
                                break;
                        }
                    }
                }
                else
                {
                    // Null body classified by the status code's first digit.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForClient, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.LoginFailed : SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // Missing content classified by the same rule.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForClient, SiEStringResource.LoginFailed, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_ChatsGetForClient, SiEStringResource.UnhandledWebException, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Mapped chat list or Unknown placeholder.
            return result;
        }

        /// <summary>
        /// Gets all unread messages meant for the current user or the user's organization.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlyTotalCount">Whether only the number is of the total result set or the items.</param>
        public virtual async Task<GetUnreadMessagesResult> GetUnreadMessagesAsync(Guid sessionId, bool onlyTotalCount)
        {
            // Unread messages come over WCF. As in GetChatsWithUnreadMessagesAsync, onlyTotalCount
            // is passed through unchanged.
            var wsResult = await messageWcfClient.GetUnreadMessagesAsync(sessionId, onlyTotalCount);
            var result = AutoMapperWrapper.Mapper.Map<GetUnreadMessagesResult>(wsResult);

            var messageText = new StringBuilder();
            messageText.AppendFormat("onlyTotalCount = {0} | ", onlyTotalCount);
            messageText.AppendFormat("result = {0} | ", result);

            // Write-style flags (true, false, false) even though this is a read, matching
            // GetChatsWithUnreadMessagesAsync.
            switch (result.Status)
            {
                case GetUnreadMessagesResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetUnread, true, false, false, messageText.ToString());
                    break;

                case GetUnreadMessagesResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetUnread, true, false, false, messageText.ToString());
                    break;

                case GetUnreadMessagesResultCode.GetUnreadMessagesSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetUnread, messageText.ToString());
                    break;

                case GetUnreadMessagesResultCode.GetUnreadMessagesFailed:
                    // The failure report uses false, false for the two trailing flags, like the
                    // other WCF methods other than GetMessageAsync and GetNotificationListAsync.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetUnread, SiEStringResource.Message_GetUnreadFailed, true, true, LogType.Error, false, false, messageText.ToString());
                    break;

                case GetUnreadMessagesResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetUnread, false, messageText.ToString());
                    break;

                case GetUnreadMessagesResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetUnread, false, false, messageText.ToString());
                    break;
            }

            // Mapped unread result.
            return result;
        }

        /// <summary>
        /// Gets the current online state of a company/organization
        /// </summary>
        /// <param name="sessionId">Identifier of the Session</param>
        /// <param name="companyId">Unique identifier from the organization</param>
        public virtual async Task<GetOnlineStateResult> GetCompanyOnlineStateAsync(Guid sessionId, Guid companyId)
        {
            // The service operation is named GetCustomerOnlineStateAsync, and companyId is passed
            // as its second argument.
            var wsResult = await messageWcfClient.GetCustomerOnlineStateAsync(sessionId, companyId);
            var result = AutoMapperWrapper.Mapper.Map<GetOnlineStateResult>(wsResult);

            var messageText = new StringBuilder();
            messageText.AppendFormat("companyId = {0} | ", companyId);
            messageText.AppendFormat("result = {0} | ", result);

            // Pascal-case Unknown/UnknownError codes. Each listed status gets one report.
            switch (result.Status)
            {
                case GetOnlineStateResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_GetOnlineState, true, false, false, messageText.ToString());
                    break;

                case GetOnlineStateResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_GetOnlineState, true, false, false, messageText.ToString());
                    break;

                case GetOnlineStateResultCode.GetOnlineStateSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_GetOnlineState, messageText.ToString());
                    break;

                case GetOnlineStateResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_GetOnlineState, false, messageText.ToString());
                    break;

                case GetOnlineStateResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_GetOnlineState, false, false, messageText.ToString());
                    break;

                case GetOnlineStateResultCode.GetOnlineStateFailed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_GetOnlineState, SiEStringResource.Message_GetOnlineStateFailed, true, true, LogType.Error, false, false, messageText.ToString());
                    break;
            }

            // Mapped online-state result.
            return result;
        }

        /// <summary>
        /// Sets the online state for current user/customer.
        /// </summary>
        public virtual async Task<SetOnlineStateResult> SetOnlineStateAsync(Guid sessionId, OnlineStates onlineState, CancellationToken ct = new CancellationToken())
        {
            // The default token is never cancelled, so this guard only acts when the caller passes
            // a real token. A cancelled call returns an unknown status without contacting the
            // server or the handler.
            if (ct.IsCancellationRequested)
                return new SetOnlineStateResult
                {
                    Status = SetOnlineStateResultCode.unknown
                };

            // The token is not passed to the WCF call, so a cancellation requested during the call
            // does not stop it. It is only noticed by the check afterwards.
            var wsResult = await messageWcfClient.SetOnlineStateAsync(sessionId, AutoMapperWrapper.Mapper.Map<DentalPortal.Server.Interface.wsOnlineStates>(onlineState));
            var result = AutoMapperWrapper.Mapper.Map<SetOnlineStateResult>(wsResult);


            // A cancellation that arrives while the call is running discards the server's answer:
            // the state may already have been set, but the caller gets an unknown status and
            // nothing is reported.
            if (ct.IsCancellationRequested)
                return new SetOnlineStateResult
                {
                    Status = SetOnlineStateResultCode.unknown
                };

            // Interpolated text, for example "onlineState = <enum name> | result =
            // <result.ToString()> | ".
            var messageText = $"onlineState = {onlineState} | result = {result} | ";

            // Reached only when the token was not cancelled at either check. Each listed status
            // gets one report.
            switch (result.Status)
            {
                case SetOnlineStateResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Message_OnlineState, true, false, false, messageText);
                    break;

                case SetOnlineStateResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Message_OnlineState, true, false, false, messageText);
                    break;

                case SetOnlineStateResultCode.SetOnlineStateSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.Message_OnlineState, messageText);
                    break;

                case SetOnlineStateResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Message_OnlineState, false, messageText);
                    break;

                case SetOnlineStateResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Message_OnlineState, false, false, messageText);
                    break;

                case SetOnlineStateResultCode.SetOnlineStateFailed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Message_OnlineState, SiEStringResource.Message_OnlineStateFailed, true, true, LogType.Error, false, false, messageText);
                    break;
            }

            // The mapped server result. Only the two cancellation paths above return a freshly
            // built unknown result instead.
            return result;
        }
        #endregion Message
    }
}
