using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Contract for order lists, order details, redirected orders and additional order information.
    /// GetFlatOrderListAsync takes two roles: roleFilter selects which orders are returned, and
    /// role controls how the result is built. It uses the same paging as the chat lists, where
    /// pageIndex is 0-based and resultsPerPage of 0 or less returns everything, and it is the only
    /// cancellable call here. The redirect calls each take an order id and an anonymizePatientData
    /// flag that decides whether patient data is anonymized. Unlike the cart-side UpdateOrderAsync,
    /// this UpdateOrderAsync also sends the application user name and id and the anonymize flag.
    /// SaveAdditionalOrderInformationEntriesAsync takes only the modified entries, and a single
    /// entry is deleted by its unique id. FunctionEnabledAsync returns a bare Boolean with no
    /// failure detail.
    /// </summary>
    public interface IPortalClientRepository
    {
        /// <summary>
        /// Gets an orderlist.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="filterStates">the states to be selected</param>
        /// <param name="onlyTotalCount">if set to true only the number of results is returned</param>
        /// <param name="pageIndex">current page (0-based)</param>
        /// <param name="resultsPerPage">number of results per page (less or equal 0 to return all results)</param>
        /// <param name="orderBy">Name of the property to order the results by</param>
        /// <param name="sortDirection">Sort direction</param>
        /// <param name="whereFilter">Where filter</param>
        /// <param name="searchString">search string</param>
        /// <param name="roleFilter">role to be used </param>
        /// <param name="role">role used for result creation</param>
        /// <param name="ct">Cancelation token</param>
        /// <returns>Response <see cref="GetFlatPortalClientOrderListResult"/></returns>
        Task<GetFlatPortalClientOrderListResult> GetFlatOrderListAsync(Guid sessionId, string baseAddress, List<OrderState> filterStates, bool onlyTotalCount, int pageIndex,
                                                                     int resultsPerPage, string orderBy, SortDirection sortDirection,
                                                                     List<WhereFilter> whereFilter, string searchString, UserRole roleFilter, UserRole role, CancellationToken ct = default);

        /// <summary>
        /// Gets details of an order
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="orderId">order id</param>
        /// <returns>Response <see cref="GetOrderResult"/></returns>
        Task<GetOrderResult> GetOrderAsync(Guid sessionId, string baseAddress, Guid orderId);

        /// <summary>
        /// Gets a key list for a order to be redirected
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <returns>Response <see cref="GetUrlResult"/></returns>
        Task<GetUrlResult> GetKeyListAsync(Guid sessionId);

        /// <summary>
        /// Creates a new redirected order
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="orderId">the orderId to be redirected</param>
        /// <param name="anonymizePatientData">anonymize the patient data if true</param>
        /// <returns>Response <see cref="CreateRedirectedOrderResult"/></returns>
        Task<CreateRedirectedOrderResult> CreateRedirectedOrderAsync(Guid sessionId, string baseAddress, Guid orderId, Boolean anonymizePatientData);

        /// <summary>
        /// Updates an order.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="orderId">order id</param>
        /// <param name="receiverId">receiver id</param>
        /// <param name="returnDate">Optional return date</param>
        /// <param name="returnTimeIsMandatory">Indicated whether return time is mandatory</param>
        /// <param name="instruction">Optional return instructions</param>
        /// <param name="patientNumber">Optional PatientNumber</param>
        /// <param name="firstName">Optional patient first name</param>
        /// <param name="lastName">Optional patient last name</param>
        /// <param name="patientInternalId">Optional patient internal ID</param>
        /// <param name="gender">Optional patient gender</param>
        /// <param name="dateOfBirth">Optional date of birth</param>
        /// <param name="insurance">Optional insurance</param>
        /// <param name="applicationUserName">Application user name</param>
        /// <param name="applicationUserId">Application user id</param>
        /// <param name="anonymizePatientData">if true the patient data will be anonymized</param>
        /// <returns>Response <see cref="UpdateOrderResult"/></returns>
        Task<UpdateOrderResult> UpdateOrderAsync(Guid sessionId, Guid orderId, Guid receiverId,
                                                           DateTime? returnDate, bool returnTimeIsMandatory, string instruction,
                                                           string patientNumber, string firstName, string lastName, string patientInternalId,
                                                           char gender, DateTime? dateOfBirth, string insurance, string applicationUserName, string applicationUserId, bool anonymizePatientData);

        /// <summary>
        /// Adds an order to the shopping cart
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="baseAddress">Server address</param>
        /// <param name="orderId">order id</param>
        /// <param name="dentalCaseFileId">Dental case file id</param>
        /// <param name="receiverId">receiver id </param>
        /// <param name="returnDate">Optional return date</param>
        /// <param name="returnTimeIsMandatory">Indicated whether return time is mandatory</param>
        /// <param name="instruction">Optional return instructions</param>
        /// <param name="anonymizePatientData">anonymize the patient data if true</param>
        /// <returns>Response <see cref="AddRedirectedOrderToCartResult"/></returns>
        Task<AddRedirectedOrderToCartResult> AddRedirectedOrderToCartAsync(Guid sessionId, string baseAddress, Guid orderId, Guid dentalCaseFileId, Guid receiverId,
                                                   DateTime? returnDate, bool returnTimeIsMandatory, string instruction, bool anonymizePatientData);

        /// <summary>
        /// Saves an order comment
        /// </summary>
        /// <param name="sessionId">The session id used for user identification</param>
        /// <param name="orderId">The order id</param>
        /// <param name="comment">The order comment</param>
        /// <returns>Response <see cref="SaveOrderCommentResult"/></returns>
        Task<SaveOrderCommentResult> SaveOrderCommentAsync(Guid sessionId, Guid orderId, string comment);

        /// <summary>
        /// Gets a list of additional order information entries templates
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="companyId">company id</param>
        /// <returns>Response <see cref="GetAdditionalOrderInformationTemplateListResult"/></returns>
        Task<GetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(Guid sessionId, Guid companyId);

        /// <summary>
        /// Saves the modified additional order information entries
        /// </summary>
        /// <param name="sessionId">Id of user session</param>
        /// <param name="entries">Array of modified entries</param>
        /// <returns>Response <see cref="SaveAdditionalOrderInformationEntriesResult"/></returns>
        Task<SaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(Guid sessionId, List<AdditionalOrderInformationEntry> entries);

        /// <summary>
        /// Deletes an additional information entry
        /// </summary>
        /// <param name="sessionId">Id of user session</param>
        /// <param name="entryUid">Unique id of entry to be deleted</param>
        /// <returns>Response <see cref="DeleteAdditionalOrderInformationEntryResult"/></returns>
        Task<DeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(Guid sessionId, Guid entryUid);

        /// <summary>
        /// Check if function is enabled
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="functionName">function name</param>
        /// <returns>true when function is enabled</returns>
        Task<Boolean> FunctionEnabledAsync(Guid sessionId, string functionName);
    }
}
