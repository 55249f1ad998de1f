/*
 * Declares asynchronous portal calls for order comments, additional order information templates
 * and entries, paged and filtered order lists, redirected orders, order updates and a per-function
 * enabled check. Every member returns a task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface IPortalClientData
  {
    Task<GetUrlResult> GetKeyListAsync();
    Task<SaveOrderCommentResult> SaveOrderCommentAsync(Guid orderId, string comment);
    Task<GetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(Guid companyId);
    Task<SaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(List<AdditionalOrderInformationEntry> entries);
    Task<DeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(Guid entryUid);
    /// <summary>
    /// GetFlatOrderListAsync and GetFollowUpOrderListAsync take the same filter, paging, sorting
    /// and search parameters and return the same result type. A caller can build one set of
    /// arguments and pass it to either method.
    /// </summary>
    Task<GetFlatPortalClientOrderListResult> GetFlatOrderListAsync(List<OrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, string searchString);
    Task<GetFlatPortalClientOrderListResult> GetFollowUpOrderListAsync(List<OrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, string searchString);
    Task<GetOrderResult> GetOrderAsync(Guid orderId);
    Task<CreateRedirectedOrderResult> CreateRedirectedOrderAsync(Guid orderId, bool anonymize);
    Task<UpdateOrderResult> UpdateOrderAsync(Order order);
    Task<AddRedirectedOrderToCartResult> AddRedirectedOrderToCartAsync(Order order);
    Task<bool> FunctionEnabledAsync(string functionName);
  }
}
