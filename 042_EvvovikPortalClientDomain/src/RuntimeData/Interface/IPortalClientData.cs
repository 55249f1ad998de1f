using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Model = Evvovik.PortalClient.Domain.Model;
using Results = Evvovik.PortalClient.Domain.Model.Results;
using ModelEnum = Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    public interface IPortalClientData
    {
        /// <summary>
        /// Gets all Keys that have been configured for Portal on Nova.
        /// </summary>
        Task<Results.GetUrlResult> GetKeyListAsync();

        /// <summary>
        /// Updates an existing portal order comment. The comment must exist beforehand.
        /// </summary>
        /// <param name="orderId">The order id (guid) the comment must be assigned to.</param>
        /// <param name="comment">The comment to save.</param>
        Task<Results.SaveOrderCommentResult> SaveOrderCommentAsync(Guid orderId, string comment);

        /// <summary>
        /// Retreives a list of (additional) order information templates. It's mandatory to set this list before the user can submit an order.
        /// </summary>
        /// <param name="companyId">The target company id to retreive the templates from.</param>
        Task<Results.GetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(Guid companyId);

        /// <summary>
        /// Save additional order information values for a specific order.
        /// </summary>
        /// <param name="entries"><see cref="AdditionalOrderInformationEntry"/>One or more entries stored in an array.</param>
        Task<Results.SaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(List<Model.AdditionalOrderInformationEntry> entries);

        /// <summary>
        /// Delete an existing additional order information value (entry) from database.
        /// </summary>
        /// <param name="entryUid">The unique identifier (value internally saved by portal client, not portal server in database) of the entry to remove.</param>
        Task<Results.DeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(Guid entryUid);

        /// <summary>
        /// Get portal orderlist based on variours filter options.
        /// </summary>
        /// <param name="filterStates">One or more states for orderlist. They will be combined with a logical OR operation.</param>
        /// <param name="onlyTotalCount">Only get orderlist count if true, no list will be returned if true.</param>
        /// <param name="pageIndex">The pagination start index.</param>
        /// <param name="resultsPerPage">The pagination end index.</param>
        /// <param name="orderBy">Order the result rows by a specific field. Take a look at <code>Model.PortalClientOrder</code></param>
        /// <param name="sortDirection">Sort direction for orderby.</param>
        /// <param name="whereFilter">Use wherefilter to apply SQL WHERE restrictions to result. <see cref="Model.WhereFilter"/> for more information.</param>
        /// <param name="searchString">A fulltext searchstring that will be passed to the portal server. It uses a combination of database internal fulltext capabilities and manually iterating over the result (slower).</param>
        /// <param name="ct">Cancellationtoken.</param>
        Task<Results.GetFlatPortalClientOrderListResult> GetFlatOrderListAsync(
            List<ModelEnum.OrderState> filterStates,
            bool onlyTotalCount, 
            int pageIndex, 
            int resultsPerPage, 
            string orderBy,
            ModelEnum.SortDirection sortDirection, 
            List<Model.WhereFilter> whereFilter,
            string searchString, CancellationToken ct = default);

        /// <summary>
        /// Get a list of follow-up orders.
        /// </summary>
        /// <param name="filterStates">One or more states for orderlist. They will be combined with a logical OR operation.</param>
        /// <param name="onlyTotalCount">Only get orderlist count if true, no list will be returned if true.</param>
        /// <param name="pageIndex">The pagination start index.</param>
        /// <param name="resultsPerPage">The pagination end index.</param>
        /// <param name="orderBy">Order the result rows by a specific field. Take a look at <code>Model.PortalClientOrder</code></param>
        /// <param name="sortDirection">Sort direction for orderby.</param>
        /// <param name="whereFilter">Use wherefilter to apply SQL WHERE restrictions to result. <see cref="Model.WhereFilter"/> for more information.</param>
        /// <param name="searchString">A fulltext searchstring that will be passed to the portal server. It uses a combination of database internal fulltext capabilities and manually iterating over the result (slower).</param>
        Task<Results.GetFlatPortalClientOrderListResult> GetFollowUpOrderListAsync(
            List<ModelEnum.OrderState> filterStates,
            bool onlyTotalCount, 
            int pageIndex, 
            int resultsPerPage,
            string orderBy, 
            ModelEnum.SortDirection sortDirection,
            List<Model.WhereFilter> whereFilter, 
            string searchString);

        /// <summary>
        /// Get order details for given order id.
        /// </summary>
        /// <param name="orderId">Order id to get the order details from.</param>
        Task<Results.GetOrderResult> GetOrderAsync(Guid orderId);

        /// <summary>
        /// Creates a redirected order. Original order on portal server won't be modified. This process clones the given order and all attached files and filerefs.
        /// Clone the original order.
        /// Anonymizes the patient ID and dentalcase files.
        /// </summary>
        /// <param name="orderId">The order id of the original order.</param>
        /// <param name="anonymize">Parameter anonymize can be set to true if received patient ID and attachment content should be anonymized.
        /// Example: If the referral dentist forwards the case to another lab, he makes sure that the patient details are not sent as well.</param>
        Task<Results.CreateRedirectedOrderResult> CreateRedirectedOrderAsync(Guid orderId, bool anonymize);

        /// <summary>
        /// Updates given clientside order with portal server. This will update order security code, patienid, patient note, patient veneer type etc.
        /// </summary>
        /// <param name="order">Order that should be updated.</param>
        Task<Results.UpdateOrderResult> UpdateOrderAsync(Model.Order order);

        /// <summary>
        /// Add a redirected order to shopping cart. This is only for logged in external users, which have the sufficient rights.
        /// </summary>
        /// <param name="order">Order to add.</param>
        Task<Results.AddRedirectedOrderToCartResult> AddRedirectedOrderToCartAsync(Model.Order order);

        /// <summary>
        /// Checks if an function name is enabled or not.
        /// </summary>
        /// <param name="functionName">Name of a portal function that should be checked on portal server.</param>
        Task<bool> FunctionEnabledAsync(string functionName);
    }
}
