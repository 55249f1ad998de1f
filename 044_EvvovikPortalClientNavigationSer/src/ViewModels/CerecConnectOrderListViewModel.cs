/*
 * Runs an order list screen that switches between two child view models, a cart list and a
 * submitted-orders list, and shows whichever is active through CurrentOrderListViewModel. Check
 * flags for cart, ordered, accepted, declined and all are turned into OrderState lists by
 * GetCurrentFilterSettings, and LoadOrdersAsync turns such lists back into flags. The chosen child
 * then loads or refreshes its orders and returns a count, which feeds the header and count text.
 * Delegates given to the setter overrides are passed on to both children, so they need the
 * submitted child that the constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class CerecConnectOrderListViewModel : OrderListViewModel , ICerecConnectOrderListViewModel
    {
        #region properties
        /// <summary>
        /// Submitted-orders child, created in the constructor and made the current list there.
        /// </summary>
        protected CerecConnectSubmittedOrderListViewModel cerecConnectSubmittedViewModel;
        /// <summary>
        /// Same instance the base receives as its cart list, kept with its cart-specific type so
        /// cart loading, submitting and the OrderDeleted event can be reached.
        /// </summary>
        protected ICerecConnectCartOrderListViewModel cerecConnectCartOrderListViewModel;
        #endregion

        #region constructor
        public CerecConnectOrderListViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData, ISubmittedOrderListViewModel submittedOrderListViewModel,
            ICerecConnectCartOrderListViewModel cartOrderListViewModel, IOrderListHelper orderListHelper, IFileTransferData fileTransferData)
            : base(messageHandler, runtimeData, submittedOrderListViewModel, cartOrderListViewModel, orderListHelper, fileTransferData)
        {
            this.cerecConnectCartOrderListViewModel = cartOrderListViewModel;
            // Cart deletions are routed to OrderDeletedFromCart; the finalizer removes this
            // handler.
            cerecConnectCartOrderListViewModel.OrderDeleted += OrderDeletedFromCart;
            // Because this runs last, the submitted list starts as the current list.
            generateSubmittedOrderListViewModel();
        }

        /// <summary>
        /// Detaches the OrderDeleted handler when the object is finalized.
        /// </summary>
        ~CerecConnectOrderListViewModel()
        {
            cerecConnectCartOrderListViewModel.OrderDeleted -= OrderDeletedFromCart;
        }

        #endregion

        #region methods

        private void generateSubmittedOrderListViewModel()
        {
            // Built directly from fields the base class holds, rather than taken from the
            // constructor arguments like the cart child.
            var viewModel = new CerecConnectSubmittedOrderListViewModel(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper);
            CurrentOrderListViewModel = viewModel;
            this.cerecConnectSubmittedViewModel = viewModel;
        }
        #endregion
        
        /// <summary>
        /// Loads orders acording to the filter settings. 
        /// </summary>
        /// <param name="parameter"></param>
        protected override async Task loadOrdersAccordingToFilterSettingsAsync(object parameter)
        {
            // The cart flag is cleared first, so the filter settings never yield InCart here; if
            // only the cart flag was set, the list is empty and LoadOrdersAsync loads nothing.
            CartOrdersIsChecked = false;
            var currentStates = GetCurrentFilterSettings();
            await LoadOrdersAsync(currentStates);
        }

        /// <summary>
        /// Requests a logout.
        /// </summary>
        /// <param name="parameter"></param>
        protected override async Task logout(object parameter)
        {
            // Logout is left to the state machine through the same request path the children use.
            await requestStateMachineActionAsync(StateMachineActionRequest.LogoutRequested);
        }

        protected override void setCreatedOrder(Order order)
        {
            createdOrder = order;
            // Keeps the base field and the cart child pointing to the same order.
            cerecConnectCartOrderListViewModel.CreatedOrder = order;
        }

        protected override void setStateMachineActionRequested(Func<StateMachineActionRequest, object, Task> value)
        {
            // The base receives the delegate first, then each child gets the same instance.
            base.setStateMachineActionRequested(value);
            cerecConnectCartOrderListViewModel.StateMachineActionRequested = value;
            cerecConnectSubmittedViewModel.StateMachineActionRequested = value;
        }

        protected override void setUpdateStepMenuItemActionRequested(Action<StepMenuItemFunction, bool, bool, bool, bool, bool, bool> value)
        {
            base.setUpdateStepMenuItemActionRequested(value);
            cerecConnectCartOrderListViewModel.UpdateStepMenuItemActionRequested = value;
            cerecConnectSubmittedViewModel.UpdateStepMenuItemActionRequested = value;
        }

        public override async Task GetCart()
        {
            ShowWaitingIndicator();

            // Only the cart view stays marked; the other single-state flags are cleared.
            AcceptedOrdersIsChecked = false;
            DeclinedOrdersIsChecked = false;
            OrderedOrdersIsChecked = false;
            HeaderText = orderListHelper.CreateHeaderText(new List<OrderState>() { OrderState.InCart }, runtimeData.ClientType, false);

            OrderCountWithListRangeText = string.Empty;

            // The count text is built for InCart and NotInCart, although the header names only
            // InCart.
            List<OrderState> selectedOrderStates = new List<OrderState>() { OrderState.InCart, OrderState.NotInCart };
            var count = await cerecConnectCartOrderListViewModel.LoadCartOrderListAsync(SearchString);
            // With no user, the count text falls back to Listrange.all.
            OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(count, selectedOrderStates, runtimeData.User?.GetListrange() ?? Listrange.all, PortalClientType.CerecConnectOrder);


            HideWaitingIndicator(true);
        }

        public override async Task SubmitCartAsync(object obj = null)
        {
            // Submission is left entirely to the cart child.
            await cerecConnectCartOrderListViewModel.SubmitCartAsync();
        }

        public override bool CanSubmitCartExecute(object obj = null)
        {
            return cerecConnectCartOrderListViewModel.CanSubmitCart();
        }

        public override void Initialize()
        {
            // Delegates are copied at this moment, so Initialize has to run after
            // GetOrderAsyncRequested is set; a later value does not reach the children.
            cerecConnectSubmittedViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;
            cerecConnectCartOrderListViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;

            // Only the submitted child reports loading start and end to this object.
            cerecConnectSubmittedViewModel.OrdersLoadingAction = ordersLoading;
            cerecConnectSubmittedViewModel.OrdersLoadingCompletedAction = ordersLoadingCompleted;

            SetUserData();
        }

        public override async Task ShowSubmittedOrdersAsync(List<Order> submittedOrderList)
        {
            // Forces the Ordered filter so the newly submitted orders are in the list before they
            // are highlighted.
            await LoadOrdersAsync(new List<OrderState>() { OrderState.Ordered });
            cerecConnectSubmittedViewModel.HighlightSubmittedOrders(submittedOrderList);
        }

        public override async Task LoadOrdersAsync(List<OrderState> orderStates)
        {
            ShowWaitingIndicator();

            OrderCountWithListRangeText = string.Empty;

            // When the cart button is hidden, InCart is dropped from the caller's list itself:
            // [InCart] becomes [Ordered], and [InCart, Accepted] becomes [Accepted].
            if (!IsCartOrdersButtonVisible && orderStates.Contains(OrderState.InCart))
            {
                orderStates.Remove(OrderState.InCart);
                if (orderStates.Count == 0)
                {
                    orderStates.Add(OrderState.Ordered);
                }
            }

            // An empty list from the caller skips loading; only the waiting indicator is toggled.
            if (orderStates.Count > 0)
            {
                HeaderText = orderListHelper.CreateHeaderText(orderStates, runtimeData.ClientType, false);

                // InCart wins over any other states in the list: all other flags are cleared and
                // the cart is shown.
                if (orderStates.Contains(OrderState.InCart))
                {
                    CartOrdersIsChecked = true;
                    AcceptedOrdersIsChecked = false;
                    DeclinedOrdersIsChecked = false;
                    OrderedOrdersIsChecked = false;
                    AllOrdersIsChecked = false;

                    if (!(CurrentOrderListViewModel is CerecConnectCartOrderListViewModel))
                    {
                        // The cart child is taken from the base property and cast; the result is
                        // null if that property holds some other type.
                        var cartViewModel = this.CartOrderListViewModel as CerecConnectCartOrderListViewModel;
                        CurrentOrderListViewModel = cartViewModel;
                    }

                    IsSubmitButtonVisible = true;
                    // GetCart shows and hides the waiting indicator itself; this method hides it
                    // again at the end.
                    await GetCart();
                }
                else
                {
                    IsSubmitButtonVisible = false;

                    // A single state marks its own flag; any longer list, such as [Ordered,
                    // Accepted], marks only AllOrdersIsChecked.
                    if (orderStates.Count == 1)
                    {
                        CartOrdersIsChecked = false;
                        AcceptedOrdersIsChecked = orderStates.Contains(OrderState.Accepted);
                        DeclinedOrdersIsChecked = orderStates.Contains(OrderState.Declined);
                        OrderedOrdersIsChecked = orderStates.Contains(OrderState.Ordered);
                        AllOrdersIsChecked = false;
                    }
                    else
                    {
                        CartOrdersIsChecked = false;
                        AcceptedOrdersIsChecked = false;
                        DeclinedOrdersIsChecked = false;
                        OrderedOrdersIsChecked = false;
                        AllOrdersIsChecked = true;
                    }

                    if (!(CurrentOrderListViewModel is CerecConnectSubmittedOrderListViewModel))
                    {
                        CurrentOrderListViewModel = cerecConnectSubmittedViewModel;
                    }

                    var count = await cerecConnectSubmittedViewModel.LoadOrderListAsync(orderStates, SearchString);
                    // The client type is fixed to CerecConnectOrder here, while
                    // UpdateOrderListAsync uses runtimeData.ClientType.
                    OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(count, orderStates,
                        runtimeData.User?.GetListrange() ?? Listrange.all, PortalClientType.CerecConnectOrder);
                }
            }

            HideWaitingIndicator(true);
        }

        /// <summary>
        /// Flags are checked in a fixed order and only the first one set counts, so Ordered wins
        /// over Accepted; with no flag set the list is empty. All gives [Ordered, Accepted,
        /// Declined], which LoadOrdersAsync maps back to AllOrdersIsChecked.
        /// </summary>
        public override List<OrderState> GetCurrentFilterSettings()
        {
            List<OrderState> currentStates = new List<OrderState>();

            if (OrderedOrdersIsChecked)
            {
                currentStates.Add(OrderState.Ordered);
            }
            else if (AcceptedOrdersIsChecked)
            {
                currentStates.Add(OrderState.Accepted);
            }
            else if (DeclinedOrdersIsChecked)
            {
                currentStates.Add(OrderState.Declined);
            }
            else if (CartOrdersIsChecked)
            {
                currentStates.Add(OrderState.InCart);
            }
            else if (AllOrdersIsChecked)
            {
                currentStates.Add(OrderState.Ordered);
                currentStates.Add(OrderState.Accepted);
                currentStates.Add(OrderState.Declined);
            }
            return currentStates;
        }

        public override async Task UpdateOrderListAsync()
        {
            ShowWaitingIndicator();

            // Only the cart refresh catches exceptions and reports them to the message handler;
            // errors in the submitted branch reach the caller.
            if (CartOrdersIsChecked)
            {
                try
                {
                    HeaderText = orderListHelper.CreateHeaderText(new List<OrderState>() { OrderState.InCart }, runtimeData.ClientType, false);

                    var count = await cerecConnectCartOrderListViewModel.UpdateOrderListAsync();
                    OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(count, new List<OrderState>() { OrderState.InCart },
                        runtimeData.User?.GetListrange() ?? Listrange.all, runtimeData.ClientType);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true);
                }
            }
            else
            {
                // Refreshes the submitted list with the same states the flags currently describe.
                List<OrderState> currentStates = GetCurrentFilterSettings();

                HeaderText = orderListHelper.CreateHeaderText(currentStates, runtimeData.ClientType, false);

                var count = await cerecConnectSubmittedViewModel.UpdateOrderListAsync(currentStates);
                OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(count, currentStates,
                    runtimeData.User?.GetListrange() ?? Listrange.all, runtimeData.ClientType);
            }

            HideWaitingIndicator(true);
        }
    }
}
