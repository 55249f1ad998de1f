/*
 * Loads submitted orders into the list view and opens a selected order for editing. Orders are
 * fetched through the portal data service, filtered by selected states, sort column, sort
 * direction and search text, and each one is wrapped in an entry view model resolved from the
 * Unity container. When InCart is the only selected state, a separate cart query is used. Sorting
 * by purchaser requests all matching orders and reorders them locally by purchaser name. Each load
 * is bracketed by the optional loading and completed callbacks and the isLoadingOrders flag.
 */
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
  public class InLabCerecViewSubmittedOrderListViewModel : SubmittedOrderListViewModel, IInLabCerecViewSubmittedOrderListViewModel, IViewModelBase, INotifyPropertyChanged
  {
    public InLabCerecViewSubmittedOrderListViewModel
      (
        IRuntimeData runtimeData,
        IMessageHandler messageHandler,
        IUnityContainer unityContainer,
        IPortalClientData portalClientData,
        IOrderListHelper orderListHelper
      )
      : base (runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper)
    {
      this.portalClientData = portalClientData;
    }

    /// <summary>
    /// Queries only InCart orders with the current sort and search settings; the caller supplies
    /// the page index and count, so the reload expansion in loadOrderListAsync applies here too.
    /// </summary>
    private async Task<GetFlatPortalClientOrderListResult> loadCartOrderList(int tmpPageIndex, int tmpOrdersPerRequest)
    {
      List<OrderState> states = new List<OrderState>() { OrderState.InCart };
      return await portalClientData.GetFollowUpOrderListAsync(states, false, tmpPageIndex, tmpOrdersPerRequest, orderListHelper.GetSortParameterString(CurrentSortColumn), CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString);
    }

    protected override async Task<int> loadOrderListAsync(List<OrderState> selectedStates)
    {
      int retVal = 0;
      isLoadingOrders = true;
      int tmpPageIndex = this.pageIndex;
      int tmpOrdersPerRequest = this.runtimeData.OrdersPerRequest;
      // When the list is empty but a later page was reached, all pages up to pageIndex are fetched
      // in one request from index 0. For example, pageIndex 2 with 50 orders per request gives
      // tmpPageIndex 0 and a count of 150, so the list is rebuilt to the same depth.
      if (this.OrderList.Count <= 0 && this.pageIndex > 0)
      {
        tmpPageIndex = 0;
        tmpOrdersPerRequest = (this.pageIndex + 1) * this.runtimeData.OrdersPerRequest;
      }
      if (this.ordersLoadingAction != null)
        this.ordersLoadingAction();
      this.selectedOrderStates = selectedStates;
      this.SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;
      GetFlatPortalClientOrderListResult orderListResult = new GetFlatPortalClientOrderListResult();
      try
      {
        // The cart query is used only when InCart is the sole selected state; InCart combined with
        // other states goes through the general query.
        if (selectedStates.Contains(OrderState.InCart) && selectedStates.Count == 1)
        {
          orderListResult = await loadCartOrderList(tmpPageIndex, tmpOrdersPerRequest);
        }
        else
        {
          // Purchaser sorting requests int.MaxValue orders so that the local reordering below sees
          // the whole result set instead of one page.
          if (this.CurrentSortColumn != OrderListColumn.Purchaser)
            orderListResult = await this.portalClientData.GetFollowUpOrderListAsync(selectedStates, false, tmpPageIndex, tmpOrdersPerRequest, orderListHelper.GetSortParameterString(this.CurrentSortColumn), this.CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, this.currentSearchString);
          else
            orderListResult = await this.portalClientData.GetFollowUpOrderListAsync(selectedStates, false, tmpPageIndex, int.MaxValue, orderListHelper.GetSortParameterString(OrderListColumn.Purchaser), this.CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, this.currentSearchString);
        }
      }
      catch (System.Exception ex)
      {
        // A failed fetch is reported through the message handler and not rethrown. The result then
        // keeps the instance created above, and orders are added only if its Status reports
        // success.
        this.messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconError, PortalClientResourceManager.SiEStringResource.General_Error, PortalClientResourceManager.SiEStringResource.Error_Db_Fetch, PortalClientResourceManager.SiEStringResource.Action_No_Internet_Connection, true, true, LogType.Error, "", new bool?(), false, "", nameof(loadOrderListAsync), "C:\\BuildAgent\\work\\20c96cfed8a4403c\\NavigationService\\ViewModels\\InLabCerecViewSubmittedOrderListViewModel.cs", 113);
      }
      if (orderListResult.Status == GetOrderListResultCode.GetOrderListSuccessful)
      {
        // This is the server's TotalCount, not the number of entries added by this call.
        this.totalOrdersCount = orderListResult.TotalCount;
        if (this.CurrentSortColumn == OrderListColumn.Purchaser)
        {
          List<Order> patientOrders = new List<Order>();
          foreach (Order order1 in (IEnumerable<Order>) orderListResult.Orders)
          {
            Order order = order1;
            // Orders that have an OriginalOrderUid take OriginalPurchaser as the purchaser name
            // used for sorting; other orders keep their own name.
            order.Purchaser.Name = order1.OriginalOrderUid.HasValue ? order1.OriginalPurchaser : order1.Purchaser.Name;
            patientOrders.Add(order);
          }
          // Joining on OrderNumber pairs each order with its entry in patientOrders, and the pairs
          // are sorted by that entry's purchaser name. Duplicate order numbers would produce extra
          // pairs.
          if (this.CurrentListSortDirection == ListSortDirection.Descending)
            orderListResult.Orders = orderListResult.Orders.Join(patientOrders, order => order.OrderNumber, sOrder => sOrder.OrderNumber, (order, sOrder) => new
            {
              order = order,
              sOrder = sOrder
            }).OrderByDescending(c => c.sOrder.Purchaser.Name).Select(c => c.order).ToList();
          else
            orderListResult.Orders = orderListResult.Orders.Join(patientOrders, order => order.OrderNumber, sOrder => sOrder.OrderNumber, (order, sOrder) => new
            {
              order = order,
              sOrder = sOrder
            }).OrderBy(c => c.sOrder.Purchaser.Name).Select(c => c.order).ToList();
        }
        // Entries are appended to OrderList rather than replacing it, so each load adds onto the
        // entries already shown. Each entry is wired to this list's commands and
        // GetOrderAsyncRequested delegate.
        foreach (Order order in orderListResult.Orders)
        {
          IOrderListEntryViewModel orderListEntryViewModel = this.unityContainer.Resolve<IOrderListEntryViewModel>();
          orderListEntryViewModel.InitWithOrder(order);
          orderListEntryViewModel.GetOrderAsyncRequested = this.GetOrderAsyncRequested;
          orderListEntryViewModel.ChatActionViewModel.Command = this.ChatCommand;
          orderListEntryViewModel.ShowOrderActionViewModel.Command = this.ShowOrderCommand;
          orderListEntryViewModel.ShowWorkticketActionViewModel.Command = this.ShowWorkticketCommand;
          this.OrderList.Add(orderListEntryViewModel);
        }
        // The method returns the server total on success and 0 otherwise.
        retVal = this.totalOrdersCount;
      }
      // The no-results message appears only when the list is empty while a non-blank search string
      // is active.
      this.SearchNoOrdersFoundMessageVisibility = this.OrderList.Count == 0 && !string.IsNullOrWhiteSpace(this.currentSearchString) ? Visibility.Visible : Visibility.Collapsed;
      if (this.ordersLoadingCompletedAction != null)
        this.ordersLoadingCompletedAction();
      this.isLoadingOrders = false;
      return retVal;
    }

    /// <summary>
    /// Arguments that are not an Order are ignored. If the full order cannot be fetched, no state
    /// machine request is made.
    /// </summary>
    public override async Task ShowOrderAsync(object order)
    {
      if (order is Order order1)
      {
        Order fullOrder = await this.getOrderAsync(order1.Uid);
        if (fullOrder != null)
          await this.requestStateMachineActionAsync(StateMachineActionRequest.EditOrderSelected, fullOrder);
      }
    }
  }
}
