/*
 * Loads the cart's orders for the in-lab dialog from portal client data into CartOrderList, page
 * by page, and keeps the checked state each order had in the previous list. LoadCartOrderListAsync
 * drives the load and calls loadCartEntriesAsync once per page. loadCartEntriesAsync chooses the
 * page size and sort parameters from the current sort column and direction, and turns any
 * exception into an error status. When the list is sorted by customer name, the whole list is
 * requested in one call and re-sorted locally. Afterwards the empty-cart and no-search-result
 * messages, the all-checked marker and the selection of the created order are updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Practices.Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// the view model for the in lab cart order list dialog
    /// </summary>
    public class InLabCartOrderListViewModel : CartOrderListViewModel, IInLabCartOrderListViewModel
    {
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="runtimeData">the runtime data</param>
        /// <param name="messageHandler">the message handling</param>
        /// <param name="unityContainer">the unity container</param>
        /// <param name="orderData">the order data</param>
        /// <param name="portalClientData">the portal client data</param>
        /// <param name="orderListHelper">the order list helper</param>
        public InLabCartOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer,
            IOrderData orderData, IPortalClientData portalClientData, IOrderListHelper orderListHelper) : base(runtimeData, messageHandler, unityContainer, orderData,
                portalClientData, orderListHelper)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Loads the order list
        /// </summary>
        /// <returns>the number of loaded orders</returns>
        public override async Task<int> LoadCartOrderListAsync(string searchString)
        {
            int retVal = 0;
            // Captured before loading, so the end of the method can tell whether the created order
            // view model first appeared during this load.
            bool createdOrderViewModelExisted = createdOrderViewModel != null;
            // A null search string is stored as empty. The same value goes into every page request
            // and decides which empty message is shown.
            currentSearchString = searchString ?? string.Empty;
            AllOrdersChecked = false;
            EmptyCartMessageVisibility = Visibility.Collapsed;
            SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            int pageIndex = 0;

            GetFlatPortalClientOrderListResult response = await loadCartEntriesAsync(pageIndex);

            // Status is tested first, and the && short-circuits, so Orders is not read when the
            // request failed.
            if (response.Status == GetOrderListResultCode.Ok && response.Orders.Count > 0)
            {
                int fetchedOrderCount = response.Orders.Count;

                List<IOrderListEntryViewModel> cartOrders = new List<IOrderListEntryViewModel>();

                if (CurrentSortColumn == OrderListColumn.CustomerName) //if sorted by customer name, we have to sort for the trimmed names 
                {
                    //create a new list with only trimmed customer name entries
                    List<Order> trimmedEntries = new List<Order>();
                    foreach (Order order in response.Orders)
                    {
                        Order trimmedOrder = order;
                        // For an order with an OriginalOrderUid, the sort key is OriginalPurchaser
                        // rather than the purchaser's own name.
                        trimmedOrder.Purchaser.Name = order.OriginalOrderUid.HasValue ? order.OriginalPurchaser : order.Purchaser.Name;
                        trimmedEntries.Add(trimmedOrder);
                    }

                    //sort the reference list with trimmed name entries
                    if (CurrentListSortDirection == ListSortDirection.Descending)
                    {
                        // The join on OrderNumber pairs each fetched order with its trimmed entry.
                        // The list is ordered by the trimmed name, but the original order objects
                        // are kept.
                        response.Orders = (from order in response.Orders
                                           join sOrder in trimmedEntries on order.OrderNumber equals sOrder.OrderNumber
                                           select new { order, sOrder }).OrderByDescending(c => c.sOrder.Purchaser.Name).Select(c => c.order).ToList();
                    }
                    else
                    {
                        response.Orders = (from order in response.Orders
                                           join sOrder in trimmedEntries on order.OrderNumber equals sOrder.OrderNumber
                                           select new { order, sOrder }).OrderBy(c => c.sOrder.Purchaser.Name).Select(c => c.order).ToList();
                    }
                }

                foreach (Order order in response.Orders)
                {
                    IOrderListEntryViewModel orderViewModel = createOrderViewModel(order);

                    // A new entry keeps the checked state of the old entry attached to the same
                    // order Uid. With no match it keeps its default. SingleOrDefault throws if two
                    // old entries share that Uid.
                    orderViewModel.IsChecked = CartOrderList.SingleOrDefault(x => x.AttachedOrderUid == order.Uid)?.IsChecked ?? orderViewModel.IsChecked;

                    cartOrders.Add(orderViewModel);
                }

                // Example with 250 orders in total and 100 per request: page 0 gives 100, page 1
                // raises the count to 200, page 2 to 250, and the loop ends. The method then
                // returns 250.
                while (fetchedOrderCount < response.TotalCount)
                {
                    pageIndex++;
                    response = await loadCartEntriesAsync(pageIndex);
                    fetchedOrderCount += response.Orders.Count;

                    foreach (Order order in response.Orders)
                    {
                        IOrderListEntryViewModel orderViewModel = createOrderViewModel(order);

                        orderViewModel.IsChecked = CartOrderList.SingleOrDefault(x => x.AttachedOrderUid == order.Uid)?.IsChecked ?? orderViewModel.IsChecked;

                        cartOrders.Add(orderViewModel);
                    }
                }

                // The list is replaced only after every page is built, because the checked-state
                // lookups above read the old entries.
                CartOrderList.Clear();
                foreach (IOrderListEntryViewModel orderViewModel in cartOrders)
                {
                    CartOrderList.Add(orderViewModel);
                }

                retVal = fetchedOrderCount;
            }
            else if (response.Status == GetOrderListResultCode.Ok && response.TotalCount == 0)
            {
                // A blank search means the cart itself is empty. Otherwise only the search found
                // nothing.
                if (String.IsNullOrWhiteSpace(currentSearchString))
                {
                    EmptyCartMessageVisibility = Visibility.Visible;
                }
                else
                {
                    SearchNoOrdersFoundMessageVisibility = Visibility.Visible;
                }

                CartOrderList.Clear();
            }
            else
            {
                // Reached on a failed request, or when the status is Ok with no orders but a
                // nonzero total. The list is cleared and no message is shown.
                CartOrderList.Clear();
            }

            // Runs on every path, so the all-checked marker matches the list that was just built
            // or cleared.
            setAllOrdersCheckedMarker();

            if (createdOrderViewModel != null)
            {
                // A created order view model that first appeared in this load is selected and
                // checked. One that existed before is selected again only if it is still checked.
                if (!createdOrderViewModelExisted)
                {
                    SelectedItem = createdOrderViewModel;
                    createdOrderViewModel.IsChecked = true;
                }
                else if (createdOrderViewModel.IsChecked)
                {
                    SelectedItem = createdOrderViewModel;
                }
            }

            // The number of orders fetched over all pages, or 0 when nothing was loaded or the
            // request failed.
            return retVal;
        }

        #endregion

        #region private methods
        private async Task<GetFlatPortalClientOrderListResult> loadCartEntriesAsync(int startIndex)
        {
            GetFlatPortalClientOrderListResult retVal = new GetFlatPortalClientOrderListResult();

            try
            {
                // Other columns are paged with runtimeData.OrdersPerRequest per call, and the
                // server sorts them by the column's sort parameter.
                if (CurrentSortColumn != OrderListColumn.CustomerName)
                {
                    retVal = await portalClientData.GetFlatOrderListAsync(orderStates, false,
                        startIndex, runtimeData.OrdersPerRequest, orderListHelper.GetSortParameterString(CurrentSortColumn),
                        CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.Descending : SortDirection.Ascending,
                        searchString: currentSearchString);
                }
                else
                {
                    // Sorting by customer name asks for int.MaxValue entries in one call, so the
                    // caller can re-sort the whole list by trimmed name.
                    retVal = await portalClientData.GetFlatOrderListAsync(orderStates, false,
                        startIndex, int.MaxValue, orderListHelper.GetSortParameterString(OrderListColumn.CustomerName),
                        CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.Descending : SortDirection.Ascending,
                        searchString:currentSearchString);
                }
            }
            catch (Exception exc)
            {
                // The exception is shown to the user and not rethrown. The UnspecificError status
                // sends the caller to the branch that clears the list.
                messageHandler.HandleException(exc, displayMessage: true);
                retVal.Status = GetOrderListResultCode.UnspecificError;
            }

            return retVal;
        }
        #endregion
    }
}
