/*
 * Drives an order list screen that shows either incoming lab orders (role filter Contractor,
 * IsInLabView) or the practice's own orders and cart (role filter Purchaser, IsCerecView).
 * runtimeData.UserRoleFilter is the shared switch: loading methods set or read it, and ChangeView
 * brings the view flags into line with it, rebuilds the submitted-list child when needed, then
 * rewires the state machine, step menu and loading delegates onto whichever child is active.
 * LoadOrdersAsync is the main entry: it turns a list of order states into checkbox flags, calls
 * ChangeView, and loads through the cart or the active submitted list, updating the header and
 * count texts. The tab callback, GetCurrentFilterSettings and UpdateOrderListAsync work the other
 * way, deriving the state list from the checkbox flags.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Nova;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View model for the order list that switches between the lab view (UserRole.Contractor) and the
    /// practice view (UserRole.Purchaser), and routes loading, cart and submit calls to the matching
    /// child list view model.
    /// </summary>
    public class InLabOrderListViewModel : OrderListViewModel, IInLabOrderListViewModel
    {
        #region Properties    

        /// <summary>
        /// Child list for the lab view. It is replaced by a new instance each time
        /// generateSubmittedOrderListViewModel runs with IsInLabView true.
        /// </summary>
        protected InLabSubmittedOrderListViewModel inLabSubmittedViewModel;
        /// <summary>
        /// Child list for the practice view. It stays null until a purchaser-side generate call or
        /// ShowSubmittedOrdersAsync creates it. Each read of it in this class sits behind
        /// IsInLabView being false or behind a null check.
        /// </summary>
        protected InLabCerecViewSubmittedOrderListViewModel cerecSubmittedViewModel;
        /// <summary>
        /// Same cart object that is handed to the base constructor, kept under its cart interface
        /// so that LoadCartOrderListAsync, CanSubmitCart, CreatedOrder and OrderDeleted can be
        /// reached.
        /// </summary>
        protected IInLabCartOrderListViewModel inLabCartOrderListViewModel;

        /// <summary>
        /// The four InLab flags are the lab view's status filter and are separate from the base
        /// class's practice flags (OrderedOrdersIsChecked and so on). The role filter or the
        /// selected tab decides which set is read.
        /// </summary>
        public static readonly DependencyProperty OrderedInLabOrdersIsCheckedProperty = DependencyProperty.Register("OrderedInLabOrdersIsChecked", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty DeclinedInLabOrdersIsCheckedProperty = DependencyProperty.Register("DeclinedInLabOrdersIsChecked", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty AcceptedInLabOrdersIsCheckedProperty = DependencyProperty.Register("AcceptedInLabOrdersIsChecked", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty AllInLabOrdersIsCheckedProperty = DependencyProperty.Register("AllInLabOrdersIsChecked", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty OrderedInLabTextProperty = DependencyProperty.Register("OrderedInLabText", typeof(string), typeof(InLabOrderListViewModel), new PropertyMetadata(null));
        /// <summary>
        /// Typed as Visibility rather than bool so it can bind directly to a control's Visibility.
        /// It is set once, in the constructor.
        /// </summary>
        public static readonly DependencyProperty HasDentistRightsProperty = DependencyProperty.Register("HasDentistRights", typeof(Visibility), typeof(InLabOrderListViewModel), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// The default of 1 does not fire tabChangedCallback, because WPF raises the change
        /// callback only when the value actually changes. Switching to 0, or back to 1, does fire
        /// it.
        /// </summary>
        public static readonly DependencyProperty SelectedTabProperty = DependencyProperty.Register("SelectedTab", typeof(int), typeof(InLabOrderListViewModel), new PropertyMetadata(1, tabChangedCallback));
        /// <summary>
        /// IsInLabView and IsCerecView start as opposites (true and false), and their CLR setters
        /// keep them opposite.
        /// </summary>
        public static readonly DependencyProperty IsInLabViewProperty = DependencyProperty.Register("IsInLabView", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(true));
        public static readonly DependencyProperty IsCerecViewProperty = DependencyProperty.Register("IsCerecView", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty IsReloadOrderListButtonVisibleProperty = DependencyProperty.Register("IsReloadOrderListButtonVisible", typeof(bool), typeof(InLabOrderListViewModel), new PropertyMetadata(false));

        public bool OrderedInLabOrdersIsChecked
        {
            get { return (bool)GetValue(OrderedInLabOrdersIsCheckedProperty); }
            set { SetValue(OrderedInLabOrdersIsCheckedProperty, value); }
        }

        public bool DeclinedInLabOrdersIsChecked
        {
            get { return (bool)GetValue(DeclinedInLabOrdersIsCheckedProperty); }
            set { SetValue(DeclinedInLabOrdersIsCheckedProperty, value); }
        }

        public bool AcceptedInLabOrdersIsChecked
        {
            get { return (bool)GetValue(AcceptedInLabOrdersIsCheckedProperty); }
            set { SetValue(AcceptedInLabOrdersIsCheckedProperty, value); }
        }

        public bool AllInLabOrdersIsChecked
        {
            get { return (bool)GetValue(AllInLabOrdersIsCheckedProperty); }
            set { SetValue(AllInLabOrdersIsCheckedProperty, value); }
        }

        public string OrderedInLabText
        {
            get { return (string)GetValue(OrderedInLabTextProperty); }
            set { SetValue(OrderedInLabTextProperty, value); }
        }

        #region VisibilityProperties
        public Visibility HasDentistRights
        {
            get { return (Visibility)GetValue(HasDentistRightsProperty); }
            set { SetValue(HasDentistRightsProperty, value); }
        }

        public int SelectedTab
        {
            get { return (int)GetValue(SelectedTabProperty); }
            set { SetValue(SelectedTabProperty, value); }
        }

        /// <summary>
        /// Setting this flag alone changes neither UserRoleFilter nor the child list. ChangeView
        /// and generateSubmittedOrderListViewModel act on it later.
        /// </summary>
        public virtual bool IsInLabView
        {
            get { return (bool)GetValue(IsInLabViewProperty); }
            set
            {
                SetValue(IsInLabViewProperty, value);

                // If the write leaves both flags equal, the other flag is set to the inverse.
                // Example: starting from true/false, setting IsInLabView to false leaves both
                // false, so IsCerecView becomes true. The pairing lives only in these setters; a
                // direct SetValue on the dependency property, as a binding does, skips it.
                if (IsInLabView != !IsCerecView)
                {
                    SetValue(IsCerecViewProperty, !value);
                }
            }
        }

        public virtual bool IsCerecView
        {
            get { return (bool)GetValue(IsCerecViewProperty); }
            set
            {
                SetValue(IsCerecViewProperty, value);

                // Mirror of the check in IsInLabView: a write that leaves both flags equal sets
                // IsInLabView to the inverse of the new value.
                if (IsInLabView != !IsCerecView)
                {
                    SetValue(IsInLabViewProperty, !value);
                }
            }
        }

        public virtual bool IsReloadOrderListButtonVisible
        {
            get { return (bool)GetValue(IsReloadOrderListButtonVisibleProperty); }
            set
            {
                SetValue(IsReloadOrderListButtonVisibleProperty, value);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// InLabOrderListViewModel constructor.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="runtimeData">The runtime data.</param>
        /// <param name="submittedOrderListViewModel">The submitted order list view model.</param>
        /// <param name="cartOrderListViewModel">The cart order list view model.</param>
        /// <param name="orderListHelper">The order list helper.</param>
        /// <param name="fileTransferData">The file transfer data.</param>
        public InLabOrderListViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData, ISubmittedOrderListViewModel submittedOrderListViewModel, IInLabCartOrderListViewModel cartOrderListViewModel, IOrderListHelper orderListHelper, IFileTransferData fileTransferData)
            : base(messageHandler, runtimeData, submittedOrderListViewModel, cartOrderListViewModel, orderListHelper, fileTransferData)
        {
            // Computed once from the current user when the view model is built. runtimeData.User
            // is dereferenced without a null check, so a user must be present at that point.
            HasDentistRights = runtimeData.User.IsDentistUser() ? Visibility.Visible : Visibility.Collapsed;

            inLabCartOrderListViewModel = cartOrderListViewModel;
            // Deletions in the cart are routed to OrderDeletedFromCart. The finalizer removes this
            // subscription.
            inLabCartOrderListViewModel.OrderDeleted += OrderDeletedFromCart;

            // IsInLabView is still true by default here, so this call sets the role filter to
            // Contractor and creates only the lab child. The practice child remains null.
            generateSubmittedOrderListViewModel();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~InLabOrderListViewModel()
        {
            inLabCartOrderListViewModel.OrderDeleted -= OrderDeletedFromCart;
        }

        /// <summary>
        /// Callback for the DependencyProperty SelectedTab.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static async void tabChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Static WPF callback for SelectedTab. Only tab 0 (lab statuses) and tab 1 (practice
            // statuses and cart) trigger a reload; any other index does nothing.
            if (dependencyObject is InLabOrderListViewModel inLabOrderListViewModel)
            {
                if (e.NewValue is int newTabIndex && newTabIndex == 0)
                {
                    // The child list is rebuilt for the current IsInLabView before loading.
                    // LoadOrdersAsync then runs ChangeView, which may switch views and rebuild
                    // again.
                    inLabOrderListViewModel.generateSubmittedOrderListViewModel();

                    List<OrderState> orderStateFromSettings = new List<OrderState>();

                    // The first checked flag wins, in the order Accepted, Declined, All, and with
                    // none checked the lab tab falls back to Ordered. Example: with Accepted and
                    // All both true, the result is [Accepted].
                    if (inLabOrderListViewModel.AcceptedInLabOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Accepted);
                    }
                    else if (inLabOrderListViewModel.DeclinedInLabOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Declined);
                    }
                    else if (inLabOrderListViewModel.AllInLabOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Accepted);
                        orderStateFromSettings.Add(OrderState.Declined);
                        orderStateFromSettings.Add(OrderState.Ordered);
                    }
                    else
                    {
                        orderStateFromSettings.Add(OrderState.Ordered);
                    }

                    // The role filter is not set here. LoadOrdersAsync works with the filter that
                    // generateSubmittedOrderListViewModel just wrote from IsInLabView.
                    await inLabOrderListViewModel.LoadOrdersAsync(orderStateFromSettings);
                }
                else if (e.NewValue is int newCartTabIndex && newCartTabIndex == 1)
                {
                    inLabOrderListViewModel.generateSubmittedOrderListViewModel();

                    List<OrderState> orderStateFromSettings = new List<OrderState>();

                    // Same first-wins pick over the practice flags, in the order Ordered,
                    // Accepted, Declined, All. With none checked the result is [InCart], which
                    // sends LoadOrdersAsync down its cart path.
                    if (inLabOrderListViewModel.OrderedOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Ordered);
                    }
                    else if (inLabOrderListViewModel.AcceptedOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Accepted);
                    }
                    else if (inLabOrderListViewModel.DeclinedOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Declined);
                    }
                    else if (inLabOrderListViewModel.AllOrdersIsChecked)
                    {
                        orderStateFromSettings.Add(OrderState.Accepted);
                        orderStateFromSettings.Add(OrderState.Declined);
                        orderStateFromSettings.Add(OrderState.Ordered);
                    }
                    else
                    {
                        orderStateFromSettings.Add(OrderState.InCart);
                    }

                    await inLabOrderListViewModel.LoadOrdersAsync(orderStateFromSettings);
                }
            }
        }

        /// <summary>
        /// Generates the submitted order list viewmodel
        /// </summary>
        protected virtual void generateSubmittedOrderListViewModel()
        {
            // Each call builds a fresh child list, so delegates assigned to the previous instance
            // do not carry over. ChangeView reassigns them right after calling this.
            if (IsInLabView)
            {
                // Both branches write the role filter, so after this method runs UserRoleFilter
                // matches IsInLabView: Contractor for the lab view and Purchaser for the practice
                // view.
                runtimeData.UserRoleFilter = UserRole.Contractor;

                var newInLabViewModel = new InLabSubmittedOrderListViewModel(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper);
                CurrentOrderListViewModel = newInLabViewModel;
                inLabSubmittedViewModel = newInLabViewModel;

                return;
            }

            runtimeData.UserRoleFilter = UserRole.Purchaser;

            // The practice child is rebuilt even when the cart is what gets shown, so
            // cerecSubmittedViewModel is non-null after any purchaser-side call.
            var newCerecViewModel = new InLabCerecViewSubmittedOrderListViewModel(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper);
            cerecSubmittedViewModel = newCerecViewModel;

            // With the cart filter on, the shared cart list is shown instead of the new practice
            // list. ChangeView's type checks against InLabCartOrderListViewModel rely on this
            // choice to detect a later mismatch.
            if (this.CartOrdersIsChecked)
            {
                var inLabCartViewModel = this.CartOrderListViewModel as InLabCartOrderListViewModel;
                CurrentOrderListViewModel = inLabCartViewModel;

                return;
            }

            CurrentOrderListViewModel = newCerecViewModel;
        }

        /// <summary>
        /// Method for loading the orders according to the filter settings.
        /// </summary>
        /// <param name="parameter">custom parameter.</param>
        protected override async Task loadOrdersAccordingToFilterSettingsAsync(object parameter)
        {
            // Because the cart flag is cleared first, the filter read below never yields InCart,
            // so this path loads submitted orders. If no status flag is checked, the list is empty
            // and LoadOrdersAsync returns right after hiding the indicator.
            this.CartOrdersIsChecked = false;

            List<OrderState> orderStateFromSettings = GetCurrentFilterSettings();

            // ChangeView runs before the load so that the active child and its delegates match the
            // role filter the settings were read for.
            ChangeView();

            await this.LoadOrdersAsync(orderStateFromSettings);
        }

        /// <summary>
        /// Executes the logout action.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected override async Task logout(object parameter)
        {
            // Logout goes through the state machine delegate with a null payload rather than
            // acting directly.
            await requestStateMachineActionAsync(StateMachineActionRequest.LogoutRequested, null);
        }

        /// <summary>
        /// Sets the created order to the view model of the order list.
        /// </summary>
        /// <param name="order">The order.</param>
        protected override void setCreatedOrder(Order order)
        {
            createdOrder = order;

            // Only the cart child receives the created order; the submitted child lists are not
            // given it.
            inLabCartOrderListViewModel.CreatedOrder = order;
        }

        /// <summary>
        /// Passes the state machine action request to the cart and submitted order list view models.
        /// </summary>
        /// <param name="value">The command</param>
        protected override void setStateMachineActionRequested(Func<StateMachineActionRequest, object, Task> value)
        {
            base.setStateMachineActionRequested(value);

            // The cart always receives the delegate. Of the two submitted children only the active
            // one does, so the other keeps what it had until ChangeView calls this again after a
            // switch.
            inLabCartOrderListViewModel.StateMachineActionRequested = value;

            if (IsInLabView)
            {
                inLabSubmittedViewModel.StateMachineActionRequested = value;
            }
            else
            {
                cerecSubmittedViewModel.StateMachineActionRequested = value;
            }
        }

        /// <summary>
        /// Passes the step menu item update action to the cart and submitted order list view models.
        /// </summary>
        /// <param name="value">The command</param>
        protected override void setUpdateStepMenuItemActionRequested(Action<StepMenuItemFunction, bool, bool, bool, bool, bool, bool> value)
        {
            base.setUpdateStepMenuItemActionRequested(value);

            // Same routing as setStateMachineActionRequested: the cart plus the active submitted
            // child.
            inLabCartOrderListViewModel.UpdateStepMenuItemActionRequested = value;

            if (IsInLabView)
            {
                inLabSubmittedViewModel.UpdateStepMenuItemActionRequested = value;
            }
            else
            {
                cerecSubmittedViewModel.UpdateStepMenuItemActionRequested = value;
            }
        }

        /// <summary>
        /// Loads all drafts to the cart of the operation.
        /// </summary>
        public override async Task GetCart()
        {
            ShowWaitingIndicator();

            // Clears the base practice status flags so the filter reads as cart only.
            // CartOrdersIsChecked itself is not touched here; LoadOrdersAsync sets it before
            // calling.
            this.AcceptedOrdersIsChecked = false;
            this.DeclinedOrdersIsChecked = false;
            this.OrderedOrdersIsChecked = false;
            this.AllOrdersIsChecked = false;
            // The last argument is false here, whereas LoadOrdersAsync and UpdateOrderListAsync
            // pass true under the Purchaser filter.
            this.HeaderText = orderListHelper.CreateHeaderText(new List<OrderState>() { OrderState.InCart }, runtimeData.ClientType, false);

            // Cleared before the await so that no stale count stays visible while the cart loads.
            this.OrderCountWithListRangeText = string.Empty;

            var selectedOrderStates = new List<OrderState>() { OrderState.InCart, OrderState.InCart };
            // The cart child returns its total count, which feeds only the count text below.
            // SearchString is passed through to the cart load.
            int ordersTotalCount = await inLabCartOrderListViewModel.LoadCartOrderListAsync(SearchString);
            // When there is no user, default is passed as the list range.
            this.OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(ordersTotalCount, selectedOrderStates, runtimeData.User?.GetListrange() ?? default, runtimeData.ClientType, false);

            HideWaitingIndicator(true);
        }

        /// <summary>
        /// Submits all drafts from cart.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public override async Task SubmitCartAsync(object obj = null)
        {
            // Both cart operations here and in CanSubmitCartExecute go straight to the cart child,
            // whichever view is active.
            await inLabCartOrderListViewModel.SubmitCartAsync();
        }

        /// <summary>
        /// Checks if the cart can be submitted.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public override bool CanSubmitCartExecute(object obj = null)
        {
            return inLabCartOrderListViewModel.CanSubmitCart();
        }

        /// <summary>
        /// Method for changing the view.
        /// </summary>
        public virtual void ChangeView()
        {
            bool viewModelChanged = false;

            // A rebuild happens only on a role-filter change or on a mismatch between the cart and
            // the shown list. With the Contractor filter and the lab view already active, nothing
            // is rebuilt.
            if (runtimeData.UserRoleFilter == UserRole.Purchaser)
            {
                if (IsInLabView)
                {
                    // The setter also sets IsCerecView to true.
                    IsInLabView = false;
                    viewModelChanged = true;
                }
                else if ((this.CurrentOrderListViewModel is InLabCartOrderListViewModel && !this.CartOrdersIsChecked)
                         || (this.CurrentOrderListViewModel is InLabCerecViewSubmittedOrderListViewModel && this.CartOrdersIsChecked))
                {
                    // When the practice view is already active, a rebuild is needed only if the
                    // shown list disagrees with the cart flag: the cart list shown while the flag
                    // is off, or the practice list shown while it is on.
                    viewModelChanged = true;
                }
            }
            else if (runtimeData.UserRoleFilter == UserRole.Contractor && !IsInLabView)
            {
                IsInLabView = true;
                viewModelChanged = true;
            }

            if (viewModelChanged)
            {
                // Rebuilding replaces the active child, which is why the delegate wiring below
                // follows.
                generateSubmittedOrderListViewModel();
            }

            // These calls run whether or not a rebuild happened, so the cart and the active child
            // get the current delegates and Initialize reattaches the loading callbacks.
            setStateMachineActionRequested(StateMachineActionRequested);
            setUpdateStepMenuItemActionRequested(UpdateStepMenuItemActionRequested);
            Initialize();
        }

        /// <summary>
        /// The views branch on the runtime data's UserRoleFilter, so this reads and sets it.
        /// </summary>
        public bool IsContractorViewActive
        {
            // Reads and writes only the shared filter; the view flags and child lists follow on
            // the next ChangeView. A generateSubmittedOrderListViewModel call made first
            // overwrites a value written here, because it sets the filter from IsInLabView.
            get { return runtimeData.UserRoleFilter == UserRole.Contractor; }
            set { runtimeData.UserRoleFilter = value ? UserRole.Contractor : UserRole.Purchaser; }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // Only the active submitted child is wired; the cart shares the same
            // GetOrderAsyncRequested in both views. The loading callbacks go to the submitted
            // child only, and the cart is not given them here.
            if (IsInLabView)
            {
                inLabSubmittedViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;
                inLabCartOrderListViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;

                inLabSubmittedViewModel.OrdersLoadingAction = ordersLoading;
                inLabSubmittedViewModel.OrdersLoadingCompletedAction = ordersLoadingCompleted;
            }
            else
            {
                cerecSubmittedViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;
                inLabCartOrderListViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;

                cerecSubmittedViewModel.OrdersLoadingAction = ordersLoading;
                cerecSubmittedViewModel.OrdersLoadingCompletedAction = ordersLoadingCompleted;
            }

            this.SetUserData();
        }

        /// <summary>
        /// Shows the submitted orders.
        /// </summary>
        /// <param name="submittedOrderList">The submitted order list.</param>
        public override async Task ShowSubmittedOrdersAsync(List<Order> submittedOrderList)
        {
            // Loads the Ordered list in the practice view first, then highlights the submitted
            // orders in the practice list.
            runtimeData.UserRoleFilter = UserRole.Purchaser;
            // Through LoadOrdersAsync this also makes Ordered the only checked practice flag and
            // runs ChangeView, which switches to the practice view and puts the practice list in
            // front.
            await LoadOrdersAsync(new List<OrderState>() { OrderState.Ordered });

            // The load above normally creates the practice list. If it is still missing, it is
            // created and shown here so the highlight has a target.
            if (cerecSubmittedViewModel == null)
            {
                var newCerecViewModel = new InLabCerecViewSubmittedOrderListViewModel(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper);
                this.CurrentOrderListViewModel = newCerecViewModel;
                cerecSubmittedViewModel = newCerecViewModel;
            }

            // Highlighting acts on the practice child, which the load above made current through
            // its IsInLabView-false branch.
            cerecSubmittedViewModel.HighlightSubmittedOrders(submittedOrderList);
        }

        /// <summary>
        /// Loads the orders that are in one of the given states and shows them.
        /// </summary>
        /// <param name="orderStates">The states of the orders.</param>
        public override async Task LoadOrdersAsync(List<OrderState> orderStates)
        {
            ShowWaitingIndicator();

            this.OrderCountWithListRangeText = string.Empty;

            // An empty state list, such as GetCurrentFilterSettings returns when no flag is
            // checked, leaves the list and header unchanged and only clears the count text.
            if (orderStates.Count <= 0)
            {
                HideWaitingIndicator(true);
                return;
            }

            // The last argument is true under the Purchaser filter and false otherwise. The same
            // choice is made for the count text below and in UpdateOrderListAsync.
            if (runtimeData.UserRoleFilter == UserRole.Purchaser)
            {
                this.HeaderText = orderListHelper.CreateHeaderText(orderStates, runtimeData.ClientType, true);
            }
            else
            {
                this.HeaderText = orderListHelper.CreateHeaderText(orderStates, runtimeData.ClientType, false);
            }

            // InCart anywhere in the list takes the cart path, even when it is mixed with other
            // states. Example: [InCart, Ordered] loads only the cart.
            if (orderStates.Contains(OrderState.InCart))
            {
                this.CartOrdersIsChecked = true;
                this.AcceptedOrdersIsChecked = false;
                this.DeclinedOrdersIsChecked = false;
                this.OrderedOrdersIsChecked = false;
                this.AllOrdersIsChecked = false;

                // Only the practice branch of generateSubmittedOrderListViewModel shows the cart,
                // so the filter is forced to Purchaser first. ChangeView then switches to, or
                // keeps, the practice view and, with CartOrdersIsChecked set, makes the cart list
                // current.
                if (runtimeData.UserRoleFilter != UserRole.Purchaser)
                {
                    runtimeData.UserRoleFilter = UserRole.Purchaser;
                }

                ChangeView();

                IsReloadOrderListButtonVisible = false;

                this.IsSubmitButtonVisible = true;

                // GetCart sets the header and count text itself, replacing the header set above,
                // and it shows and hides the indicator on its own.
                await this.GetCart();

                HideWaitingIndicator(true);
                return;
            }

            IsReloadOrderListButtonVisible = IsInLabView;

            this.IsSubmitButtonVisible = false;

            // A single state ticks the matching flag in the active filter set and clears the rest.
            // More than one state ticks the All flag instead, whatever the states are. Example:
            // [Ordered, Accepted] under Contractor sets AllInLabOrdersIsChecked, so a later
            // GetCurrentFilterSettings returns all three states.
            if (orderStates.Count == 1)
            {
                if (runtimeData.UserRoleFilter == UserRole.Purchaser)
                {
                    this.CartOrdersIsChecked = false;
                    this.AcceptedOrdersIsChecked = orderStates.Contains(OrderState.Accepted);
                    this.DeclinedOrdersIsChecked = orderStates.Contains(OrderState.Declined);
                    this.OrderedOrdersIsChecked = orderStates.Contains(OrderState.Ordered);
                    this.AllOrdersIsChecked = false;
                }
                else
                {
                    // The contractor branch leaves the base practice flags untouched;
                    // CartOrdersIsChecked is the only flag both branches clear.
                    this.CartOrdersIsChecked = false;
                    this.AcceptedInLabOrdersIsChecked = orderStates.Contains(OrderState.Accepted);
                    this.DeclinedInLabOrdersIsChecked = orderStates.Contains(OrderState.Declined);
                    this.OrderedInLabOrdersIsChecked = orderStates.Contains(OrderState.Ordered);
                    this.AllInLabOrdersIsChecked = false;
                }
            }
            else
            {
                if (runtimeData.UserRoleFilter == UserRole.Purchaser)
                {
                    this.CartOrdersIsChecked = false;
                    this.AcceptedOrdersIsChecked = false;
                    this.DeclinedOrdersIsChecked = false;
                    this.OrderedOrdersIsChecked = false;
                    this.AllOrdersIsChecked = true;
                }
                else
                {
                    this.CartOrdersIsChecked = false;
                    this.AcceptedInLabOrdersIsChecked = false;
                    this.DeclinedInLabOrdersIsChecked = false;
                    this.OrderedInLabOrdersIsChecked = false;
                    this.AllInLabOrdersIsChecked = true;
                }
            }

            // ChangeView runs after the flags are set, so its cart check sees CartOrdersIsChecked
            // already cleared.
            ChangeView();

            int totalOrderCount;

            if (IsInLabView)
            {
                // If ChangeView did not rebuild, the current list may still be of another type,
                // such as the cart, so the active child is put back in front before loading.
                if (!(this.CurrentOrderListViewModel is InLabSubmittedOrderListViewModel))
                {
                    this.CurrentOrderListViewModel = inLabSubmittedViewModel;
                }

                // Both children return the total order count, which is used only for the count
                // text.
                totalOrderCount = await inLabSubmittedViewModel.LoadOrderListAsync(orderStates, SearchString);
            }
            else
            {
                if (!(this.CurrentOrderListViewModel is InLabCerecViewSubmittedOrderListViewModel))
                {
                    this.CurrentOrderListViewModel = cerecSubmittedViewModel;
                }

                totalOrderCount = await cerecSubmittedViewModel.LoadOrderListAsync(orderStates, SearchString);
            }

            if (runtimeData.UserRoleFilter == UserRole.Purchaser)
            {
                this.OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(totalOrderCount, orderStates, runtimeData.User?.GetListrange() ?? default, runtimeData.ClientType, true);
            }
            else
            {
                this.OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(totalOrderCount, orderStates, runtimeData.User?.GetListrange() ?? default, runtimeData.ClientType, false);
            }

            HideWaitingIndicator(true);
        }

        /// <summary>
        /// Gets a list of the currently selected order states.
        /// </summary>
        public override List<OrderState> GetCurrentFilterSettings()
        {
            // Returns one state, or three when All is checked. The list is empty when no flag is
            // checked, or when the role filter is neither Purchaser nor Contractor.
            List<OrderState> orderStateFromSettings = new List<OrderState>();

            if (runtimeData.UserRoleFilter == UserRole.Purchaser)
            {
                // The first checked flag wins, in the order Ordered, Accepted, Declined, Cart,
                // All. Only the Purchaser set can yield InCart; the lab set has no cart flag.
                if (OrderedOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Ordered);
                }
                else if (AcceptedOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Accepted);
                }
                else if (DeclinedOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Declined);
                }
                else if (CartOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.InCart);
                }
                else if (AllOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Ordered);
                    orderStateFromSettings.Add(OrderState.Accepted);
                    orderStateFromSettings.Add(OrderState.Declined);
                }
            }
            else if (runtimeData.UserRoleFilter == UserRole.Contractor)
            {
                if (OrderedInLabOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Ordered);
                }
                else if (AcceptedInLabOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Accepted);
                }
                else if (DeclinedInLabOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Declined);
                }
                else if (AllInLabOrdersIsChecked)
                {
                    orderStateFromSettings.Add(OrderState.Ordered);
                    orderStateFromSettings.Add(OrderState.Accepted);
                    orderStateFromSettings.Add(OrderState.Declined);
                }
            }

            return orderStateFromSettings;
        }

        /// <summary>
        /// Updates the order list
        /// </summary>
        public override async Task UpdateOrderListAsync()
        {
            ShowWaitingIndicator();

            // Stays 0 if the cart reload throws, so the count text is then built for zero orders.
            int ordersTotalCount = 0;
            List<OrderState> selectedStates = GetCurrentFilterSettings();

            if (runtimeData.UserRoleFilter == UserRole.Purchaser)
            {
                this.HeaderText = orderListHelper.CreateHeaderText(selectedStates, runtimeData.ClientType, true);
            }
            else
            {
                this.HeaderText = orderListHelper.CreateHeaderText(selectedStates, runtimeData.ClientType, false);
            }

            // The branch follows the view flags rather than the role filter. The cart is reloaded
            // only in the practice view with the cart flag on; otherwise the active submitted
            // child reloads with the current filter states.
            if (!IsInLabView && this.CartOrdersIsChecked)
            {
                try
                {
                    ordersTotalCount = await inLabCartOrderListViewModel.UpdateOrderListAsync();
                }
                catch (Exception e)
                {
                    // Only the cart reload is wrapped in this handler. An error is passed to
                    // messageHandler as a loading error, and the method carries on to build the
                    // count text and hide the indicator.
                    messageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.MessageBox_CaptionSoftwareProblem_Loading_CaptionText,
                        SiEStringResource.AsyncActionHelper_LoadingLabOrders_Error, SiEStringResource.AsyncActionHelper_LoadingLabOrders_Error, true, true,
                        Evvovik.PortalClient.Domain.Model.Enum.LogType.Error);
                }
            }
            else if (IsInLabView)
            {
                // The existing child is reloaded rather than rebuilt. LoadOrdersAsync, by
                // contrast, may run ChangeView and replace it first.
                ordersTotalCount = await inLabSubmittedViewModel.UpdateOrderListAsync(selectedStates);
            }
            else
            {
                ordersTotalCount = await cerecSubmittedViewModel.UpdateOrderListAsync(selectedStates);
            }

            if (runtimeData.UserRoleFilter == UserRole.Purchaser)
            {
                this.OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(ordersTotalCount, selectedStates, runtimeData.User?.GetListrange() ?? default, runtimeData.ClientType, true);
            }
            else
            {
                this.OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText(ordersTotalCount, selectedStates, runtimeData.User?.GetListrange() ?? default, runtimeData.ClientType, false);
            }

            HideWaitingIndicator(true);
        }
    }
}
