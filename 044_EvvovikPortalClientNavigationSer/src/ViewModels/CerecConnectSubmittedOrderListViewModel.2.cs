/*
 * Loads one page of submitted orders into the shared OrderList inherited from the base order-list
 * view model. It asks the portal data service for a flat, sorted and searched order list. Each
 * returned order is wrapped in an entry view model resolved from the Unity container, and that
 * entry's show, chat and work-ticket actions are bound to this list's commands. The loading and
 * loading-completed callbacks run around the request, and isLoadingOrders is set for its whole
 * duration.
 */
namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    using Microsoft.Practices.Unity;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;
    using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
    using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows;
    using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

    public class CerecConnectSubmittedOrderListViewModel : SubmittedOrderListViewModel, ICerecConnectSubmittedOrderListViewModel
    {
        #region Constructors

        public CerecConnectSubmittedOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer, IPortalClientData portalClientData, IOrderListHelper orderListHelper)
            : base(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper)
        {
        }

        #endregion

        #region ViewModelBase

        /// <summary>
        /// Appends to OrderList rather than replacing it, and returns the server's total order
        /// count on success or 0 otherwise.
        /// </summary>
        protected override async Task<int> loadOrderListAsync(List<OrderState> selectedStates)
        {
            int retVal = 0;
            this.isLoadingOrders = true;
            int pageIndexTmp = this.pageIndex;
            int ordersPerRequestTmp = this.runtimeData.OrdersPerRequest;
            // An empty list with a non-zero page index is refilled in one request from page 0 that
            // covers every page up to the current one. For example, pageIndex 2 with
            // OrdersPerRequest 50 requests page 0 with 150 orders.
            if (this.OrderList.Count <= 0 && this.pageIndex > 0)
            {
                pageIndexTmp = 0;
                ordersPerRequestTmp = ((this.pageIndex + 1) * this.runtimeData.OrdersPerRequest);
            }

            if (this.ordersLoadingAction != null)
            {
                this.ordersLoadingAction();
            }

            this.selectedOrderStates = selectedStates;
            this.SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            // Gives the status check below an object to read when the request throws.
            var orderListResult = new GetFlatPortalClientOrderListResult();
            try
            {
                orderListResult = await this.portalClientData.GetFlatOrderListAsync(selectedOrderStates, false, pageIndexTmp, ordersPerRequestTmp, this.orderListHelper.GetSortParameterString(this.CurrentSortColumn), this.CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.Descending : SortDirection.Ascending, null, this.currentSearchString);
            }
            catch (Exception ex)
            {
                // The exception is handled here and not rethrown, so the completion callback still
                // runs and isLoadingOrders is reset below.
                this.messageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.OKOnly, SiEStringResource.ErrorCaption, SiEStringResource.LoadingOrdersFailed, SiEStringResource.PleaseLoginAgainAndIfProblemPersistsContactEvvovik);
            }

            if (orderListResult.Status == GetOrderListResultCode.Success)
            {
                this.totalOrdersCount = orderListResult.TotalCount;
                retVal = orderListResult.TotalCount;

                foreach (Order order in orderListResult.Orders)
                {
                    var newVM = this.unityContainer.Resolve<IOrderListEntryViewModel>();
                    newVM.InitWithOrder(order);
                    newVM.GetOrderAsyncRequested = GetOrderAsyncRequested;
                    newVM.ShowOrderActionViewModel.Command = this.ShowOrderCommand;
                    newVM.ChatActionViewModel.Command = this.ChatCommand;
                    newVM.ShowWorkticketActionViewModel.Command = this.ShowWorkticketCommand;
                    this.OrderList.Add(newVM);
                }
            }

            // The no-results message appears only when a search string is set and the list is
            // still empty, so an empty unfiltered list keeps it hidden.
            this.SearchNoOrdersFoundMessageVisibility = this.OrderList.Count == 0 && !string.IsNullOrWhiteSpace(this.currentSearchString) ? Visibility.Visible : Visibility.Collapsed;
            if (this.ordersLoadingCompletedAction != null)
            {
                this.ordersLoadingCompletedAction();
            }

            this.isLoadingOrders = false;
            return retVal;
        }

        #endregion
    }
}
