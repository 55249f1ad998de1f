/*
 * Loads the cart's orders page by page from the portal client data and wraps each one in an entry
 * view model resolved from the Unity container. The entries are shown in one observable
 * collection. A reload keeps check marks by matching orders on Uid, and each check change
 * recomputes AllOrdersChecked and re-queries command states. Edit fetches the order again and
 * hands it to the state machine. Delete removes the order from the cart on the server and from the
 * list, then raises OrderDeleted. Submit hands the checked orders to the state machine.
 * CreatedOrder must be set before a load for that order's entry to be checked and selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The cart: the orders in the cart state, each with a check mark; the checked ones are
    /// submitted together. The lab and dentist variants load the list in their own way.
    /// </summary>
    public abstract class CartOrderListViewModel : ViewModelBase, ICartOrderListViewModel
    {
        /// <summary>
        /// Starts null; the constructor sets a collection, and loads clear and refill that same
        /// instance rather than replacing it.
        /// </summary>
        public static readonly DependencyProperty CartOrderListProperty =
            DependencyProperty.Register("CartOrderList", typeof(ObservableCollection<IOrderListEntryViewModel>), typeof(CartOrderListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(IOrderListEntryViewModel), typeof(CartOrderListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty AllOrdersCheckedProperty =
            DependencyProperty.Register("AllOrdersChecked", typeof(bool), typeof(CartOrderListViewModel), new PropertyMetadata(false));

        public static readonly DependencyProperty EmptyCartMessageVisibilityProperty =
            DependencyProperty.Register("EmptyCartMessageVisibility", typeof(Visibility), typeof(CartOrderListViewModel), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty SearchNoOrdersFoundMessageVisibilityProperty =
            DependencyProperty.Register("SearchNoOrdersFoundMessageVisibility", typeof(Visibility), typeof(CartOrderListViewModel), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// By default the cart is sorted by order date, newest first. Each page request turns these
        /// into the server's sort string and sort direction.
        /// </summary>
        public static readonly DependencyProperty CurrentSortColumnProperty =
            DependencyProperty.Register("CurrentSortColumn", typeof(OrderListColumn), typeof(CartOrderListViewModel), new PropertyMetadata(OrderListColumn.OrderDate));

        public static readonly DependencyProperty CurrentListSortDirectionProperty =
            DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection), typeof(CartOrderListViewModel), new PropertyMetadata(ListSortDirection.Descending));

        /// <summary>
        /// Shared with subclasses. The container builds the entries, orderData removes orders from
        /// the cart, portalClientData fetches the pages, and orderListHelper builds the sort
        /// string.
        /// </summary>
        protected readonly IUnityContainer unityContainer;
        protected readonly IOrderData orderData;
        protected readonly IPortalClientData portalClientData;
        protected readonly IOrderListHelper orderListHelper;

        /// <summary>
        /// The cart lists the orders in these states.
        /// </summary>
        protected List<OrderState> orderStates = new List<OrderState> { OrderState.InCart };
        /// <summary>
        /// Kept so that UpdateOrderListAsync reloads with the last search, and so that an empty
        /// cart can be told apart from an empty search result.
        /// </summary>
        protected string currentSearchString = string.Empty;
        /// <summary>
        /// Set by createOrderViewModel when a fetched order has the same Uid as createdOrder.
        /// </summary>
        protected IOrderListEntryViewModel createdOrderViewModel;
        protected Order createdOrder;

        /// <summary>
        /// Each command is created on first access and reused afterwards.
        /// </summary>
        private ICommand editOrderCommand;
        private ICommand deleteOrderCommand;
        private ICommand checkAllOrdersCommand;

        /// <summary>
        /// Raised after the remove call returns and the entry has been dropped; the event carries
        /// the order and the name OrderDeleted.
        /// </summary>
        public event EventHandler<EntityPropertyChangedEventArgs> OrderDeleted;

        protected CartOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer,
            IOrderData orderData, IPortalClientData portalClientData, IOrderListHelper orderListHelper) : base(runtimeData, messageHandler)
        {
            this.unityContainer = unityContainer;
            this.orderData = orderData;
            this.portalClientData = portalClientData;
            this.orderListHelper = orderListHelper;
            // Ensures that Clear, Add and the LINQ calls on CartOrderList have a collection to
            // work on.
            CartOrderList = new ObservableCollection<IOrderListEntryViewModel>();
        }

        public ObservableCollection<IOrderListEntryViewModel> CartOrderList
        {
            get => (ObservableCollection<IOrderListEntryViewModel>)GetValue(CartOrderListProperty);
            set => SetValue(CartOrderListProperty, value);
        }

        public IOrderListEntryViewModel SelectedItem
        {
            get => (IOrderListEntryViewModel)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool AllOrdersChecked
        {
            get => (bool)GetValue(AllOrdersCheckedProperty);
            set => SetValue(AllOrdersCheckedProperty, value);
        }

        public Visibility EmptyCartMessageVisibility
        {
            get => (Visibility)GetValue(EmptyCartMessageVisibilityProperty);
            set => SetValue(EmptyCartMessageVisibilityProperty, value);
        }

        public Visibility SearchNoOrdersFoundMessageVisibility
        {
            get => (Visibility)GetValue(SearchNoOrdersFoundMessageVisibilityProperty);
            set => SetValue(SearchNoOrdersFoundMessageVisibilityProperty, value);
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

        /// <summary>
        /// The order just created; the next load selects and checks its entry.
        /// </summary>
        public Order CreatedOrder
        {
            get => createdOrder;
            set
            {
                createdOrder = value;
                // Drops the entry matched to the previous created order; a later
                // createOrderViewModel call for the new order's Uid sets it again.
                createdOrderViewModel = null;
            }
        }

        /// <summary>
        /// Edit and delete share one can-execute check: the parameter must be an Order and
        /// getCurrentShowOrderEnabledFlag must return true.
        /// </summary>
        public ICommand EditOrderCommand => editOrderCommand ?? (editOrderCommand = new AsyncRelayCommand(editOrderAsync, CanEditOrder));

        public ICommand DeleteOrderCommand => deleteOrderCommand ?? (deleteOrderCommand = new AsyncRelayCommand(deleteOrderAsync, CanEditOrder));

        public ICommand CheckAllOrdersCommand => checkAllOrdersCommand ?? (checkAllOrdersCommand = new RelayCommand(checkAllOrders));

        public Task<int> LoadCartOrderListAsync(string searchString = "")
        {
            return LoadCartOrderListAsync(searchString, CancellationToken.None);
        }

        /// <summary>
        /// Fetches every page of the cart for the search text and rebuilds the list, keeping the
        /// check marks; returns the number of orders listed.
        /// </summary>
        public virtual async Task<int> LoadCartOrderListAsync(string searchString, CancellationToken ct = default(CancellationToken))
        {
            // A null search becomes empty, so the later IsNullOrWhiteSpace checks and reloads
            // always get a string.
            currentSearchString = searchString ?? string.Empty;
            EmptyCartMessageVisibility = Visibility.Collapsed;
            SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;
            // Pages are collected here and CartOrderList is rebuilt only at the end, so the old
            // entries are still there when check marks are copied from them.
            List<IOrderListEntryViewModel> cartOrders = new List<IOrderListEntryViewModel>();
            int pageIndex = 0;
            int totalCount = 0;
            try
            {
                do
                {
                    GetFlatPortalClientOrderListResult result = await portalClientData.GetFlatOrderListAsync(orderStates, false, pageIndex, runtimeData.OrdersPerRequest,
                        orderListHelper.GetSortParameterString(CurrentSortColumn),
                        CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null, currentSearchString, ct);
                    // The loop stops on cancellation, a failure code or an empty page. The
                    // empty-page check also ends it if TotalCount promises more orders than the
                    // server returns.
                    if (ct.IsCancellationRequested || result.Status != GetOrderListResultCode.GetOrderListSuccessful || result.Orders == null || result.Orders.Count == 0)
                    {
                        break;
                    }
                    // Read from each page. Example: a total of 45 with 20 orders per request
                    // fetches pages 0, 1 and 2 with 20, 20 and 5 orders; the count reaches 45 and
                    // the loop ends.
                    totalCount = result.TotalCount;
                    foreach (Order order in result.Orders)
                    {
                        IOrderListEntryViewModel entry = createOrderViewModel(order);
                        IOrderListEntryViewModel old = CartOrderList.FirstOrDefault(x => x.AttachedOrderUid == order.Uid);
                        // An order that is already listed keeps its old check mark; a new order
                        // keeps whatever IsChecked its entry already has.
                        entry.IsChecked = old != null ? old.IsChecked : entry.IsChecked;
                        cartOrders.Add(entry);
                    }
                    pageIndex++;
                }
                while (cartOrders.Count < totalCount);
            }
            catch (Exception ex)
            {
                // An exception ends the paging, but the pages fetched before it are still shown
                // below.
                messageHandler.HandleException(ex, true);
            }
            // On cancellation the shown list is left as it was and 0 is returned, even if some
            // pages were fetched.
            if (ct.IsCancellationRequested)
            {
                return 0;
            }
            // Cleared and refilled in place, because bindings keep the same collection instance.
            CartOrderList.Clear();
            foreach (IOrderListEntryViewModel entry in cartOrders)
            {
                CartOrderList.Add(entry);
            }
            if (CartOrderList.Count == 0)
            {
                // With no search text an empty result means the cart is empty; with search text it
                // means nothing matched.
                if (string.IsNullOrWhiteSpace(currentSearchString))
                {
                    EmptyCartMessageVisibility = Visibility.Visible;
                }
                else
                {
                    SearchNoOrdersFoundMessageVisibility = Visibility.Visible;
                }
            }
            // If a match for createdOrder was found, that entry is checked and selected after the
            // list is built.
            if (createdOrderViewModel != null)
            {
                createdOrderViewModel.IsChecked = true;
                SelectedItem = createdOrderViewModel;
            }
            // Recomputed after the rebuild so the marker describes the new list.
            setAllOrdersCheckedMarker();
            return CartOrderList.Count;
        }

        public virtual Task<int> UpdateOrderListAsync()
        {
            // Reloads with the last search text and no way to cancel.
            return LoadCartOrderListAsync(currentSearchString, CancellationToken.None);
        }

        /// <summary>
        /// Clears the list and the created-order link, so the next load has no check marks to carry
        /// over and nothing to select automatically.
        /// </summary>
        public void CleanUp()
        {
            CartOrderList.Clear();
            createdOrderViewModel = null;
            createdOrder = null;
            SelectedItem = null;
        }

        public bool CanSubmitCart()
        {
            // True if at least one entry is checked; an empty cart gives false.
            return CartOrderList.Any(o => o.IsChecked);
        }

        /// <summary>
        /// Hands the checked orders to the state machine, which shows the submit dialog.
        /// </summary>
        public async Task SubmitCartAsync()
        {
            // Checked entries whose CurrentOrder is null are skipped, so the request can hold
            // fewer orders than are checked.
            List<Order> checkedOrders = CartOrderList.Where(o => o.IsChecked).Select(o => o.CurrentOrder).Where(o => o != null).ToList();
            if (checkedOrders.Count > 0)
            {
                await requestStateMachineActionAsync(StateMachineActionRequest.SubmitCartRequested, checkedOrders);
            }
        }

        public bool CanEditOrder(object parameter)
        {
            return parameter is Order && getCurrentShowOrderEnabledFlag();
        }

        /// <summary>
        /// Builds the entry for an order with the cart's edit and delete actions; a check mark
        /// change updates the "all checked" marker.
        /// </summary>
        protected virtual IOrderListEntryViewModel createOrderViewModel(Order order)
        {
            // A new entry is resolved for each order. All entries share the same edit and delete
            // commands, and the Order passed as the command parameter tells which order to act on.
            IOrderListEntryViewModel entry = unityContainer.Resolve<IOrderListEntryViewModel>();
            entry.InitWithOrder(order);
            entry.GetOrderAsyncRequested = GetOrderAsyncRequested;
            entry.EditOrderActionViewModel.Command = EditOrderCommand;
            entry.DeleteOrderActionViewModel.Command = DeleteOrderCommand;
            // Every check change on the entry recomputes AllOrdersChecked.
            entry.IsCheckedChanged = setAllOrdersCheckedMarker;
            if (createdOrder != null && createdOrder.Uid == order.Uid)
            {
                createdOrderViewModel = entry;
            }
            return entry;
        }

        /// <summary>
        /// AllOrdersChecked is true when the cart holds orders and every one is checked.
        /// </summary>
        protected void setAllOrdersCheckedMarker()
        {
            // Example: three entries with two checked give false, and all three checked give true.
            // An empty list gives false even though All would return true.
            AllOrdersChecked = CartOrderList.Count > 0 && CartOrderList.All(o => o.IsChecked);
            // Makes WPF re-evaluate CanExecute, so commands such as submit follow the check marks.
            CommandManager.InvalidateRequerySuggested();
        }

        private void checkAllOrders(object parameter)
        {
            // Toggles: if every entry is checked, all are unchecked; otherwise all are checked.
            // Example: two of three checked gives true. An empty list gives true, but there is
            // nothing to check.
            bool check = !(CartOrderList.Count > 0 && CartOrderList.All(o => o.IsChecked));
            foreach (IOrderListEntryViewModel entry in CartOrderList)
            {
                entry.IsChecked = check;
            }
            setAllOrdersCheckedMarker();
        }

        private async Task editOrderAsync(object parameter)
        {
            if (parameter is Order order)
            {
                // Fetches the order again by Uid; if null comes back, nothing is sent to the state
                // machine.
                Order orderToEdit = await getOrderAsync(order.Uid);
                if (orderToEdit != null)
                {
                    await requestStateMachineActionAsync(StateMachineActionRequest.EditOrderSelected, orderToEdit);
                }
            }
        }

        /// <summary>
        /// Takes the order out of the cart, drops its entry and tells the listeners.
        /// </summary>
        private async Task deleteOrderAsync(object parameter)
        {
            if (parameter is Order order)
            {
                try
                {
                    // Once this call returns, the entry is removed. An exception skips the removal
                    // and the event, and goes to the message handler instead.
                    RemoveOrderFromCartResult result = await orderData.RemoveOrderFromCartAsync(order.Uid);
                    IOrderListEntryViewModel entry = CartOrderList.FirstOrDefault(o => o.AttachedOrderUid == order.Uid);
                    if (entry != null)
                    {
                        CartOrderList.Remove(entry);
                    }
                    // The empty-cart message is shown only when the last entry has gone and no
                    // search is active; otherwise it is hidden.
                    EmptyCartMessageVisibility = CartOrderList.Count == 0 && string.IsNullOrWhiteSpace(currentSearchString) ? Visibility.Visible : Visibility.Collapsed;
                    setAllOrdersCheckedMarker();
                    OrderDeleted?.Invoke(this, new EntityPropertyChangedEventArgs(order, nameof(OrderDeleted)));
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true);
                }
            }
        }
    }
}
