/*
 * Loads the cart orders for the in-lab view into CartOrderList, overriding the cart list load of
 * the base view model. LoadCartOrderListAsync asks loadCartEntriesAsync for the first page and
 * keeps requesting pages until the fetched count reaches the reported total. It builds one entry
 * view model per order and carries over the checked state of any matching entry already in the
 * list. When sorting by purchaser, the whole list is fetched in one call and re-sorted locally by
 * a display name. After the list is replaced, the all-checked marker is refreshed and the created
 * order view model may be selected.
 */
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Inherits the cart list state (CartOrderList, sort column and direction, message
    /// visibilities, createdOrderViewModel) from CartOrderListViewModel and only replaces how that
    /// list is loaded.
    /// </summary>
    public class InLabCartOrderListViewModel : CartOrderListViewModel , IInLabCartOrderListViewModel
    {
        public InLabCartOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer, IOrderData orderData, IPortalClientData portalClientData, IOrderListHelper orderListHelper) :
            base(runtimeData, messageHandler,  unityContainer,  orderData,  portalClientData,  orderListHelper)
        {
        }


        /// <summary>
        ///  load all orders with status cart into the list
        /// </summary>
          public override async Task<int> LoadCartOrderListAsync(string searchString, CancellationToken ct = default(CancellationToken))
        {
            // Cancellation checks below return 0 without reaching HideWaitingIndicator.
            ShowWaitingIndicator();

            if (ct.IsCancellationRequested)
                return 0;

            int retVal = 0;
            // Captured before loading, so the end of the method can tell whether
            // createdOrderViewModel was set during this load or already existed beforehand.
            bool createdOrderViewModelExisted = (createdOrderViewModel != null);
            // A null search string becomes empty, so the request and the IsNullOrWhiteSpace check
            // later both get a string.
            currentSearchString = searchString ?? String.Empty;
            // Both messages are hidden first and only made visible again if this load finds
            // nothing.
            AllOrdersChecked = false;
            EmptyCartMessageVisibility = Visibility.Collapsed;
            SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            int pageIndex = 0;
            GetFlatPortalClientOrderListResult getOrderListResult = await loadCartEntriesAsync(pageIndex, ct);
            
            if (ct.IsCancellationRequested)
                return 0;

            // Only a successful first page with at least one order rebuilds the list; every other
            // case goes to the else branch.
            if ((getOrderListResult.Status == GetOrderListResultCode.GetOrderListSuccessful) && (getOrderListResult.Orders.Count > 0))
            {
                // Running count of received orders, compared with TotalCount to decide whether
                // more pages are needed.
                int fetchedOrderCount = getOrderListResult.Orders.Count;
                List<IOrderListEntryViewModel> cartOrders = new List<IOrderListEntryViewModel>();
                if (CurrentSortColumn == OrderListColumn.Purchaser)
                {
                    List<Order> displayOrders = new List<Order>();
                    foreach (Order order in getOrderListResult.Orders)
                    {
                        Order displayOrder = order;
                        // For an order with an OriginalOrderUid, OriginalPurchaser is written into
                        // Purchaser.Name, so that name is the one shown and sorted on.
                        displayOrder.Purchaser.Name = order.OriginalOrderUid != null ? order.OriginalPurchaser : order.Purchaser.Name;
                        displayOrders.Add(displayOrder);
                    }

                    if (CurrentListSortDirection == ListSortDirection.Ascending)
                    {
                        // Pairs each order with its display entry by OrderNumber and sorts by the
                        // display purchaser name. An OrderNumber occurring twice would join once
                        // per match.
                        getOrderListResult.Orders = (
                        from order in getOrderListResult.Orders
                        join sOrder in displayOrders
                            on order.OrderNumber equals sOrder.OrderNumber
                            select new { order, sOrder } into c
                            orderby c.sOrder.Purchaser.Name ascending 
                            select c.order).ToList();
                    }

                    else
                    {
                        getOrderListResult.Orders = (
                        from order in getOrderListResult.Orders
                        join sOrder in displayOrders
                            on order.OrderNumber equals sOrder.OrderNumber
                            select new { order, sOrder } into c
                            orderby c.sOrder.Purchaser.Name descending 
                            select c.order).ToList();
                    }
                }

                foreach (Order order in getOrderListResult.Orders)
                {
                    IOrderListEntryViewModel orderListEntry = createOrderViewModel(order);
                    // The previous entry is found by order uid. SingleOrDefault throws if more
                    // than one existing entry has that uid.
                    IOrderListEntryViewModel checkedOrderListEntry = this.CartOrderList.SingleOrDefault(x => x.AttachedOrderUid == order.Uid);
                    orderListEntry.IsChecked = checkedOrderListEntry != null ? checkedOrderListEntry.IsChecked : orderListEntry.IsChecked;
                    cartOrders.Add(orderListEntry);
                }

                // Example: with 100 orders per request and TotalCount 250, the first page gives
                // 100, and if the later pages come back full the loop runs twice, counting 200 and
                // then 250. In purchaser sort the first call already asks for int.MaxValue orders,
                // so the loop is normally skipped.
                while (fetchedOrderCount < getOrderListResult.TotalCount)
                {
                    pageIndex++;
                    // pageIndex is passed as the startIndex argument of loadCartEntriesAsync.
                    getOrderListResult = await loadCartEntriesAsync(pageIndex, ct);
                    if (ct.IsCancellationRequested)
                        return 0;
                    foreach (Order order in getOrderListResult.Orders)
                    {
                        IOrderListEntryViewModel orderListEntry = createOrderViewModel(order);
                        IOrderListEntryViewModel checkedOrderListEntry = this.CartOrderList.SingleOrDefault(x => x.AttachedOrderUid == order.Uid);
                        orderListEntry.IsChecked = checkedOrderListEntry != null ? checkedOrderListEntry.IsChecked : orderListEntry.IsChecked;
                        cartOrders.Add(orderListEntry);
                    }
                   
                    fetchedOrderCount += getOrderListResult.Orders.Count;
                }

                // The list is replaced only after all pages are loaded. Checked states were read
                // from the old entries first, so clearing earlier would lose them.
                this.CartOrderList.Clear();
                foreach(var orderListEntry in cartOrders)
                {
                    this.CartOrderList.Add(orderListEntry);
                }

                // Returns the number of orders received, not the reported TotalCount.
                retVal = fetchedOrderCount;
            }
            else
            {
                // A successful load with TotalCount 0 shows the empty-cart message when there is
                // no search text, or the no-results message when a search was active.
                if ((getOrderListResult.Status == GetOrderListResultCode.GetOrderListSuccessful) && (getOrderListResult.TotalCount == 0))
                {                    
                    if (string.IsNullOrWhiteSpace(this.currentSearchString))
                    {
                        EmptyCartMessageVisibility = Visibility.Visible;
                    }
                    else
                    {
                        SearchNoOrdersFoundMessageVisibility = Visibility.Visible;
                    }
                }
                // On failure the list is emptied as well, with neither message shown.
                this.CartOrderList.Clear();
            }

            setAllOrdersCheckedMarker();

            if (createdOrderViewModel != null)
            {
                // A view model set during this load is selected and checked. One that already
                // existed stays selected only if the user left it checked.
                if (!createdOrderViewModelExisted)
                {
                    //created new order, select automatically
                        SelectedItem = createdOrderViewModel;
                        createdOrderViewModel.IsChecked = true;
                }
                else
                {
                    //was already existing before, select only if still selected
                    if (createdOrderViewModel.IsChecked)
                    {
                        SelectedItem = createdOrderViewModel;
                    }
                }
            }
            //short delay before hiding the waiting indicator, if all in cache initial load makes blink
            HideWaitingIndicator(true);
            return retVal;
        }

         /// <summary>
         /// Fetches one request's worth of cart orders, filtered by orderStates and
         /// currentSearchString and sorted by the current column and direction. A cancelled token
         /// yields a result with status unknown instead of a request.
         /// </summary>
         private async Task<GetFlatPortalClientOrderListResult> loadCartEntriesAsync(int startIndex, CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
                return new GetFlatPortalClientOrderListResult { Status = GetOrderListResultCode.unknown };

            GetFlatPortalClientOrderListResult orderListResult = new GetFlatPortalClientOrderListResult();
            try
            {
                // Purchaser sort asks for int.MaxValue orders at once, because
                // LoadCartOrderListAsync re-sorts locally by the display name and needs every
                // order for that. Other columns use runtimeData.OrdersPerRequest and rely on the
                // server's ordering.
                if(CurrentSortColumn == OrderListColumn.Purchaser)
                    orderListResult = await portalClientData.GetFlatOrderListAsync(orderStates, false, startIndex, int.MaxValue, orderListHelper.GetSortParameterString(OrderListColumn.Purchaser), CurrentListSortDirection == System.ComponentModel.ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString, ct);

                else
                    orderListResult = await portalClientData.GetFlatOrderListAsync(orderStates, false, startIndex, runtimeData.OrdersPerRequest, orderListHelper.GetSortParameterString(CurrentSortColumn), CurrentListSortDirection == System.ComponentModel.ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString, ct);
            }
            catch (Exception ex)
            {
                // Exceptions are passed to the message handler and not rethrown. The method then
                // returns the freshly constructed result, which the caller checks by its Status.
                this.messageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.TitleEvent, SiEStringResource.ExceptionCheckingAccountPermittedFunctions, SiEStringResource.TryAgain, true, true, LogType.Error);
            }
            return orderListResult;
        }

    }
}
