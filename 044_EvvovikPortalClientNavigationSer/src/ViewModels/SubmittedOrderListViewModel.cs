/*
 * Lists submitted orders one page at a time. LoadOrderListAsync starts over at page zero with a
 * new search text, while UpdateOrderListAsync reloads with the stored search text and page index;
 * both clear the list and then call the virtual loadOrderListAsync. That method asks the portal
 * client data service for a page filtered by order states and search text, sorted by the current
 * column and direction. It wraps each order in an entry view model from the Unity container and
 * wires the entry's show, chat and work ticket buttons to this class's commands. The
 * isLoadingOrders flag turns away overlapping loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    /// <summary>
    /// The list of submitted orders, loaded page by page for the selected states and the search
    /// text; the lab and dentist variants override loadOrderListAsync to add their own actions.
    /// </summary>
    public class SubmittedOrderListViewModel : ViewModelBase, ISubmittedOrderListViewModel
    {
        public static readonly DependencyProperty OrderListProperty =
            DependencyProperty.Register("OrderList", typeof(ObservableCollection<IOrderListEntryViewModel>), typeof(SubmittedOrderListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(IOrderListEntryViewModel), typeof(SubmittedOrderListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty SearchNoOrdersFoundMessageVisibilityProperty =
            DependencyProperty.Register("SearchNoOrdersFoundMessageVisibility", typeof(Visibility), typeof(SubmittedOrderListViewModel), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty IsAcceptedViewProperty =
            DependencyProperty.Register("IsAcceptedView", typeof(bool), typeof(SubmittedOrderListViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The list starts sorted by order date in descending order; both sort values feed the
        /// request in loadOrderListAsync.
        /// </summary>
        public static readonly DependencyProperty CurrentSortColumnProperty =
            DependencyProperty.Register("CurrentSortColumn", typeof(OrderListColumn), typeof(SubmittedOrderListViewModel), new PropertyMetadata(OrderListColumn.OrderDate));

        public static readonly DependencyProperty CurrentListSortDirectionProperty =
            DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection), typeof(SubmittedOrderListViewModel), new PropertyMetadata(ListSortDirection.Descending));

        /// <summary>
        /// These fields are protected so that subclasses overriding loadOrderListAsync share the
        /// same paging, search and loading state.
        /// </summary>
        protected readonly IUnityContainer unityContainer;
        protected IPortalClientData portalClientData;
        protected readonly IOrderListHelper orderListHelper;

        /// <summary>
        /// Set while a load runs; during that time both public load methods return the last total
        /// count instead of starting a second load.
        /// </summary>
        protected bool isLoadingOrders;
        protected int pageIndex;
        protected int totalOrdersCount;
        protected string currentSearchString = string.Empty;
        protected List<OrderState> selectedOrderStates = new List<OrderState>();
        protected Action ordersLoadingAction;
        protected Action ordersLoadingCompletedAction;

        private ICommand showOrderCommand;
        private ICommand showWorkticketCommand;
        private ICommand chatCommand;

        public SubmittedOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer,
            IPortalClientData portalClientData, IOrderListHelper orderListHelper) : base(runtimeData, messageHandler)
        {
            this.unityContainer = unityContainer;
            this.portalClientData = portalClientData;
            this.orderListHelper = orderListHelper;
            OrderList = new ObservableCollection<IOrderListEntryViewModel>();
        }

        public ObservableCollection<IOrderListEntryViewModel> OrderList
        {
            get => (ObservableCollection<IOrderListEntryViewModel>)GetValue(OrderListProperty);
            set => SetValue(OrderListProperty, value);
        }

        public IOrderListEntryViewModel SelectedItem
        {
            get => (IOrderListEntryViewModel)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public Visibility SearchNoOrdersFoundMessageVisibility
        {
            get => (Visibility)GetValue(SearchNoOrdersFoundMessageVisibilityProperty);
            set => SetValue(SearchNoOrdersFoundMessageVisibilityProperty, value);
        }

        /// <summary>
        /// True while the accepted orders are listed (the lab's view sets it).
        /// </summary>
        public bool IsAcceptedView
        {
            get => (bool)GetValue(IsAcceptedViewProperty);
            set => SetValue(IsAcceptedViewProperty, value);
        }

        public OrderListColumn CurrentSortColumn
        {
            get => (OrderListColumn)GetValue(CurrentSortColumnProperty);
            set => SetValue(CurrentSortColumnProperty, value);
        }

        public ListSortDirection CurrentListSortDirection
        {
            get => (ListSortDirection)GetValue(CurrentListSortDirectionProperty);
            set => SetValue(CurrentListSortDirectionProperty, value);
        }

        public Action OrdersLoadingAction { get => ordersLoadingAction; set => ordersLoadingAction = value; }

        public Action OrdersLoadingCompletedAction { get => ordersLoadingCompletedAction; set => ordersLoadingCompletedAction = value; }

        public IPortalClientData PortalClientData => portalClientData;

        public IUnityContainer UnityContainer => unityContainer;

        /// <summary>
        /// The chat column is only as wide as its button while the chat can be used.
        /// </summary>
        public double ChatActionColumnMaxWidth => runtimeData.User != null ? double.PositiveInfinity : 0d;

        public ICommand ShowOrderCommand => showOrderCommand ?? (showOrderCommand = new AsyncRelayCommand(ShowOrderAsync, CanShowOrder));

        public ICommand ShowWorkticketCommand => showWorkticketCommand ?? (showWorkticketCommand = new AsyncRelayCommand(ShowWorkticketAsync, CanShowWorkticket));

        /// <summary>
        /// The chat command uses CanShowOrder as its check, so chat is enabled exactly when showing
        /// the order is.
        /// </summary>
        public ICommand ChatCommand => chatCommand ?? (chatCommand = new AsyncRelayCommand(openChatAsync, CanShowOrder));

        /// <summary>
        /// Reloads the pages listed so far for the given states; returns the total count.
        /// </summary>
        public async Task<int> UpdateOrderListAsync(List<OrderState> selectedStates)
        {
            // Unlike LoadOrderListAsync, this keeps currentSearchString and pageIndex, so the
            // reload repeats the last request's page and search text.
            if (isLoadingOrders)
            {
                return totalOrdersCount;
            }
            OrderList.Clear();
            return await loadOrderListAsync(selectedStates);
        }

        /// <summary>
        /// Starts a new listing from the first page for the given states and search text.
        /// </summary>
        public async Task<int> LoadOrderListAsync(List<OrderState> selectedStates, string searchString = "")
        {
            if (isLoadingOrders)
            {
                return totalOrdersCount;
            }
            // A null search text is stored as empty, and the page index returns to zero before the
            // list is cleared.
            currentSearchString = searchString ?? string.Empty;
            pageIndex = 0;
            OrderList.Clear();
            return await loadOrderListAsync(selectedStates);
        }

        /// <summary>
        /// Fetches one page of orders for the states and adds an entry with the show, chat and work
        /// ticket actions for each; returns the server's total count, or 0 when the request failed.
        /// </summary>
        protected virtual async Task<int> loadOrderListAsync(List<OrderState> selectedStates)
        {
            int retVal = 0;
            // The flag is raised and the loading action is invoked before the request, and both
            // are undone only after the list is rebuilt, so an owner can show progress for the
            // whole load.
            isLoadingOrders = true;
            ordersLoadingAction?.Invoke();
            // The states are stored even if the request fails, so this field reflects the last
            // requested filter.
            selectedOrderStates = selectedStates;
            SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            GetFlatPortalClientOrderListResult result = new GetFlatPortalClientOrderListResult();
            try
            {
                // The page size comes from runtimeData.OrdersPerRequest, orderListHelper turns the
                // sort column into the service's parameter text, and the list direction is mapped
                // to the service's SortDirection values.
                result = await portalClientData.GetFlatOrderListAsync(selectedStates, false, pageIndex, runtimeData.OrdersPerRequest,
                    orderListHelper.GetSortParameterString(CurrentSortColumn),
                    CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString);
            }
            catch (Exception ex)
            {
                // The exception goes to the message handler and the freshly constructed result is
                // kept, so the list is filled only if that default result reports success with
                // orders.
                messageHandler.HandleException(ex, true);
            }
            // A failed status or a null order collection leaves the list empty and returns 0,
            // while totalOrdersCount keeps its previous value.
            if (result.Status == GetOrderListResultCode.GetOrderListSuccessful && result.Orders != null)
            {
                totalOrdersCount = result.TotalCount;
                retVal = result.TotalCount;
                foreach (Order o in result.Orders)
                {
                    // Each entry is resolved anew from the container; only the show, chat and work
                    // ticket actions receive commands, so the row's other actions stay hidden.
                    IOrderListEntryViewModel entryViewModel = unityContainer.Resolve<IOrderListEntryViewModel>();
                    entryViewModel.InitWithOrder(o);
                    entryViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;
                    entryViewModel.ShowOrderActionViewModel.Command = ShowOrderCommand;
                    entryViewModel.ChatActionViewModel.Command = ChatCommand;
                    entryViewModel.ShowWorkticketActionViewModel.Command = ShowWorkticketCommand;
                    OrderList.Add(entryViewModel);
                }
            }
            // The no-results message appears only for an empty list after a non-blank search; an
            // empty result without search text, or with search text made only of spaces, keeps it
            // collapsed.
            SearchNoOrdersFoundMessageVisibility = (OrderList.Count == 0 && !string.IsNullOrWhiteSpace(currentSearchString)) ? Visibility.Visible : Visibility.Collapsed;
            ordersLoadingCompletedAction?.Invoke();
            isLoadingOrders = false;
            return retVal;
        }

        /// <summary>
        /// Marks the entries of the orders just submitted, so the list shows them fading in.
        /// </summary>
        public void HighlightSubmittedOrders(List<Order> submittedOrderList)
        {
            // A null list leaves every entry's flag untouched.
            if (submittedOrderList == null)
            {
                return;
            }
            foreach (IOrderListEntryViewModel entry in OrderList)
            {
                // Every entry's flag is set, true for matches and false for the rest, so earlier
                // highlights are cleared; with submitted orders A and B, only the rows whose
                // AttachedOrderUid equals the Uid of A or B fade.
                entry.SetFadingSwitch = submittedOrderList.Any(o => o.Uid == entry.AttachedOrderUid);
            }
        }

        /// <summary>
        /// The work ticket is enabled for any Order parameter, whatever
        /// getCurrentShowOrderEnabledFlag returns.
        /// </summary>
        public bool CanShowWorkticket(object parameter)
        {
            return parameter is Order;
        }

        public bool CanShowOrder(object parameter)
        {
            return parameter is Order && getCurrentShowOrderEnabledFlag();
        }

        /// <summary>
        /// Fetches the full order by Uid through getOrderAsync before asking the state machine to
        /// edit it; when getOrderAsync returns null, no action is requested.
        /// </summary>
        public virtual async Task ShowOrderAsync(object parameter)
        {
            if (parameter is Order order)
            {
                ShowWaitingIndicator();
                Order orderToShow = await getOrderAsync(order.Uid);
                if (orderToShow != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.EditOrderSelected, orderToShow);
                }
                HideWaitingIndicator(true);
            }
        }

        /// <summary>
        /// Works like ShowOrderAsync but without the waiting indicator, and requests the work
        /// ticket view for the fetched order.
        /// </summary>
        public virtual async Task ShowWorkticketAsync(object parameter)
        {
            if (parameter is Order order)
            {
                Order orderToShow = await getOrderAsync(order.Uid);
                if (orderToShow != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.ShowWorkticketRequested, orderToShow);
                }
            }
        }

        /// <summary>
        /// Passes the list's Order straight to the chat action without fetching the full order
        /// first.
        /// </summary>
        protected virtual async Task openChatAsync(object parameter)
        {
            if (parameter is Order order)
            {
                await requestStateMachineActionAsync(StateMachineActionRequest.OpenOrderInChat, order);
            }
        }
    }
}
