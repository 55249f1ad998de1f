namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Contains all methods necessary for chat and notification handling of the specific portal client
    /// </summary>
    public interface IMessageData
    {
        /// <summary>
        /// Sends a new text message from the chat client to the chat server.
        /// Method call is asynchronous. This method needs a valid user session.<br />
        /// </summary>
        /// <param name="message"><see cref="ChatMessage"/> <b>MessageText attribute may not be empty.</b></param>
        /// <returns><see cref="SendMessageResult" /> result</returns>
        Task<SendMessageResult> SendMessageAsync(ChatMessage message, Guid clientIdentificationId);

        /// <summary>
        /// Sends an isolated chat message including the file which must be uploaded to the portal server.
        /// Method call is asynchronous. This method needs a valid user session.<br />
        /// Call <see cref="AddMessageFileAsync(Evvovik.PortalClient.Domain.Model.Order, Evvovik.PortalClient.Domain.Model.File)"/> first to upload the required file.
        /// </summary>
        /// <param name="clientIdentificationId"><see cref="Guid"/> For each message the chat client has to create a new unique <see cref="Guid"/> in order to identify 
        /// the message when the SendMessageAsyncCallback method is invoked in async manner.</param>
        /// <returns>SendMessageResult</returns>
        Task<SendMessageResult> SendFileMessageAsync(Guid messageId, Guid clientIdentificationId);

        /// <summary>
        /// Adds attached file for a file message (<see cref="MessageType.File">MessageType.File</see>).
        /// Method call is asynchronous. This method needs a valid user session.
        /// </summary>
        /// <param name="order"><see cref="Order"> Order</see> context of <see cref="ChatMessage">message</see> </param>
        /// <param name="file"><see cref="File">File</see> to be added</param>
        /// <returns>AddFileResult</returns>
        Task<AddFileResult> AddMessageFileAsync(Order order, Model.File file);

        /// <summary>
        /// Requests chat history from the central portal server.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested ChatOrderCollection does not contain entries in ChatOrders, the TotalCount property is set with correct value.</param>
        /// <param name="pageIndex">index of requested page (result only contains resultsPerPage entries )</param>
        /// <param name="resultsPerPage">number of entries per page</param>
        /// <param name="orderBy">This parameter requests a specific sorting for the resulting ChatOrder entries.<br />
        /// Possible values: OrderDate, OrderNumber, etc.
        /// <br />
        /// Please see ChatOrder documentation for a complete list of possible sorting fields.
        /// </param>
        /// <param name="sortDirection">ascending or descending</param>
        /// <param name="whereFilter">a list of <see cref="WhereFilter">WhereFilters</see> used to filter the result</param>
        /// <returns>GetChatOrdersResult</returns>
        Task<GetChatOrdersResult> GetChatHistoryAsync(
            bool onlyTotalCount = false,
            int pageIndex = 0,
            int resultsPerPage = 30,
            string orderBy = "",
            SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null);

        /// <summary>
        /// Updates the chat's IsInHistory state on the central server<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="isInHistory">if true the chat will be archived otherwise it will be set to visible</param>
        /// <param name="chatId">the id of the chat</param>
        /// <returns>SetChatHistoryResult</returns>
        Task<SetChatHistoryResult> SetChatHistoryAsync(bool isInHistory, Guid chatId);

        /// <summary>
        /// Retrieves a MessagingUser object from the central portal server <br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="userId">the id of the requested user</param>
        /// <returns>GetMessagingUserResult</returns>
        Task<GetMessagingUserResult> GetMessagingUserAsync(Guid userId);

        /// <summary>
        /// Retrieves a ChatOrderCollection object from the central portal server<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested chat does not contain entries in ChatOrders, only the TotalCount property correctly set</param>
        /// <returns>a result object</returns>
        Task<GetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(bool onlyTotalCount = false);

        /// <summary>
        /// Requests <see cref="ChatMessage" /> object from the central portal server.
        /// This method needs a valid user session.
        /// </summary>
        /// <returns><see cref="GetMessageResult" /> result</returns>
        Task<GetMessageResult> GetMessageAsync(Guid messageId);

        /// <summary>
        /// Adds an additional file to the order.
        /// </summary>
        /// <param name="orderId">the id of the order</param>
        /// <param name="fileName">the filename of the file to add</param>
        /// <param name="filePath">the filepath of the file to add</param>
        /// <param name="fileSize">the filesize of the file to add</param>
        /// <param name="fileDate">the date of the file to add</param>
        /// <param name="checksum">the checksum of the file</param>
        Task<AddFileResult> AddMessageFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);

        /// <summary>
        /// Request a chat object from the portal server by the given order id
        /// </summary>
        /// <param name="orderId">the order to which the chat belongs</param>
        Task<GetChatResult> GetChatByOrderAsync(Guid orderId);

        /// <summary>
        /// Retrieves a ChatOrderCollection object from the central portal server<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested chat does not contain entries in ChatOrders, only the TotalCount property correctly set</param>
        /// <param name="pageIndex">index of requested page</param> 
        /// <param name="resultsPerPage">number of entries per page</param>
        /// <param name="orderBy">This parameter requests a specific sorting for the resulting NotificationOrder entries.<br />
        /// Possible values: OrderDate, OrderNumber, etc.
        /// <br />
        /// Please see NotificationOrder documentation for a complete list of possible sorting fields.
        /// </param>
        /// <param name="sortDirection">ascending or descending</param>
        /// <param name="whereFilter">a list of <see cref="WhereFilter">WhereFilters</see> used to filter the result</param>
        /// <returns>a result object</returns>
        Task<GetChatOrdersResult> GetPurchaserChatsAsync(
            bool onlyTotalCount = false,
            int pageIndex = 0,
            int resultsPerPage = 30,
            string orderBy = "",
            SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null);

        /// <summary>
        /// Requests <see cref="ChatOrder" /> object from the portal server which must be an InLabOrder.
        /// You can request the embedded order lateron written in ChatOrder.Order
        /// This method needs a valid user session.
        /// </summary>
        /// <returns>GetChatResult</returns>
        Task<GetChatResult> GetChatAsync(Guid chatId);

        /// <summary>
        /// Retrieves a notification list from the portal server.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested Notification does not contain entries in Notifications, the TotalCount property is set with correct value.</param>
        /// <param name="pageIndex">index of requested page (result only contains resultsPerPage entries )</param>
        /// <param name="resultsPerPage">number of entries per page</param>
        /// <param name="orderBy">This parameter requests a specific sorting for the resulting NotificationOrder entries.<br />
        /// Possible values: OrderDate, OrderNumber, etc.
        /// <br />
        /// Please see NotificationOrder documentation for a complete list of possible sorting fields.
        /// </param>
        /// <param name="sortDirection">ascending or descending</param>
        /// <param name="whereFilter">a list of <see cref="WhereFilter">WhereFilters</see> used to filter the result</param>
        /// <returns>GetChatMessageListResult</returns>
        Task<GetChatMessageListResult> GetNotificationListAsync(
            bool onlyTotalCount = false,
            int pageIndex = 0,
            int resultsPerPage = 30,
            string orderBy = "",
            SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null);

        /// <summary>
        /// Updates the chat's HasBeenSeenByUser state on the central server<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="chatId">the id of the chat</param>
        /// <returns>SetChatReadStateResult</returns>
        Task<SetChatReadStateResult> SetUserHasSeenChatAsync(Guid chatId);

        /// <summary>
        /// Requests a chat of new credit request orders order object from the portal server.<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested GetChatOrdersResult does not contain entries in ChatOrders, the TotalCount property is set with correct value.</param>
        /// <param name="pageIndex">index of requested page (result only contains resultsPerPage entries )</param>
        /// <param name="resultsPerPage">number of entries per page</param>
        /// <param name="orderBy">This parameter requests a specific sorting for the resulting ChatOrder entries.<br />
        /// Possible values: OrderDate, OrderNumber, etc.
        /// <br />
        /// Please see ChatOrder documentation for a complete list of possible sorting fields.
        /// </param>
        /// <param name="sortDirection">ascending or descending</param>
        /// <returns>a result object</returns>
        Task<GetChatOrdersResult> GetNewlyReceivedInLabChatsAsync(
            bool onlyTotalCount = false,
            int pageIndex = 0,
            int resultsPerPage = 30,
            string orderBy = "",
            SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null);

        /// <summary>
        /// Retrieves a GetChatOrdersResult object from the central portal server<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested chat does not contain entries in ChatOrders, only the TotalCount property correctly set</param>
        /// <param name="pageIndex">index of requested page</param> 
        /// <param name="resultsPerPage">number of entries per page</param>
        /// <param name="orderBy">This parameter requests a specific sorting for the resulting NotificationOrder entries.<br />
        /// Possible values: OrderDate, OrderNumber, etc.
        /// <br />
        /// Please see NotificationOrder documentation for a complete list of possible sorting fields.
        /// </param>
        /// <param name="sortDirection">ascending or descending</param>
        /// <param name="whereFilter">a list of <see cref="WhereFilter">WhereFilters</see> used to filter the result</param>
        /// <returns>a result object</returns>
        Task<GetChatOrdersResult> GetCurrentUserChatsAsync(
            bool onlyTotalCount = false,
            int pageIndex = 0,
            int resultsPerPage = 30,
            string orderBy = "",
            SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null);

        /// <summary>
        /// Retrieves a ChatOrderCollection object from the central portal server<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="userRole">the user role to determine whether to retrieve orders for dentist or lab</param>
        /// <param name="onlyTotalCount">If true the requested chat does not contain entries in ChatOrders, only the TotalCount property correctly set</param>
        /// <param name="pageIndex">index of requested page</param> 
        /// <param name="resultsPerPage">number of entries per page</param>
        /// <param name="orderBy">This parameter requests a specific sorting for the resulting NotificationOrder entries.<br />
        /// Possible values: OrderDate, OrderNumber, etc.
        /// <br />
        /// Please see NotificationOrder documentation for a complete list of possible sorting fields.
        /// </param>
        /// <param name="sortDirection">ascending or descending</param>
        /// <param name="whereFilter">a list of <see cref="WhereFilter">WhereFilters</see> used to filter the result</param>
        /// <returns>a result object</returns>
        Task<GetChatOrdersResult> GetCompanyChatsAsync(
            UserRole userRole,
            bool onlyTotalCount = false,
            int pageIndex = 0,
            int resultsPerPage = 30,
            string orderBy = "",
            SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null);

        /// <summary>
        /// Retrieves a <see cref="GetUnreadMessagesResult">GetUnreadMessagesResult</see> object from the central portal server.<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="onlyTotalCount">If true the requested GetUnreadMessagesResult does not contain entries in ChatMessages, the TotalCount property is set with correct value.</param>
        /// <returns>a <seealso cref="GetUnreadMessagesResult">GetUnreadMessagesResult</seealso> object</returns>
        Task<GetUnreadMessagesResult> GetUnreadMessagesAsync(bool onlyTotalCount);

        /// <summary>
        /// Retrieves current online state of a company<br />
        /// This method needs a valid user session.
        /// </summary>
        /// <param name="companyId">unique id of the company the online state has to be requested</param>
        /// <returns>GetOnlineStateResult</returns>
        Task<GetOnlineStateResult> GetCompanyOnlineStateAsync(Guid companyId);

        /// <summary>
        /// Changes the online state of the user<br />
        /// This method needs a valid user session.<br />
        /// </summary>
        /// <param name="onlineState"><see cref="Evvovik.PortalClient.Domain.Model.Enum.OnlineStates">Possible states</see>. OnlineStates.Online is not allowed!</param>
        /// <returns>SetOnlineStateResult</returns>
        Task<SetOnlineStateResult> SetOnlineStateAsync(OnlineStates onlineState);

        /// <summary>
        /// Takes no arguments and returns nothing, so a caller gets no outcome from it.
        /// </summary>
        void Abort();

        /// <summary>
        /// Synchronous and returns nothing. Calls made afterwards depend on the implementation.
        /// </summary>
        void Close();
    }
}
