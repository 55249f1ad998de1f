/*
 * Loads submitted in-lab orders into the shared OrderList and offers per-order download,
 * model-order and redirect commands. A selection of only the New state is served by the follow-up
 * order list, while any other selection uses the flat order list. Each command is created lazily
 * and cached, and its Can check tests the Order passed as the command parameter. When a command
 * runs, it refetches the order by Uid and hands the result to the state machine with its own
 * action request. IsAcceptedView follows whether CaseExported is among the selected states.
 */
namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    using Microsoft.Practices.Unity;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;
    using Evvovik.PortalClient.Domain.StateMachine;
    using Evvovik.PortalClient.NavigationService.Commands;
    using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
    using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

    public class InLabSubmittedOrderListViewModel : SubmittedOrderListViewModel, IInLabSubmittedOrderListViewModel

    {
        #region private fields

        /// <summary>
        /// Each stays null until its property getter first runs.
        /// </summary>
        private ICommand downloadCaseCommand;
        private ICommand orderModelCommand;
        private ICommand redirectOrderCommand;

        #endregion

        #region properties

        /// <summary>
        /// Gets the DownloadCaseCommand
        /// </summary>
        public ICommand DownloadCaseCommand
        {
            get
            {
                // Created on first access and reused afterwards, so every order entry binds the
                // same command instance.
                return this.downloadCaseCommand ?? (this.downloadCaseCommand = new AsyncRelayCommand(this.DownloadCaseAsync, this.CanDownloadCase));
            }
        }

        /// <summary>
        /// Gets the OrderModelCommand
        /// </summary>
        public ICommand OrderModelCommand
        {
            get
            {
                return this.orderModelCommand ?? (this.orderModelCommand = new AsyncRelayCommand(this.OrderModelAsync, this.CanOrderModelExecute));
            }
        }

        /// <summary>
        /// Gets the RedirectOrderCommand
        /// </summary>
        public ICommand RedirectOrderCommand
        {
            get
            {
                return this.redirectOrderCommand ?? (this.redirectOrderCommand = new AsyncRelayCommand(this.CreateRestorationDataAsync, this.CanRedirect));
            }
        }

        #endregion

        #region constructor

        public InLabSubmittedOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer, IPortalClientData portalClientData, IOrderListHelper orderListHelper)
            : base(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper)
        {
            this.portalClientData = portalClientData;
        }

        #endregion

        #region ViewModelBase

        /// <summary>
        /// Requests follow-up orders in state New with the current sort column, direction and
        /// search string, using page values already computed by the caller.
        /// </summary>
        private async Task<GetFlatPortalClientOrderListResult> loadCartOrderList(int tmpPageIndex, int tmpOrdersPerRequest)
        {
            var orderState = new List<OrderState>() { OrderState.New };
            return await this.portalClientData.GetFollowUpOrderListAsync(orderState, false, tmpPageIndex, tmpOrdersPerRequest, this.orderListHelper.GetSortParameterString(this.CurrentSortColumn), this.CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.Descending : SortDirection.Ascending, null, this.currentSearchString);
        }

        /// <summary>
        /// Appends to OrderList and returns the total order count on success, or 0 when the request
        /// fails or throws.
        /// </summary>
        protected override async Task<int> loadOrderListAsync(List<OrderState> selectedStates)
        {
            int retVal = 0;
            this.isLoadingOrders = true;
            int pageIndexTmp = this.pageIndex;
            int ordersPerRequestTmp = this.runtimeData.OrdersPerRequest;
            // An empty list with a non-zero page index is reloaded from page 0 with enough orders
            // to cover every page so far. For example, pageIndex 3 with 25 per request asks for
            // 100 orders.
            if (this.OrderList.Count <= 0 && this.pageIndex > 0)
            {
                pageIndexTmp = 0;
                ordersPerRequestTmp = (this.pageIndex + 1) * this.runtimeData.OrdersPerRequest;
            }

            if (this.ordersLoadingAction != null)
            {
                this.ordersLoadingAction();
            }

            this.selectedOrderStates = selectedStates;

            // This is true whenever CaseExported appears in the selection, even alongside other
            // states.
            if (selectedOrderStates.Contains(OrderState.CaseExported))
            {
                this.IsAcceptedView = true;
            }
            else
            {
                this.IsAcceptedView = false;
            }

            this.SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            var orderListResult = new GetFlatPortalClientOrderListResult();
            try
            {

                // Only a selection made of New alone takes the follow-up path. For example, {New}
                // calls loadCartOrderList, while {New, CaseExported} uses the flat list.
                if (selectedStates.Contains(OrderState.New) && selectedStates.Count == 1)
                {
                    orderListResult = await this.loadCartOrderList(pageIndexTmp, ordersPerRequestTmp);
                }
                else
                {
                    orderListResult = await this.portalClientData.GetFlatOrderListAsync(selectedStates, false, pageIndexTmp, ordersPerRequestTmp, this.orderListHelper.GetSortParameterString(this.CurrentSortColumn), this.CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.Descending : SortDirection.Ascending, null, this.currentSearchString);
                }
            }
            catch (Exception ex)
            {
                // The exception is handled and not rethrown, so the completion callback and the
                // reset of isLoadingOrders below still run.
                this.messageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.OKOnly, SiEStringResource.ErrorCaption, SiEStringResource.LoadingOrdersFailed, SiEStringResource.PleaseLoginAgainAndIfProblemPersistsContactEvvovik);
            }

            if (orderListResult.Status == GetOrderListResultCode.Success)
            {
                this.totalOrdersCount = orderListResult.TotalCount;

                // Every entry is bound to the six action commands of this list, including the
                // lazily created in-lab ones.
                foreach (Order order in orderListResult.Orders)
                {
                    var newVM = this.unityContainer.Resolve<IOrderListEntryViewModel>();
                    newVM.InitWithOrder(order);
                    newVM.GetOrderAsyncRequested = GetOrderAsyncRequested;
                    newVM.ChatActionViewModel.Command = this.ChatCommand;
                    newVM.ShowOrderActionViewModel.Command = this.ShowOrderCommand;
                    newVM.DownloadCaseActionViewModel.Command = this.DownloadCaseCommand;
                    newVM.OrderModelActionViewModel.Command = this.OrderModelCommand;
                    newVM.ShowWorkticketActionViewModel.Command = this.ShowWorkticketCommand;
                    newVM.RedirectOrderActionViewModel.Command = this.RedirectOrderCommand;
                    this.OrderList.Add(newVM);
                }

                // Set only on success, so a failed or thrown request returns 0.
                retVal = this.totalOrdersCount;
            }

            // The no-results message is shown only when a search string is active and nothing has
            // been loaded.
            this.SearchNoOrdersFoundMessageVisibility = this.OrderList.Count == 0 && !string.IsNullOrWhiteSpace(this.currentSearchString) ? Visibility.Visible : Visibility.Collapsed;

            if (this.ordersLoadingCompletedAction != null)
            {
                this.ordersLoadingCompletedAction();
            }

            this.isLoadingOrders = false;
            return retVal;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns true only for an Order with an unarchived casefile and state CaseExported or
        /// CasefileComplete. Its DentalCaseFile must be Available, and the user's workflows must
        /// contain the download workflow name. A null or non-Order parameter gives false, while an
        /// Order with a null DentalCaseFile would throw here.
        /// </summary>
        public bool CanDownloadCase(object parameter)
        {
            bool retVal = false;
            var tmpOrder = parameter as Order;
            if (tmpOrder != null && !tmpOrder.IsDentalCasefileArchived)
            {
                retVal = (tmpOrder.State == OrderState.CaseExported || tmpOrder.State == OrderState.CasefileComplete) &&
                         tmpOrder.DentalCaseFile.CurrentFileState == FileState.Available;
                var workflowList = this.runtimeData.UserWorkflows;
                retVal = retVal && workflowList.Contains("Lab_Order_Download");
            }

            return retVal;
        }

        public bool CanOrderModelExecute(object parameter)
        {
            bool retVal = false;
            var tmpOrder = parameter as Order;
            if (tmpOrder != null)
            {
                var workflowList = this.runtimeData.UserWorkflows;
                // The "pending" comparison is an exact, case-sensitive string match. Unlike the
                // other checks, this one does not test whether the casefile is archived.
                retVal = tmpOrder.State == OrderState.CaseExported && tmpOrder.InfiniDentOrderId != "pending" &&
                         workflowList.Contains("Lab_Infinident_Order_Create");
            }

            return retVal;
        }

        public bool CanRedirect(object parameter)
        {
            bool retVal = false;
            var tmpOrder = parameter as Order;
            if (tmpOrder != null && !tmpOrder.IsDentalCasefileArchived)
            {
                // Requires a current user who is a dentist user, and a null User yields false
                // before IsDentistUser is called.
                retVal = tmpOrder.State == OrderState.CaseExported && this.runtimeData.User != null &&
                         this.runtimeData.User.IsDentistUser();
            }

            return retVal;
        }

        /// <summary>
        /// Hands the state machine the order returned by getOrderAsync for the clicked order's Uid
        /// rather than the list's instance. A non-Order parameter or a null fetch result ends the
        /// call without any action.
        /// </summary>
        public override async Task ShowOrderAsync(object order)
        {
            var tmpOrder = order as Order;
            if (tmpOrder != null)
            {
                Order currentOrder = await this.getOrderAsync(tmpOrder.Uid);
                if (currentOrder != null)
                {
                    await this.requestStateMachineActionAsync(StateMachineActionRequest.ShowCaseFile, currentOrder);
                }
            }
        }

        /// <summary>
        /// Follows the same refetch-then-request pattern as ShowOrderAsync, with the
        /// DownloadDocumentCase action.
        /// </summary>
        public async Task DownloadCaseAsync(object parameter)
        {
            var tmpOrder = parameter as Order;
            if (tmpOrder != null)
            {
                Order currentOrder = await this.getOrderAsync(tmpOrder.Uid);
                if (currentOrder != null)
                {
                    await this.requestStateMachineActionAsync(StateMachineActionRequest.DownloadDocumentCase, currentOrder);
                }
            }
        }

        /// <summary>
        /// Refetches the order by Uid and requests OrderInfinidentModel, doing nothing if the fetch
        /// returns null.
        /// </summary>
        public async Task OrderModelAsync(object order)
        {
            var tmpOrder = order as Order;
            if (tmpOrder != null)
            {
                Order currentOrder = await this.getOrderAsync(tmpOrder.Uid);
                if (currentOrder != null)
                {
                    await this.requestStateMachineActionAsync(StateMachineActionRequest.OrderInfinidentModel, currentOrder);
                }
            }
        }

        /// <summary>
        /// Runs behind RedirectOrderCommand: it refetches the order and requests the RedirectOrder
        /// state machine action.
        /// </summary>
        public async Task CreateRestorationDataAsync(object parameter)
        {
            var tmpOrder = parameter as Order;
            if (tmpOrder != null)
            {
                Order currentOrder = await this.getOrderAsync(tmpOrder.Uid);
                if (currentOrder != null)
                {
                    await this.requestStateMachineActionAsync(StateMachineActionRequest.RedirectOrder, currentOrder);
                }
            }
        }

        #endregion
    }
}
