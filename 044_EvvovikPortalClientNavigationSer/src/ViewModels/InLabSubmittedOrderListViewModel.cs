/*
 * Loads submitted orders for the lab list in the same way as the flat list. A selection that holds
 * only InCart goes to the follow-up order endpoint instead. Every row also gets download,
 * model-order and redirect commands. Each of these commands takes the row's Order as its
 * parameter, fetches the current order again by Uid, and then asks the state machine for an
 * action. Their can-execute predicates gate each action by order state, archive flag, the user's
 * workflows or the type of user signed in.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class InLabSubmittedOrderListViewModel : SubmittedOrderListViewModel, IInLabSubmittedOrderListViewModel
    {
        /// <summary>
        /// Created on first access and cached afterwards, so every row gets the same command
        /// instance.
        /// </summary>
        ICommand downloadCaseCommand;
        public ICommand DownloadCaseCommand
        {
            get
            {
                // Both delegates receive the command parameter and cast it to Order. Any other
                // type, or null, leaves the command unable to run and makes execution do nothing.
                return downloadCaseCommand ?? (downloadCaseCommand = new AsyncRelayCommand(DownloadCaseAsync, CanDownloadCase));
            }
        }

        // Added from InLabSubmittedOrderListViewModel.2.cs: the order-model action of a row.
        ICommand orderModelCommand;
        public ICommand OrderModelCommand
        {
            get
            {
                return orderModelCommand ?? (orderModelCommand = new AsyncRelayCommand(OrderModelAsync, CanOrderModelExecute));
            }
        }

        ICommand redirectOrderCommand;
        public ICommand RedirectOrderCommand
        {
            get
            {
                // The redirect action is carried out by CreateRestorationDataAsync, which requests
                // CreateRestorationData from the state machine.
                return redirectOrderCommand ?? (redirectOrderCommand = new AsyncRelayCommand(CreateRestorationDataAsync, CanRedirect));
            }
        }


        public InLabSubmittedOrderListViewModel(IRuntimeData runtimeData,
            IMessageHandler messageHandler,
            IUnityContainer unityContainer,
            IPortalClientData portalClientData,
            IOrderListHelper orderListHelper)
            : base(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper)
        {
            // This is the inherited field that loadCartOrderList and loadOrderListAsync use to
            // query orders.
            this.portalClientData = portalClientData;
        }


        /// <summary>
        /// Cart orders come from GetFollowUpOrderListAsync with a single InCart state. The paging,
        /// sorting and search arguments are the same as for the flat list.
        /// </summary>
        private async Task<GetFlatPortalClientOrderListResult> loadCartOrderList(int tmpPageIndex, int tmpOrdersPerRequest)
        {            
            List<OrderState> list = new List<OrderState>() { OrderState.InCart  };            
            return await portalClientData.GetFollowUpOrderListAsync(list, false, tmpPageIndex, tmpOrdersPerRequest, orderListHelper.GetSortParameterString(CurrentSortColumn), CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString);
        }

        protected override async Task<int> loadOrderListAsync(List<OrderState> selectedStates)
        {
            int retVal = 0;
            isLoadingOrders = true;

            int tmpPageIndex = pageIndex;
            int tmpOrdersPerRequest = runtimeData.OrdersPerRequest;

            // An empty list past page 0 is reloaded from page 0. With OrdersPerRequest 25 and
            // pageIndex 1, the request is page 0 with 50 orders.
            if (OrderList.Count <= 0 && pageIndex > 0)
            {
                tmpPageIndex = 0;
                tmpOrdersPerRequest = (pageIndex + 1) * runtimeData.OrdersPerRequest;
            }

            if (ordersLoadingAction != null)
            {
                ordersLoadingAction(); 
            }

            selectedOrderStates = selectedStates;
            // IsAcceptedView becomes true whenever Accepted is one of the selected states, even
            // when other states are selected with it.
            if (selectedOrderStates.Contains(OrderState.Accepted))
            {
                IsAcceptedView = true;
            }
            else
            {
                IsAcceptedView = false;
            }

            SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            GetFlatPortalClientOrderListResult result = new GetFlatPortalClientOrderListResult();
            try
            {
                // The cart endpoint is used only when InCart is the sole state. A selection such
                // as {InCart, Accepted} goes to GetFlatOrderListAsync.
                if(selectedStates.Contains(OrderState.InCart) && selectedStates.Count == 1)
                {
                    result = await loadCartOrderList(tmpPageIndex, tmpOrdersPerRequest);
                }
                else
                {
                    result = await portalClientData.GetFlatOrderListAsync(selectedStates, false, tmpPageIndex, tmpOrdersPerRequest, orderListHelper.GetSortParameterString(CurrentSortColumn), CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString);
                }
            }
            catch (System.Exception ex)
            {
                // The error is only reported to the user. The method then continues with the
                // default result and returns 0.
                messageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconError, PortalClientResourceManager.SiEStringResource.SiELABEL_ERROR, PortalClientResourceManager.SiEStringResource.SiEMESSAGE_NAVIGATIONSERVICE_ERROROCCOUREDWHILELOADINGORDERLIST, PortalClientResourceManager.SiEStringResource.SiEMESSAGE_ERROROCCOUREDCONTACTUSANDORRETRYLOADINGORDERLIST);
            }
            if (result.Status == GetOrderListResultCode.GetOrderListSuccessful)
            {
                totalOrdersCount = result.TotalCount;
                foreach (Order o in result.Orders)
                {
                    IOrderListEntryViewModel entryViewModel = unityContainer.Resolve<IOrderListEntryViewModel>();
                    entryViewModel.InitWithOrder(o);
                    entryViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;
                    entryViewModel.ChatActionViewModel.Command = ChatCommand;
                    entryViewModel.ShowOrderActionViewModel.Command = ShowOrderCommand;
                    // The lab list adds download, model-order and redirect actions to each row, on
                    // top of the chat, show-order and workticket commands.
                    entryViewModel.DownloadCaseActionViewModel.Command = DownloadCaseCommand;
                    entryViewModel.OrderModelActionViewModel.Command = OrderModelCommand;
                    entryViewModel.ShowWorkticketActionViewModel.Command = ShowWorkticketCommand;
                    entryViewModel.RedirectOrderActionViewModel.Command = RedirectOrderCommand;
                    OrderList.Add(entryViewModel);
                }
                // This is set only on success and holds the server's total count, not the number
                // of rows added.
                retVal = totalOrdersCount;
            }
            // The no-results message is shown only when a search string is active and nothing is
            // listed.
            if ((OrderList.Count == 0) && (!string.IsNullOrWhiteSpace(currentSearchString)))
            {
                SearchNoOrdersFoundMessageVisibility = Visibility.Visible;
            }
            else
            {
                SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;
            }

            if (ordersLoadingCompletedAction != null)
            {
                ordersLoadingCompletedAction(); 
            }

            isLoadingOrders = false;

            return retVal;
        }


        /// <summary>
        /// A download needs an unarchived order in Processing whose dental case file reached
        /// UploadCompleted. The user must also have the "Lab_Order_Download" workflow. A null or
        /// non-Order parameter yields false.
        /// </summary>
        public bool CanDownloadCase(object parameter)
        {
            bool canDownload = false;

            Order order = parameter as Order;
            if (order != null && order.IsDentalCasefileArchived == false)
            {
                canDownload = (order.State == OrderState.Processing) && order.DentalCaseFile.CurrentFileState == FileState.UploadCompleted;
                var userWorkflows = runtimeData.UserWorkflows;
                canDownload = canDownload && userWorkflows.Contains("Lab_Order_Download");
            }

            return canDownload;

        }

        /// <summary>
        /// True only for an unarchived COMPLETED order while a dentist user is signed in;
        /// DELIVERY_COMPLETED does not qualify, unlike for download.
        /// </summary>
        /// <summary>
        /// A model can be ordered only for an order whose InfiniDentOrderId is not "pending" and
        /// only with the "Lab_Infinident_Order_Create" workflow (from the .2.cs version).
        /// </summary>
        public bool CanOrderModelExecute(object parameter)
        {
            // Unlike the other two predicates, this one ignores the archive flag. It needs
            // Processing state, an InfiniDentOrderId that is not exactly "pending" (so a null id
            // passes), and the "Lab_Infinident_Order_Create" workflow.
            bool retVal = false;
            Order order = parameter as Order;
            if (order != null)
            {
                retVal = (order.State == OrderState.Processing) && order.InfiniDentOrderId != "pending" &&
                         runtimeData.UserWorkflows.Contains("Lab_Infinident_Order_Create");
            }
            return retVal;
        }

        /// <summary>
        /// Asks the state machine to order a model for the reloaded order (from the .2.cs version).
        /// </summary>
        public async Task OrderModelAsync(object order)
        {
            // The state machine receives the order fetched again by Uid, not the row's object.
            // Unlike the other actions, no waiting indicator is shown here.
            Order myOrder = order as Order;
            if (myOrder != null)
            {
                Order currentOrder = await getOrderAsync(myOrder.Uid);
                if (currentOrder != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.OrderModelRequested, currentOrder);
                }
            }
        }

        public bool CanRedirect(object parameter)
        {
            bool canRedirect = false;

            Order order = parameter as Order;
            if (order != null && order.IsDentalCasefileArchived == false)
            {
                // A redirect needs an unarchived order in Processing and a signed-in user for whom
                // IsDentistUser is true. When runtimeData.User is null, the result is false.
                canRedirect = (order.State == OrderState.Processing && runtimeData.User != null &&  runtimeData.User.IsDentistUser());
            }

            return canRedirect;

        }

        /// <summary>
        /// This override routes opening the order through the state machine. It fetches the order
        /// again first and skips the request when the fetch returns null.
        /// </summary>
        public override async Task ShowOrderAsync(object order)
        {
            Order myOrder = order as Order;
            if (myOrder != null)
            {
                ShowWaitingIndicator();
                Order orderToShow = await getOrderAsync(myOrder.Uid);
                if (orderToShow != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.OpenOrderInClient, orderToShow);                    
                }
                // The indicator is hidden after an awaited request completes or the fetch returns
                // null. It is hidden in both cases because the call sits outside the null check.
                HideWaitingIndicator(true);
            }
        }


        public async Task DownloadCaseAsync(object parameter)
        {
            Order myOrder = parameter as Order;
            if (myOrder != null)
            {
                // The waiting indicator is shown before the fetch and hidden afterwards, even when
                // no order comes back.
                ShowWaitingIndicator();                
                Order orderToDownload = await getOrderAsync(myOrder.Uid);
                if (orderToDownload != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.OpenDentalCaseFile, orderToDownload);
                }
                HideWaitingIndicator(true);
            }
        }

        /// <summary>
        /// This is the execute action of RedirectOrderCommand. It fetches the order again by Uid
        /// and requests CreateRestorationData for it.
        /// </summary>
        public async Task CreateRestorationDataAsync(object parameter)
        {
            Order myOrder = parameter as Order;
            if (myOrder != null)
            {
                ShowWaitingIndicator();               
                Order order = await getOrderAsync(myOrder.Uid);
                if (order != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.CreateRestorationData, order);
                }
                HideWaitingIndicator(true);
            }
        }


    }


}
