using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Contract for chat, messages and online state. The list calls share one paging scheme:
    /// pageIndex is 0-based, resultsPerPage of 0 or less returns everything, and onlyTotalCount
    /// returns only the count. For example, pageIndex 2 with 20 per page asks for results 41 to 60.
    /// clientIdentificationId identifies the client to the server and is separate from the session
    /// id. The argument order differs between calls. SendFileMessageAsync, GetMessagingUserAsync,
    /// GetMessageAsync, GetChatByOrderAsync and GetChatAsync take their own id before the session
    /// id, while the other calls take the session id first. These are all Guids, so swapped
    /// arguments still compile. Only SetOnlineStateAsync can be cancelled.
    /// </summary>
    public interface IMessageRepository
    {
        /// <summary>
        /// Sends a message
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="message">message to send</param>
        /// <param name="clientIdentificationId">session id used for server identification of the client</param>
        /// <returns>Response <see cref="SendMessageResult"/></returns>
        Task<SendMessageResult> SendMessageAsync(Guid sessionId, ChatMessage message, Guid clientIdentificationId);


        /// <summary>
        /// Sends a message
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="messageId">message to send</param>
        Task<SendMessageResult> SendFileMessageAsync(Guid messageId, Guid sessionId, Guid clientIdentificationId);

        /// <summary>
        /// Returns a Chat history object ordered by last message.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <param name="pageIndex">current page (0-based)</param>
        /// <param name="resultsPerPage">number of results per page (less or equal 0 to return all results)</param>
        /// <param name="orderBy">Name of the property to order the results by</param>
        /// <param name="sortDirection">Sort direction</param>
        /// <param name="whereFilter">Where filter</param>
        ///<param name="role">Role to be used for query</param> 
        /// <returns>Response <see cref="GetChatOrdersResult"/></returns>
        Task<GetChatOrdersResult> GetChatHistoryAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex,
                                                 int resultsPerPage, string orderBy, SortDirection sortDirection,
                                                 List<WhereFilter> whereFilter, UserRole role);

        /// <summary>
        /// Sets Chat History
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="isInHistory">set value</param>
        /// <param name="chatId">chat id</param>
        /// <returns>Response <see cref="SetChatHistoryResult"/></returns>
        Task<SetChatHistoryResult> SetChatHistoryAsync(Guid sessionId, bool isInHistory, Guid chatId);


        /// <summary>
        /// Gets a user
        /// </summary>
        /// <param name="userId">user id</param>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <returns>Response <see cref="GetMessagingUserResult"/></returns>
        Task<GetMessagingUserResult> GetMessagingUserAsync(Guid userId, Guid sessionId, string baseAddress);


        /// <summary>
        /// Get Chats with unread messages for current user
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <returns>Response <see cref="GetChatsWithUnreadMessagesResult"/></returns>
        Task<GetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(Guid sessionId, bool onlyTotalCount);

        /// <summary>
        /// Gets a Message
        /// </summary>
        /// <param name="messageId">user id</param>
        /// <param name="sessionId">session id used for user identification</param>
        Task<GetMessageResult> GetMessageAsync(Guid messageId, Guid sessionId);

        /// <summary>
        /// Add a file to the message
        /// </summary>
        /// <param name="sessionId">Session id used for user identification</param
        /// <param name="orderId">Order id for which the restoration should be added to</param>
        /// <param name="fileName">Name of the file</param>
        /// <param name="filePath">File path</param>
        /// <param name="fileSize">Size of the file</param>
        /// <param name="fileDate">Date of the file</param>
        /// <param name="checksum">Checksum of the file</param>
        /// <returns>Response <see cref="AddFileResult"/></returns>
        Task<AddFileResult> AddMessageFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath,
                                               Int64 fileSize, DateTime fileDate, string checksum);

        /// <summary>
        /// Gets the chat for a single order
        /// </summary>
        /// <param name="orderId">order id used for identification</param>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <returns>Response <see cref="GetChatResult"/></returns>
        Task<GetChatResult> GetChatByOrderAsync(Guid orderId, Guid sessionId, string baseAddress);

        /// <summary>
        /// Returns a list of chat orders.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <param name="pageIndex">current page (0-based)</param>
        /// <param name="resultsPerPage">mumber of results per page (less or equal 0 to return all results)</param>
        /// <param name="orderBy">Name of the property to order the results by</param>
        /// <param name="sortDirection">Sort direction</param>
        /// <param name="whereFilter">Where filter</param>
        /// <param name="role">Role to be used for query</param>
        /// <returns>Response <see cref="GetChatOrdersResult"/></returns>
        Task<GetChatOrdersResult> GetCompanyChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex,
                                                  int resultsPerPage, string orderBy, SortDirection sortDirection,
                                                  List<WhereFilter> whereFilter, UserRole role);

        /// <summary>
        /// Gets a chat
        /// </summary>
        /// <param name="chatId">chat id</param>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        Task<GetChatResult> GetChatAsync(Guid chatId, Guid sessionId, string baseAddress);

        /// <summary>
        /// Returns a list of ChatMessage orders.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <param name="pageIndex">current page (0-based)</param>
        /// <param name="resultsPerPage">number of results per page (less or equal 0 to return all results)</param>
        /// <param name="orderBy">Name of the property to order the results by</param>
        /// <param name="sortDirection">Sort direction</param>
        /// <param name="whereFilter">Where filter</param>
        /// <returns>Response <see cref="GetChatMessageListResult"/></returns>
        Task<GetChatMessageListResult> GetNotificationListAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage,
                                                   string orderBy, SortDirection sortDirection,
                                                   List<WhereFilter> whereFilter);

        /// <summary>
        /// Changes the read status of a chat.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="chatId">chat id</param>
        /// <returns>Response <see cref="SetChatReadStateResult"/></returns>
        Task<SetChatReadStateResult> SetUserHasSeenChatAsync(Guid sessionId, Guid chatId);

        /// <summary>
        /// Returns a list of newly received inlab chat orders.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <param name="pageIndex">current page (0-based)</param>
        /// <param name="resultsPerPage">mumber of results per page (less or equal 0 to return all results)</param>
        /// <param name="orderBy">Name of the property to order the results by</param>
        /// <param name="sortDirection">Sort direction</param>
        /// <param name="whereFilter">Where filter</param>
        /// <returns>Response <see cref="GetChatOrdersResult"/></returns>
        Task<GetChatOrdersResult> GetNewlyReceivedInLabChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex,
                                                            int resultsPerPage, string orderBy, SortDirection sortDirection,
                                                            List<WhereFilter> whereFilter);

        /// <summary>
        /// Returns a list of chat orders.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <param name="pageIndex">current page (0-based)</param>
        /// <param name="resultsPerPage">mumber of results per page (less or equal 0 to return all results)</param>
        /// <param name="orderBy">Name of the property to order the results by</param>
        /// <param name="sortDirection">Sort direction</param>
        /// <param name="whereFilter">Where filter</param>
        /// <returns>Response <see cref="GetChatOrdersResult"/></returns>
        Task<GetChatOrdersResult> GetCurrentUserChatsAsync(Guid sessionId, string baseAddress, bool onlyTotalCount, int pageIndex,
                                                  int resultsPerPage, string orderBy, SortDirection sortDirection,
                                                  List<WhereFilter> whereFilter);

        /// <summary>
        /// Returns a list of Notifications with unread messages for current user
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <returns>Response <see cref="GetUnreadMessagesResult"/></returns>
        Task<GetUnreadMessagesResult> GetUnreadMessagesAsync(Guid sessionId, bool onlyTotalCount);

        /// <summary>
        /// Gets a dental lab online state
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="companyId">dental laboratory id</param>
        /// <returns>Response <see cref="GetOnlineStateResult"/></returns>
        Task<GetOnlineStateResult> GetCompanyOnlineStateAsync(Guid sessionId, Guid companyId);

        /// <summary>
        /// Gets a Message
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="onlineState">online state to set</param>
        Task<SetOnlineStateResult> SetOnlineStateAsync(Guid sessionId, OnlineStates onlineState, CancellationToken ct = default);

        /// <summary>
        /// Abort and Close take no session id and are the only synchronous members. They act on the
        /// repository itself, not on a portal session.
        /// </summary>
        void Abort();

        /// <summary>
        /// Companion to Abort that ends the repository's connection.
        /// </summary>
        void Close();

    }
}
