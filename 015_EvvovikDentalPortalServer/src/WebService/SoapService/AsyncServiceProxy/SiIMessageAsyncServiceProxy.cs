/*
 * Exposes the chat, messaging, subscription and online-state operations of a remote WCF service as
 * task-returning calls. It derives from ClientBase and forwards each method to base.Channel with
 * its arguments unchanged and in the same order. The constructors only decide how the endpoint is
 * found: from configuration, by configuration name, with an overriding address, or from an
 * explicit binding and address. The channel is the one piece of state all calls share, so a single
 * proxy instance sends every call over the same channel until it is closed or faults.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// The ClientBase type argument and the implemented interface are the same contract, which is
    /// what lets base.Channel expose exactly these operations; changing one without the other
    /// breaks every forwarding call.
    /// </summary>
    public class SiIMessageAsyncServiceProxy : System.ServiceModel.ClientBase<SiIMessageAsync>, SiIMessageAsync
    {
        /// <summary>
        /// Takes the endpoint for this contract from the application configuration; ClientBase
        /// throws if configuration has no endpoint for the contract or has more than one.
        /// </summary>
        public SiIMessageAsyncServiceProxy()
        {
        }

        /// <summary>
        /// Picks the configuration endpoint element by its name and takes both binding and address
        /// from that entry.
        /// </summary>
        public SiIMessageAsyncServiceProxy(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Keeps the named entry's binding and behaviours but replaces its address with this
        /// string, which must parse as an absolute URI.
        /// </summary>
        public SiIMessageAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Same as the string overload, but the EndpointAddress can also carry an identity and
        /// headers along with the URI.
        /// </summary>
        public SiIMessageAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint entirely in code, so no configuration entry is needed for this
        /// constructor.
        /// </summary>
        public SiIMessageAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Paging, sort and filter values pass through unchecked, so any range rule on pageIndex,
        /// resultsPerPage or orderBy is up to the service; the task comes straight from the channel
        /// and is not awaited here, so faults surface where the caller awaits it.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetChatHistoryAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            // Reading Channel creates the channel on first use and opens it implicitly on the
            // first call; later calls reuse it, and after a fault the proxy must be aborted and
            // replaced rather than called again.
            return base.Channel.GetChatHistoryAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetMessagingUserResult> GetMessagingUserAsync(System.Guid userId, System.Guid sessionId)
        {
            return base.Channel.GetMessagingUserAsync(userId, sessionId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetMessageResult> GetMessageAsync(System.Guid messageId, System.Guid sessionId)
        {
            return base.Channel.GetMessageAsync(messageId, sessionId);
        }

        /// <summary>
        /// Size, date and checksum are sent exactly as given; the proxy never reads the file at
        /// filePath or computes a checksum, so the caller must supply values that match the file.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddFileResult> AddMessageFileWithOrderReferenceAsync(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum, System.Guid orderId)
        {
            return base.Channel.AddMessageFileWithOrderReferenceAsync(sessionId, fileName, filePath, fileSize, fileDate, checksum, orderId);
        }

        /// <summary>
        /// Takes messageId in second position instead of a trailing orderId, so positional callers
        /// moving between the two file calls must reorder their arguments.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddFileResult> AddMessageFileAsync(System.Guid sessionId, System.Guid messageId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum)
        {
            return base.Channel.AddMessageFileAsync(sessionId, messageId, fileName, filePath, fileSize, fileDate, checksum);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatResult> GetChatByOrderAsync(System.Guid orderId, System.Guid sessionId)
        {
            return base.Channel.GetChatByOrderAsync(orderId, sessionId);
        }

        /// <summary>
        /// Has the same parameters and result type as the history, lab and current-user chat lists,
        /// so a caller can swap among the four without touching its arguments.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetDentistChatsAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetDentistChatsAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatResult> GetChatAsync(System.Guid chatId, System.Guid sessionId)
        {
            return base.Channel.GetChatAsync(chatId, sessionId);
        }

        /// <summary>
        /// Subscribe and unsubscribe both take user, then chat, then session; all three are Guids,
        /// so swapped identifiers still compile and only the service can notice.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSubscribeUserToChatResult> SubscribeUserToChatAsync(System.Guid userUid, System.Guid chatUid, System.Guid sessionId)
        {
            return base.Channel.SubscribeUserToChatAsync(userUid, chatUid, sessionId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUnsubscribeUserFromChatResult> UnsubscribeUserFromChatAsync(System.Guid userUid, System.Guid chatUid, System.Guid sessionId)
        {
            return base.Channel.UnsubscribeUserFromChatAsync(userUid, chatUid, sessionId);
        }

        /// <summary>
        /// Follows the same argument order as the user variant, with the customer identifier in
        /// place of the user one.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSubscribeCustomerToChatResult> SubscribeCustomerToChatAsync(System.Guid customerId, System.Guid chatUid, System.Guid sessionId)
        {
            return base.Channel.SubscribeCustomerToChatAsync(customerId, chatUid, sessionId);
        }

        /// <summary>
        /// Uses the same paging, sort and filter arguments as the chat lists but returns a
        /// message-list result rather than a chat-order result.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatMessageListResult> GetNotificationListAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetNotificationListAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Unlike the chat getters, sessionId comes first here and chatId last; with only Guid
        /// parameters, a wrong order is not caught when compiling.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetChatHistoryResult> SetChatHistoryAsync(System.Guid sessionId, bool isInHistory, System.Guid chatId)
        {
            return base.Channel.SetChatHistoryAsync(sessionId, isInHistory, chatId);
        }

        /// <summary>
        /// Passes onlyTotalCount through unchanged; the proxy adds no paging of its own.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(System.Guid sessionId, bool onlyTotalCount)
        {
            return base.Channel.GetChatsWithUnreadMessagesAsync(sessionId, onlyTotalCount);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetNicknameResult> SetNicknameAsync(System.Guid sessionId, string nickname)
        {
            return base.Channel.SetNicknameAsync(sessionId, nickname);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetUnreadMessagesResult> GetUnreadMessagesAsync(System.Guid sessionId, bool onlyTotalCount)
        {
            return base.Channel.GetUnreadMessagesAsync(sessionId, onlyTotalCount);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetLabChatsAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetLabChatsAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetCurrentUserChatsAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetCurrentUserChatsAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetChatReadStateResult> SetUserHasSeenChatAsync(System.Guid sessionId, System.Guid chatId)
        {
            return base.Channel.SetUserHasSeenChatAsync(sessionId, chatId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetOnlineStateResult> GetCustomerOnlineStateAsync(System.Guid sessionId, System.Guid customerId)
        {
            return base.Channel.GetCustomerOnlineStateAsync(sessionId, customerId);
        }

        /// <summary>
        /// The message object is serialized as it stands; nothing here fills in or checks its
        /// fields before sending.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult> SendMessageAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsChatMessage message, System.Guid clientIdentificationId)
        {
            return base.Channel.SendMessageAsync(sessionId, message, clientIdentificationId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult> UnsubscribeAsync(System.Guid sessionId, System.Guid clientId)
        {
            return base.Channel.UnsubscribeAsync(sessionId, clientId);
        }

        /// <summary>
        /// Puts messageId before sessionId, the reverse of the order used by most other calls in
        /// this proxy.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult> SendFileMessageAsync(System.Guid messageId, System.Guid sessionId, System.Guid clientIdentificationId)
        {
            return base.Channel.SendFileMessageAsync(messageId, sessionId, clientIdentificationId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult> SetOnlineStateAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState)
        {
            return base.Channel.SetOnlineStateAsync(sessionId, onlineState);
        }
    }
}
