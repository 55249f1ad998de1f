/*
 * Client-side WCF proxy for the SiIMessage contract, covering chat lists, single chats and
 * messages, chat subscriptions, message files, read and online state, nicknames and sending
 * messages. Constructors hand the endpoint choice to ClientBase. Each method forwards its
 * arguments in the same order to base.Channel and returns the reply object unchanged. The argument
 * order is not uniform across operations: some take sessionId first and others take it last.
 * Because most arguments are Guids, a wrong order still compiles. Channel errors propagate to the
 * caller, and a faulted proxy must be replaced.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    /// <summary>
    /// Implements SiIMessage by forwarding only; it holds no state of its own beyond what
    /// ClientBase keeps for the channel.
    /// </summary>
    public class SiIMessageServiceProxy : System.ServiceModel.ClientBase<SiIMessage>, SiIMessage
    {
        public SiIMessageServiceProxy()
        {
        }

        public SiIMessageServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIMessageServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIMessageServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIMessageServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Shares its parameter list with GetDentistChats, GetLabChats, GetCurrentUserChats and
        /// GetNotificationList. Filter lists are forwarded as given, including null.
        /// </summary>
        public wsGetChatOrdersResult GetChatHistory(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetChatHistory(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// sessionId is the second argument here, after userId. Since both are Guids, swapping them
        /// compiles silently.
        /// </summary>
        public wsGetMessagingUserResult GetMessagingUser(Guid userId, Guid sessionId)
        {
            return base.Channel.GetMessagingUser(userId, sessionId);
        }

        /// <summary>
        /// Same order as GetMessagingUser: messageId first, sessionId second.
        /// </summary>
        public wsGetMessageResult GetMessage(Guid messageId, Guid sessionId)
        {
            return base.Channel.GetMessage(messageId, sessionId);
        }

        /// <summary>
        /// Differs from AddMessageFile by taking orderId, as its last argument, instead of a
        /// messageId after sessionId. The file metadata (name, path, size, date, checksum) is sent
        /// as given, with no check that it matches any file.
        /// </summary>
        public wsAddFileResult AddMessageFileWithOrderReference(Guid sessionId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum, Guid orderId)
        {
            return base.Channel.AddMessageFileWithOrderReference(sessionId, fileName, filePath, fileSize, fileDate, checksum, orderId);
        }

        public wsAddFileResult AddMessageFile(Guid sessionId, Guid messageId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            return base.Channel.AddMessageFile(sessionId, messageId, fileName, filePath, fileSize, fileDate, checksum);
        }

        /// <summary>
        /// orderId comes before sessionId, as in GetChat below.
        /// </summary>
        public wsGetChatResult GetChatByOrder(Guid orderId, Guid sessionId)
        {
            return base.Channel.GetChatByOrder(orderId, sessionId);
        }

        public wsGetChatOrdersResult GetDentistChats(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetDentistChats(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public wsGetChatResult GetChat(Guid chatId, Guid sessionId)
        {
            return base.Channel.GetChat(chatId, sessionId);
        }

        /// <summary>
        /// All three arguments are Guids with sessionId last, so the order userUid, chatUid,
        /// sessionId must be kept; a mix-up compiles without warning.
        /// </summary>
        public wsSubscribeUserToChatResult SubscribeUserToChat(Guid userUid, Guid chatUid, Guid sessionId)
        {
            return base.Channel.SubscribeUserToChat(userUid, chatUid, sessionId);
        }

        /// <summary>
        /// Mirrors SubscribeUserToChat with the same argument order.
        /// </summary>
        public wsUnsubscribeUserFromChatResult UnsubscribeUserFromChat(Guid userUid, Guid chatUid, Guid sessionId)
        {
            return base.Channel.UnsubscribeUserFromChat(userUid, chatUid, sessionId);
        }

        /// <summary>
        /// Takes a customerId where SubscribeUserToChat takes a user id; the sessionId is still
        /// last.
        /// </summary>
        public wsSubscribeCustomerToChatResult SubscribeCustomerToChat(Guid customerId, Guid chatUid, Guid sessionId)
        {
            return base.Channel.SubscribeCustomerToChat(customerId, chatUid, sessionId);
        }

        public wsGetChatMessageListResult GetNotificationList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetNotificationList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        /// <summary>
        /// isInHistory sits between sessionId and chatId. The same call sets the flag to true or
        /// false.
        /// </summary>
        public wsSetChatHistoryResult SetChatHistory(Guid sessionId, bool isInHistory, Guid chatId)
        {
            return base.Channel.SetChatHistory(sessionId, isInHistory, chatId);
        }

        /// <summary>
        /// With onlyTotalCount the caller asks only for a count. The flag is forwarded unchanged,
        /// and the proxy does not interpret the reply.
        /// </summary>
        public wsGetChatsWithUnreadMessagesResult GetChatsWithUnreadMessages(Guid sessionId, bool onlyTotalCount)
        {
            return base.Channel.GetChatsWithUnreadMessages(sessionId, onlyTotalCount);
        }

        public wsSetNicknameResult SetNickname(Guid sessionId, string nickname)
        {
            return base.Channel.SetNickname(sessionId, nickname);
        }

        public wsGetUnreadMessagesResult GetUnreadMessages(Guid sessionId, bool onlyTotalCount)
        {
            return base.Channel.GetUnreadMessages(sessionId, onlyTotalCount);
        }

        public wsGetChatOrdersResult GetLabChats(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetLabChats(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public wsGetChatOrdersResult GetCurrentUserChats(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetCurrentUserChats(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Returns wsSetChatReadStateResult even though the operation name speaks of "seen".
        /// </summary>
        public wsSetChatReadStateResult SetUserHasSeenChat(Guid sessionId, Guid chatId)
        {
            return base.Channel.SetUserHasSeenChat(sessionId, chatId);
        }

        public wsGetOnlineStateResult GetCustomerOnlineState(Guid sessionId, Guid customerId)
        {
            return base.Channel.GetCustomerOnlineState(sessionId, customerId);
        }

        /// <summary>
        /// clientIdentificationId is forwarded alongside the message object. The message itself is
        /// serialized by the channel, so its type must stay serializable for the contract.
        /// </summary>
        public wsSendMessageResult SendMessage(Guid sessionId, wsChatMessage message, Guid clientIdentificationId)
        {
            return base.Channel.SendMessage(sessionId, message, clientIdentificationId);
        }

        /// <summary>
        /// Takes clientId, the same kind of value SendMessage passes as clientIdentificationId, but
        /// nothing here links the two.
        /// </summary>
        public wsUnsubscriptionResult Unsubscribe(Guid sessionId, Guid clientId)
        {
            return base.Channel.Unsubscribe(sessionId, clientId);
        }

        /// <summary>
        /// Unlike SendMessage, messageId comes first and sessionId second, and no message object is
        /// sent.
        /// </summary>
        public wsSendMessageResult SendFileMessage(Guid messageId, Guid sessionId, System.Guid clientIdentificationId)
        {
            return base.Channel.SendFileMessage(messageId, sessionId, clientIdentificationId);
        }

        /// <summary>
        /// onlineState is forwarded as an enum value with no validation in the proxy.
        /// </summary>
        public wsSetOnlineStateResult SetOnlineState(Guid sessionId, wsOnlineStates onlineState)
        {
            return base.Channel.SetOnlineState(sessionId, onlineState);
        }

    }
}
