using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Unity;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Data class for messages
    /// </summary>
    public class MessageData : IMessageData
    {
        private readonly IMessageRepository repository;
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Used only by AddMessageFileAsync(Order, File), which reports its failures here instead
        /// of throwing.
        /// </summary>
        private readonly IMessageHandler messageHandler;
        /// <summary>
        /// Injected under the Unity name "RestBaseAddress" and passed unchanged to the repository
        /// calls that build chat or user results.
        /// </summary>
        private readonly string baseAddress;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="messageRepository">the message repository</param>
        /// <param name="runtimeData">the actual runtime data</param>
        /// <param name="messageHandler">the portal client message handler</param>
        /// <param name="restBaseAddress">rest base address</param>
        public MessageData(IMessageRepository messageRepository, IRuntimeData runtimeData, IMessageHandler messageHandler, [Dependency("RestBaseAddress")]string restBaseAddress)
        {
            repository = messageRepository;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
            baseAddress = restBaseAddress;
        }

        /// <summary>
        /// Sends a message.
        /// </summary>
        /// <param name="message">The message which will be send.</param>
        /// <param name="clientIdentificationId">The client identification id.</param>
        /// <returns>The result of the operation.</returns>
        virtual public async Task<SendMessageResult> SendMessageAsync(ChatMessage message, Guid clientIdentificationId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }
            
            // Only null is rejected. An empty clientIdentificationId is accepted here, unlike in
            // SendFileMessageAsync.
            if (message == null)
            {
                throw new ArgumentException("message is null");
            }

            var retVal = await repository.SendMessageAsync(runtimeData.SessionId, message, clientIdentificationId);

            return retVal;
        }

        /// <summary>
        /// Sends a chat message with files.
        /// </summary>
        /// <param name="messageId">the id of the chat message that has been added using AddMessageFile()</param>
        /// <param name="clientIdentificationId">The client identification id.</param>
        virtual public async Task<SendMessageResult> SendFileMessageAsync(Guid messageId, Guid clientIdentificationId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }
            
            // The message id is expected to come from an earlier AddMessageFileAsync call; only
            // the empty value is caught here.
            if (messageId == Guid.Empty)
            {
                throw new ArgumentException("messageId is empty");
            }

            if (clientIdentificationId == Guid.Empty)
            {
                throw new ArgumentException("clientIdentificationId is empty");
            }

            // The argument order differs from SendMessageAsync: the message id comes first and the
            // session id second.
            var retVal = await repository.SendFileMessageAsync(messageId, runtimeData.SessionId, clientIdentificationId);

            return retVal;
        }

        /// <summary>
        /// Adds a chat file to a chat message.
        /// </summary>
        /// <param name="order">The order to which the file will be attached.</param>
        /// <param name="file">The file.</param>
        public async Task<AddFileResult> AddMessageFileAsync(Order order, File file)
        {
            // This overload does not check the session or repository itself. The overload it calls
            // does, but its exceptions are caught below and passed to the message handler, so a
            // missing session shows only as a result that is not FileAdded.
            if (order == null)
            {
                throw new ArgumentException("order is null");
            }

            if (file == null)
            {
                throw new ArgumentException("chat file is null");
            }
            
            // Only ChatAttachment files are accepted; other file types take a different upload
            // path.
            if (file.FileType != FileType.ChatFile)
            {
                throw new ArgumentException("file is not an chat file");
            }

            // determine checksum which will be needed at downloading the file
            file.Checksum = Md5HashHelper.GetMd5Hash(file.LocalFileName);

            // This default result is returned unchanged if the file info or the upload fails, so
            // callers must check Status rather than expect an exception.
            AddFileResult retVal = new AddFileResult();
            FileInfo fileInfo = null;

            try
            {
                // FileInfo can throw on a malformed or too-long path. The error is logged and
                // fileInfo stays null, so no upload is attempted.
                fileInfo = new FileInfo(file.LocalFileName);
            }
            catch (Exception ex)
            {
                messageHandler.LogError($"Could not get file info for file {file.LocalFileName}", null);
                messageHandler.LogError(ex.GetBaseException().ToString(), null);
            }

            if (fileInfo != null)
            {
                // The state is set before the upload and not reset if it fails, so a failed file
                // stays in Transferring.
                file.CurrentFileState = FileState.Uploading;

                try
                {
                    // The length comes from disk. A zero-byte file makes the other overload throw,
                    // and the handler below catches that.
                    retVal = await AddMessageFileAsync(order.Uid, file.FileName, file.LocalFileName, fileInfo.Length, fileInfo.CreationTime, file.Checksum);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex);
                }

                // Only a FileAdded result records the server id and size and adds the file to the
                // order's additional files. Any other status leaves the order unchanged.
                if (retVal.Status == AddFileResultCode.AddFileSuccessful)
                {
                    file.Uid = retVal.FileId;
                    file.CurrentFileState = FileState.Uploading;
                    file.FileSize = fileInfo.Length;

                    order.OrderUploadInfo.AddAdditionalFile(file);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets a chat history.
        /// </summary>
        /// <param name="onlyTotalCount">Only total count</param>
        /// <param name="pageIndex">Requested result page (default = 0)</param>
        /// <param name="resultsPerPage">Results per page (default = 30)</param>
        /// <param name="orderBy">Order-by column (ascending)</param>
        /// <param name="sortDirection">Sorting direction</param>
        /// <param name="whereFilter">Where filter (AND combined filter fields)</param>
        /// <returns>list with chats</returns>
        virtual public async Task<GetChatOrdersResult> GetChatHistoryAsync(bool onlyTotalCount = false, int pageIndex = 0, int resultsPerPage = 30, string orderBy = "", SortDirection sortDirection = SortDirection.ascending, List<WhereFilter> whereFilter = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            // The role comes from the session, unlike GetCompanyChatsAsync, where the caller
            // passes it.
            var retVal = await repository.GetChatHistoryAsync(runtimeData.SessionId, baseAddress, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, runtimeData.UserRole);

            return retVal;
        }

        /// <summary>
        /// Sets a chat history.
        /// </summary>
        /// <param name="isInHistory">if set to <c>true</c> will be added to chat history</param>
        /// <param name="chatId">The chat id</param>
        /// <returns>SetChatHistoryResult</returns>
        virtual public async Task<SetChatHistoryResult> SetChatHistoryAsync(bool isInHistory, Guid chatId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }


            if (chatId == Guid.Empty)
            {
                throw new ArgumentException("chatId is empty");
            }

            // isInHistory picks the direction: true adds the chat to the history and false takes
            // it out.
            return await repository.SetChatHistoryAsync(runtimeData.SessionId, isInHistory, chatId);
        }

        /// <summary>
        /// Gets information about, portal user<br/>
        /// Currently supportet: online state.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>MessagingUser</returns>
        virtual public async Task<GetMessagingUserResult> GetMessagingUserAsync(Guid userId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            if (userId == Guid.Empty)
            {
                throw new ArgumentException("userId is empty");
            }

            // Here the user id comes before the session id, unlike most calls in this class.
            return await repository.GetMessagingUserAsync(userId,runtimeData.SessionId, baseAddress);
        }

        /// <summary>
        /// Gets a list of all chats with at least one unread message
        /// </summary>
        virtual public async Task<GetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(bool onlyTotalCount=false)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            // With onlyTotalCount true, only a count is expected in the result.
            return await repository.GetChatsWithUnreadMessagesAsync(runtimeData.SessionId, onlyTotalCount);
        }

        /// <summary>
        /// Gets the specified Message
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        virtual public async Task<GetMessageResult> GetMessageAsync(Guid messageId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            if (messageId == Guid.Empty)
            {
                throw new ArgumentException("messageId is empty");
            }

            return await repository.GetMessageAsync(messageId, runtimeData.SessionId);
        }

        /// <summary>
        /// Add a new message forlder with files.
        /// </summary>
        /// <param name="orderId">optional order id</param>
        /// <param name="fileName">the name of the file</param>
        /// <param name="filePath">the path to the file</param>
        /// <param name="fileSize">the size of the file</param>
        /// <param name="fileDate">the date of the file</param>
        /// <param name="checksum">the checksum of the file</param>
        virtual public async Task<AddFileResult> AddMessageFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            // File name, path and checksum must be non-empty. The order id may be empty, since it
            // is optional.
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }

            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath is null or empty");
            }

            // Only zero is rejected; a negative size passes this check.
            if (fileSize == 0)
            {
                throw new ArgumentException("fileSize is 0");
            }

            if (String.IsNullOrEmpty(checksum))
            {
                throw new ArgumentException("checksum is null or empty");
            }

            var retVal = await repository.AddMessageFileAsync(runtimeData.SessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);

            return retVal;
        }

        // Get chat by order
        virtual public async Task<GetChatResult> GetChatByOrderAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            // The order id and the chat id are different keys. GetChatAsync looks a chat up by its
            // own id.
            return await repository.GetChatByOrderAsync(orderId, runtimeData.SessionId, baseAddress);
        }

        /// <summary>
        /// Gets client chat.
        /// </summary>
        /// <param name="onlyTotalCount">Only return total count: true/false</param>
        /// <param name="pageIndex">Requested result page (default = 0)</param>
        /// <param name="resultsPerPage">Results per page (default = 30)</param>
        /// <param name="orderBy">Order-by column (ascending)</param>
        /// <param name="sortDirection">Sorting direction</param>
        /// <param name="whereFilter">Where filter (AND combined filter fields)</param>
        /// <returns>List with client chats</returns>
        virtual public async Task<GetChatOrdersResult> GetPurchaserChatsAsync(bool onlyTotalCount = false, int pageIndex = 0, int resultsPerPage = 30, string orderBy = "", SortDirection sortDirection = SortDirection.ascending, List<WhereFilter> whereFilter = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            // The role is fixed to Client whatever the session's role, so this is
            // GetCompanyChatsAsync for clients only.
            return await repository.GetCompanyChatsAsync(runtimeData.SessionId, baseAddress, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, UserRole.Purchaser);
        }

        /// <summary>
        /// Get Chat by Chat Id
        /// </summary>
        /// <param name="chatId">the chat id</param>
        /// <returns>GetChatResult</returns>
        virtual public async Task<GetChatResult> GetChatAsync(Guid chatId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }
            
            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            if (chatId == Guid.Empty)
            {
                throw new ArgumentException("chatId is empty");
            }

            return await repository.GetChatAsync(chatId, runtimeData.SessionId, baseAddress);
        }


        /// <summary>
        /// Gets messages which are relevant for notifications ("Newly completed order ( XY )" or "New file arrived for order ..."
        /// </summary>
        /// <param name="onlyTotalCount">Only total count</param>
        /// <param name="pageIndex">Requested result page (default = 0)</param>
        /// <param name="resultsPerPage">Results per page (default = 30)</param>
        /// <param name="orderBy">Order-by column (ascending)</param>
        /// <param name="sortDirection">Sorting direction</param>
        /// <param name="whereFilter">Where filter (AND combined filter fields)</param>
        /// <returns>List with messages</returns>
        virtual public async Task<GetChatMessageListResult> GetNotificationListAsync(bool onlyTotalCount = false, int pageIndex = 0, int resultsPerPage = 30, string orderBy = "", SortDirection sortDirection = SortDirection.ascending,
            List<WhereFilter> whereFilter = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            // This is the only paged query here that does not pass baseAddress to the repository.
            return await repository.GetNotificationListAsync(runtimeData.SessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Set the user has seen state of a chat.<br/>
        /// This is used to set the "new" status on chats, that were not loaded and received via signalR
        /// </summary>
        /// <param name="chatId">the chat id</param>
        /// <returns>SetChatReadStateResult</returns>
        virtual public async Task<SetChatReadStateResult> SetUserHasSeenChatAsync(Guid chatId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }
   
            if (chatId == Guid.Empty)
            {
                throw new ArgumentException("chatId is empty");
            }

            // This marks chats that arrived through signalR but were not loaded in a list as seen.
            return await repository.SetUserHasSeenChatAsync(runtimeData.SessionId, chatId);
        }

        /// <summary>
        /// Get all newly processed chats since last login.
        /// </summary>
        /// <param name="onlyTotalCount">Only total count</param>
        /// <param name="pageIndex">Requested result page (default = 0)</param>
        /// <param name="resultsPerPage">Results per page (default = 30)</param>
        /// <param name="orderBy">Order-by column (ascending)</param>
        /// <param name="sortDirection">Sorting direction</param>
        /// <param name="whereFilter">Where filter (AND combined filter fields)</param>
        /// <returns>GetChatOrdersResult</returns>
        virtual public async Task<GetChatOrdersResult> GetNewlyReceivedInLabChatsAsync(bool onlyTotalCount = false, int pageIndex = 0, int resultsPerPage = 30, string orderBy = "", SortDirection sortDirection = SortDirection.ascending, List<WhereFilter> whereFilter = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            return await repository.GetNewlyReceivedInLabChatsAsync(runtimeData.SessionId, baseAddress, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        ///  Get all chats with client or designer in order
        /// </summary>
        /// <param name="onlyTotalCount">Only total count</param>
        /// <param name="pageIndex">Requested result page (default = 0)</param>
        /// <param name="resultsPerPage">Results per page (default = 30)</param>
        /// <param name="orderBy">Order-by column (ascending)</param>
        /// <param name="sortDirection">Sorting direction</param>
        /// <param name="whereFilter">Where filter (AND combined filter fields)</param>
        /// <returns>GetChatOrdersResult</returns>
        virtual public async Task<GetChatOrdersResult> GetCurrentUserChatsAsync(bool onlyTotalCount = false, int pageIndex = 0, int resultsPerPage = 30, string orderBy = "", SortDirection sortDirection = SortDirection.ascending, List<WhereFilter> whereFilter = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            return await repository.GetCurrentUserChatsAsync(runtimeData.SessionId, baseAddress, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Get all chats of the client's (designer's) customers (designers)
        /// </summary>
        /// <param name="userRole">Current user's role (designer od client)</param>
        /// <param name="onlyTotalCount">Only total count</param>
        /// <param name="pageIndex">Requested result page (default = 0)</param>
        /// <param name="resultsPerPage">Results per page (default = 30)</param>
        /// <param name="orderBy">Order-by column (ascending)</param>
        /// <param name="sortDirection">Sorting direction</param>
        /// <param name="whereFilter">Where filter (AND combined filter fields)</param>
        /// <returns>GetChatOrdersResult</returns>
        virtual public async Task<GetChatOrdersResult> GetCompanyChatsAsync(UserRole userRole, bool onlyTotalCount = false, int pageIndex = 0, int resultsPerPage = 30, string orderBy = "", SortDirection sortDirection = SortDirection.ascending, List<WhereFilter> whereFilter = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            // The caller's userRole is passed on unchecked and decides whose company chats are
            // returned.
            return await repository.GetCompanyChatsAsync(runtimeData.SessionId, baseAddress, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, userRole);
        }

        /// <summary>
        /// Gets all unread messages of current user.
        /// </summary>
        /// <param name="onlyTotalCount">If this parameter is true, only a count will be returned.</param>
        virtual public async Task<GetUnreadMessagesResult> GetUnreadMessagesAsync(bool onlyTotalCount)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            return await repository.GetUnreadMessagesAsync(runtimeData.SessionId, onlyTotalCount);
        }

        /// <summary>
        /// Gets the online state of a company.
        /// </summary>
        /// <param name="companyId">The company id.</param>
        /// <returns>GetOnlineStateResult</returns>
        virtual public async Task<GetOnlineStateResult> GetCompanyOnlineStateAsync(Guid companyId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }

            if (companyId == Guid.Empty)
            {
                throw new ArgumentException("companyId is empty");
            }

            return await repository.GetCompanyOnlineStateAsync(runtimeData.SessionId, companyId);
        }

        /// <summary>
        /// Sets the online state.
        /// </summary>
        /// <param name="onlineState">State of the online.</param>
        /// <returns>SetOnlineStateResult</returns>
        virtual public async Task<SetOnlineStateResult> SetOnlineStateAsync(OnlineStates onlineState)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (repository == null)
            {
                throw new RepositoryException("message");
            }
            
            // Only the session is checked; any OnlineStates value is passed on.
            return await repository.SetOnlineStateAsync(runtimeData.SessionId, onlineState);
        }

        /// <summary>
        /// Aborts the connection.
        /// </summary>
        public void Abort()
        {
            // Abort and Close skip the null check the other methods have, so with no repository
            // they throw NullReferenceException, not RepositoryException.
            repository.Abort();
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Close()
        {
            repository.Close();
        }
    }
}
