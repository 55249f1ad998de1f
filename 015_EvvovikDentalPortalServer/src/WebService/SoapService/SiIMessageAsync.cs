/*
 * Declares Windows Communication Foundation service contracts for chat messaging, order
 * administration, the portal client, software updates, static lookup lists, file transfer and
 * translation lists. Each operation is a request-reply call whose parameter names, order and
 * types, plus its return type, define the message exchanged. Most contracts come in pairs: a
 * synchronous interface and a Task-returning one whose ServiceContract Name is set to the
 * synchronous interface's name, so both describe one wire contract and a proxy may use either
 * form. The interfaces carry no behavior; they only fix operation names and message shapes that
 * services and proxies must agree on.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService {
  /// <summary>
  /// Setting Name to SiIMessage publishes this Task-based interface under that contract name. WCF
  /// also drops the Async suffix from Task-returning methods when deriving operation names, so
  /// GetChatHistoryAsync is the GetChatHistory operation on the wire.
  /// </summary>
  [System.ServiceModel.ServiceContractAttribute(Name="SiIMessage")]
   public interface SiIMessageAsync {
        /// <summary>
        /// The list parameters onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection
        /// and whereFilter recur in this order in each paged list operation of this contract.
        /// Parameters become elements of the request in declaration order, so renaming or
        /// reordering them changes the message and existing callers stop matching.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetChatHistoryAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);
        
        /// <summary>
        /// Here sessionId comes after the entity id, while other operations put it first. Callers
        /// that build messages positionally must follow each signature.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetMessagingUserResult> GetMessagingUserAsync(System.Guid userId, System.Guid sessionId);
        
        /// <summary>
        /// Same id-then-session order as GetMessagingUserAsync; the result type is specific to a
        /// single message lookup.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetMessageResult> GetMessageAsync(System.Guid messageId, System.Guid sessionId);
        
        /// <summary>
        /// Only file metadata travels here: name, path, 64-bit size, date and checksum string. No
        /// file bytes are part of this message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddFileResult> AddMessageFileAsync(System.Guid sessionId, System.Guid messageId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum);
        
        /// <summary>
        /// Differs from AddMessageFileAsync by taking an order id instead of a message id, placed
        /// last rather than second. Both return wsAddFileResult, so callers can treat the two paths
        /// alike.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddFileResult> AddMessageFileWithOrderReferenceAsync(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum, System.Guid orderId);
        
        /// <summary>
        /// Looks up a chat by its order, while GetChatAsync below looks it up by chat id; both
        /// return wsGetChatResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatResult> GetChatByOrderAsync(System.Guid orderId, System.Guid sessionId);
        
        /// <summary>
        /// Shares the full paged-list parameter set and the wsGetChatOrdersResult result with
        /// GetChatHistoryAsync, GetLabChatsAsync and GetCurrentUserChatsAsync.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetDentistChatsAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatResult> GetChatAsync(System.Guid chatId, System.Guid sessionId);
        
        /// <summary>
        /// User subscriptions take userUid, while customer subscriptions further down take
        /// customerId. Each has its own result type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSubscribeUserToChatResult> SubscribeUserToChatAsync(System.Guid userUid, System.Guid chatUid, System.Guid sessionId);
        
        /// <summary>
        /// Mirrors SubscribeUserToChatAsync in parameters and order, with its own result type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUnsubscribeUserFromChatResult> UnsubscribeUserFromChatAsync(System.Guid userUid, System.Guid chatUid, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSubscribeCustomerToChatResult> SubscribeCustomerToChatAsync(System.Guid customerId, System.Guid chatUid, System.Guid sessionId);
        
        /// <summary>
        /// Returns wsGetChatMessageListResult rather than the chat-order result used by the other
        /// paged lists here.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatMessageListResult> GetNotificationListAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);
        
        /// <summary>
        /// The boolean comes before chatId, so a caller sets and clears the flag through the same
        /// operation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetChatHistoryResult> SetChatHistoryAsync(System.Guid sessionId, bool isInHistory, System.Guid chatId);
        
        /// <summary>
        /// Takes onlyTotalCount but no page, sort or filter parameters, so this result cannot be
        /// paged through this call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatsWithUnreadMessagesResult> GetChatsWithUnreadMessagesAsync(System.Guid sessionId, bool onlyTotalCount);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetNicknameResult> SetNicknameAsync(System.Guid sessionId, string nickname);
        
        /// <summary>
        /// Same count-or-full shape as GetChatsWithUnreadMessagesAsync, but returns messages rather
        /// than chats.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetUnreadMessagesResult> GetUnreadMessagesAsync(System.Guid sessionId, bool onlyTotalCount);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetLabChatsAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult> GetCurrentUserChatsAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);
        
        /// <summary>
        /// Session first, then chat id, the reverse of the order used by GetChatAsync.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetChatReadStateResult> SetUserHasSeenChatAsync(System.Guid sessionId, System.Guid chatId);
        
        /// <summary>
        /// Puts sessionId before customerId, unlike GetMessagingUserAsync, which puts the id first.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetOnlineStateResult> GetCustomerOnlineStateAsync(System.Guid sessionId, System.Guid customerId);
        
        /// <summary>
        /// The message content travels as a single wsChatMessage data object. The trailing Guid is
        /// a separate parameter, so it is serialized alongside the message rather than inside it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult> SendMessageAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsChatMessage message, System.Guid clientIdentificationId);
        
        /// <summary>
        /// Takes a clientId Guid beside the session; its result type differs from the per-chat
        /// unsubscribe result above.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult> UnsubscribeAsync(System.Guid sessionId, System.Guid clientId);
        
        /// <summary>
        /// Returns the same wsSendMessageResult as SendMessageAsync but names the message by id
        /// instead of carrying its content. messageId precedes sessionId here.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult> SendFileMessageAsync(System.Guid messageId, System.Guid sessionId, System.Guid clientIdentificationId);
        
        /// <summary>
        /// The data contract serializer writes enum values by member name. A value the other side
        /// does not know therefore fails deserialization, so both ends need the same wsOnlineStates
        /// members.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult> SetOnlineStateAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState);
    }
    
    /// <summary>
    /// With no Name given, this contract is published under the interface name
    /// SiIOrderAdministration. All its operations are synchronous.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiIOrderAdministration {
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetOrderResult GetOrder(System.Guid sessionId, System.Guid orderId);
        
        /// <summary>
        /// Paging only: no sort, filter or search parameters are accepted.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListResult GetFlatOrderList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);
        
        /// <summary>
        /// Same paging-only parameters as GetFlatOrderList but returns the view-based result type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListFromViewResult GetFlatOrderListFromView(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);
        
        /// <summary>
        /// customerUid is a nullable Guid, so unlike the plain Guid parameters elsewhere it may be
        /// sent as nil.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListFromViewResult GetFlatOrderListFromViewByCustomer(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, System.Nullable<System.Guid> customerUid);
        
        /// <summary>
        /// filterStates comes before the paging parameters here, while the chat lists start with
        /// onlyTotalCount.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListResult GetDentistFlatOrderList(System.Guid sessionId, System.Guid dentistId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// Identical to GetDentistFlatOrderList except for the trailing searchString. It is a
        /// separate operation name, since a contract cannot hold two operations of one name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListResult GetDentistFlatOrderListWithFinder(System.Guid sessionId, System.Guid dentistId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Lab counterpart of GetDentistFlatOrderList; only the id parameter name and meaning
        /// differ, and both return wsGetFlatOrderListResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListResult GetLabFlatOrderList(System.Guid sessionId, System.Guid labId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);
        
        /// <summary>
        /// Adds searchString at the end, as GetDentistFlatOrderListWithFinder does.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListResult GetLabFlatOrderListWithFinder(System.Guid sessionId, System.Guid labId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Both enum parameters are serialized by member name, so their member sets must match on
        /// client and service.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetWorkTicketResult GetWorkTicketForCustomer(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsWorkTicketType workTicketType, Evvovik.DentalPortal.Server.Interface.wsWorkTicketPurpose workTicketPurpose);
        
        /// <summary>
        /// The defaults for searchString and searchCols are applied by the C# compiler at call
        /// sites that compile against this interface. They are not part of the published contract,
        /// so proxies generated from it must pass both values.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatOrderListFromViewResult GetFlatOrderListFromViewWithFinder(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> orderStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString="", string[] searchCols=null);
    }
    
    /// <summary>
    /// Inherits IOrderService, so this contract exposes the base interface's operations as well as
    /// its own. Operation names must be unique across the combined contract.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiIPortalClient : IOrderService {
        
        /// <summary>
        /// Takes only the session id and returns a wsGetUrlResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetUrlResult GetKeyList(System.Guid sessionId);
        
        /// <summary>
        /// The comment is a plain string parameter sent with the order id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsSaveOrderCommentResult SaveOrderComment(System.Guid sessionId, System.Guid orderId, string comment);
        
        /// <summary>
        /// Shares its name with SiIOrderAdministration.GetFlatOrderList, which is allowed only
        /// because the two live in separate contracts. This one adds sorting, filters and search
        /// and returns a portal-client result type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatPortalClientOrderListResult GetFlatOrderList(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);
        
        /// <summary>
        /// Returns a bare bool rather than a result wrapper, so the response holds no status
        /// details beyond the flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        bool FunctionEnabled(System.Guid sessionId, string functionName);
        
        /// <summary>
        /// Sends a list of entries in one call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationEntriesResult SaveAdditionalOrderInformationEntries(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsAdditionalOrderInformationEntry> entries);
        
        /// <summary>
        /// Deletes a single entry by its Guid.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsDeleteAdditionalOrderInformationEntryResult DeleteAdditionalOrderInformationEntry(System.Guid sessionId, System.Guid entryUid);
        
        /// <summary>
        /// Takes the session and a lab id and returns the template list for that lab id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateListResult GetAdditionalOrderInformationTemplateList(System.Guid sessionId, System.Guid labUid);

        /// <summary>
        /// Same parameters as GetFlatOrderList in this contract and the same result type, under a
        /// separate operation name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatPortalClientOrderListResult GetFollowUpOrderList(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);
        
        /// <summary>
        /// gender is a char, which the data contract serializer writes as its numeric character
        /// code. returnDate and dateOfBirth are non-nullable DateTime values, so every call sends a
        /// date for both.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult UpdateOrder(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, bool anonymizePatientData);
        
        /// <summary>
        /// Same as UpdateOrder with applicationUserName and applicationUserId inserted before
        /// anonymizePatientData, which stays last. Keep both operations in step when changing
        /// shared parameters.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult UpdateOrderWithAppUser(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, string applicationUserName, string applicationUserId, bool anonymizePatientData);
    }


    /// <summary>
    /// Published under the name SiIPortalClient and inheriting IOrderServiceAsync where the
    /// synchronous form inherits IOrderService. The two contracts line up only if those bases line
    /// up as well.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="SiIPortalClient")]
    public interface SiIPortalClientAsync : IOrderServiceAsync {
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetUrlResult> GetKeyListAsync(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSaveOrderCommentResult> SaveOrderCommentAsync(System.Guid sessionId, System.Guid orderId, string comment);
        
        /// <summary>
        /// Must keep the exact parameter names, order and types of
        /// SiIPortalClient.GetFlatOrderList, or this proxy sends a message the service does not
        /// accept.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetFlatPortalClientOrderListResult> GetFlatOrderListAsync(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<bool> FunctionEnabledAsync(System.Guid sessionId, string functionName);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsAdditionalOrderInformationEntry> entries);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(System.Guid sessionId, System.Guid entryUid);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(System.Guid sessionId, System.Guid labUid);

        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetFlatPortalClientOrderListResult> GetFollowUpOrderListAsync(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Mirrors UpdateOrder, including the char gender and the non-nullable dates.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult> UpdateOrderAsync(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, bool anonymizePatientData);
        
        /// <summary>
        /// Mirrors UpdateOrderWithAppUser parameter for parameter.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult> UpdateOrderWithAppUserAsync(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, string applicationUserName, string applicationUserId, bool anonymizePatientData);
    }

    /// <summary>
    /// Groups operations for transferring assembly files in pieces and for managing applications
    /// and portal client assemblies.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiISoftwareUpdate {
        
        /// <summary>
        /// offset and chunkLength are long, so file positions beyond the int range can be
        /// addressed.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunk(System.Guid sessionId, System.Guid assemblyFileId, long offset, long chunkLength);
        
        /// <summary>
        /// Takes version and checksum values as strings, so their format is whatever both sides
        /// agree on.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUpdatePortalClientResult PortalClientUpdate(System.Guid sessionId, System.Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMD5);
        
        /// <summary>
        /// The parameter name filenName becomes the element name on the wire. Renaming it here
        /// without renaming it on the other side and in the async mirror breaks matching.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsAddAssemblyFileResult AddAssemblyFile(System.Guid sessionId, System.Guid portalClientId, string filenName, long fileSize, string checksum, string version, System.DateTime fileDate, Evvovik.DentalPortal.Server.Interface.wsAssemblyTypes assemblyType);
        
        /// <summary>
        /// Same parameters as AddAssemblyFile in the same order; only the operation name and result
        /// type differ.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsCreateAssemblyFileResult CreateAssemblyFile(System.Guid sessionId, System.Guid portalClientId, string filenName, long fileSize, string checksum, string version, System.DateTime fileDate, Evvovik.DentalPortal.Server.Interface.wsAssemblyTypes assemblyType);
        
        /// <summary>
        /// chunkData is a byte array that the data contract serializer encodes as base64 in XML.
        /// The chunk's position, its end marker and a per-chunk checksum string travel in the same
        /// message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUploadFileChunkResult UploadFileChunk(System.Guid sessionId, System.Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum);
        
        /// <summary>
        /// Paging only, like the order-administration flat lists.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetApplicationListResult GetApplicationList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);
        
        /// <summary>
        /// The application travels as one wsApplication data object.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsAddApplicationResult AddApplication(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsApplication application);
        
        /// <summary>
        /// Pages the assemblies of one application using the same onlyTotalCount, pageIndex and
        /// resultsPerPage trio.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetPortalClientAssembliesResult GetPortalClientAssembliesByApplicationId(System.Guid sessionId, System.Guid applicationId, bool onlyTotalCount, int pageIndex, int resultsPerPage);
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetPortalClientAssemblyResult GetPortalClientAssembly(System.Guid sessionId, System.Guid portalClientAssemblyId);
        
        /// <summary>
        /// Takes an application id rather than an assembly id, the same inputs as
        /// CreatePortalClientAssembly.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsDuplicatePortalClientAssemblyResult DuplicatePortalClientAssembly(System.Guid sessionId, System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsCreatePortalClientAssemblyResult CreatePortalClientAssembly(System.Guid sessionId, System.Guid applicationId);
        
        /// <summary>
        /// The update travels as one wsPortalClientAssemblyForUpdate object, so its members and not
        /// this signature define the updatable fields.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUpdatePortalClientAssemblyResult UpdatePortalClientAssembly(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsPortalClientAssemblyForUpdate portalClientAssembly);
    }
    
    /// <summary>
    /// Published as SiISoftwareUpdate, so each method below must match its synchronous counterpart
    /// apart from the Async suffix and Task result.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="SiISoftwareUpdate")]
    public interface SiISoftwareUpdateAsync {
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult> DownloadFileChunkAsync(System.Guid sessionId, System.Guid assemblyFileId, long offset, long chunkLength);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdatePortalClientResult> PortalClientUpdateAsync(System.Guid sessionId, System.Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMD5);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddAssemblyFileResult> AddAssemblyFileAsync(System.Guid sessionId, System.Guid portalClientId, string filenName, long fileSize, string checksum, string version, System.DateTime fileDate, Evvovik.DentalPortal.Server.Interface.wsAssemblyTypes assemblyType);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsCreateAssemblyFileResult> CreateAssemblyFileAsync(System.Guid sessionId, System.Guid portalClientId, string filenName, long fileSize, string checksum, string version, System.DateTime fileDate, Evvovik.DentalPortal.Server.Interface.wsAssemblyTypes assemblyType);
        
        /// <summary>
        /// Same base64-encoded chunk message as UploadFileChunk; only the client-side calling style
        /// differs.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileChunkResult> UploadFileChunkAsync(System.Guid sessionId, System.Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetApplicationListResult> GetApplicationListAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddApplicationResult> AddApplicationAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsApplication application);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetPortalClientAssembliesResult> GetPortalClientAssembliesByApplicationIdAsync(System.Guid sessionId, System.Guid applicationId, bool onlyTotalCount, int pageIndex, int resultsPerPage);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetPortalClientAssemblyResult> GetPortalClientAssemblyAsync(System.Guid sessionId, System.Guid portalClientAssemblyId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDuplicatePortalClientAssemblyResult> DuplicatePortalClientAssemblyAsync(System.Guid sessionId, System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsCreatePortalClientAssemblyResult> CreatePortalClientAssemblyAsync(System.Guid sessionId, System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdatePortalClientAssemblyResult> UpdatePortalClientAssemblyAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsPortalClientAssemblyForUpdate portalClientAssembly);
    }

    /// <summary>
    /// Lookup lists, each request keyed by the session plus, for regions, a country code.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiIStaticData {
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetCountryListResult GetCountryList(System.Guid sessionId);
        
        /// <summary>
        /// countryCode is a free string; the contract places no format on it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetRegionListResult GetRegionList(System.Guid sessionId, string countryCode);
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetLanguageListResult GetLanguageList(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetTimeZoneListResult GetTimeZoneList(System.Guid sessionId);
    }
    
    /// <summary>
    /// Published as SiIStaticData to share one contract with the synchronous interface.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="SiIStaticData")]
    public interface SiIStaticDataAsync {
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetCountryListResult> GetCountryListAsync(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetRegionListResult> GetRegionListAsync(System.Guid sessionId, string countryCode);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetLanguageListResult> GetLanguageListAsync(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetTimeZoneListResult> GetTimeZoneListAsync(System.Guid sessionId);
    }

    /// <summary>
    /// Unlike the other contracts, each operation here takes a single request object and returns a
    /// single result object. Any session or file identifiers therefore live inside those types.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiIStreamingFileTransfer {
        
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileResult DownloadFile(Evvovik.DentalPortal.Server.Interface.wsDownloadFileRequest downloadRequest);
        
        /// <summary>
        /// Returns wsUploadFileResult, the same type as UploadInfiniDentFile below.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUploadFileResult UploadFile(Evvovik.DentalPortal.Server.Interface.wsUploadFileRequest uploadRequest);

        /// <summary>
        /// Uses the same request and result types as UploadFile, so the operation name alone
        /// selects this path.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUploadFileResult UploadInfiniDentFile(Evvovik.DentalPortal.Server.Interface.wsUploadFileRequest uploadRequest);

        /// <summary>
        /// Shares request and result types with DownloadFile; the operation name distinguishes the
        /// two.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileResult DownloadAssemblyFile(Evvovik.DentalPortal.Server.Interface.wsDownloadFileRequest downloadRequest);
    }

    /// <summary>
    /// Published as SiIStreamingFileTransfer; the methods below mirror the synchronous ones one to
    /// one.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="SiIStreamingFileTransfer")]
    public interface SiIStreamingFileTransferAsync {
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileResult> DownloadFileAsync(Evvovik.DentalPortal.Server.Interface.wsDownloadFileRequest downloadRequest);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileResult> UploadFileAsync(Evvovik.DentalPortal.Server.Interface.wsUploadFileRequest uploadRequest);

        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileResult> UploadInfiniDentFileAsync(Evvovik.DentalPortal.Server.Interface.wsUploadFileRequest uploadRequest);

        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileResult> DownloadAssemblyFileAsync(Evvovik.DentalPortal.Server.Interface.wsDownloadFileRequest downloadRequest);
    }

    /// <summary>
    /// Has a single synchronous operation.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiITranslation {
        
        /// <summary>
        /// The enum listType is serialized by member name and selects which translation list is
        /// returned.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsGetTranslationListResult GetTranslationList(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsTranslationListType listType);
    }
}
