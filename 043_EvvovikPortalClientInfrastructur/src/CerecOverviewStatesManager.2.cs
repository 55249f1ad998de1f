/*
 * Runs the order-owner overview portal client as a state machine: it builds the view for each
 * state, places it in the shared GUI container and keeps the step menu in line with the active
 * state. StartAsync first builds the transition table, then enters the start state. After login,
 * or after a direct start with a preset order, control goes to the order list or to the read-only
 * order check. From the order list the user can edit restoration data, edit order data, submit a
 * cart in a modal window, or view a work ticket. Requests from the hub arrive through
 * HandleStateMachineActionRequestAsync and DoStepMenuItemFunctionAsync, which turn them into
 * GoToState calls that only succeed along the transitions registered in BuildTransitionsTable.
 * RuntimeData carries the company, user and current order between these handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// State manager for order owners: the role check accepts only users whose role has the
    /// OrderOwner flag. Adding a new order is refused. The list view and its view model are created
    /// once and reused, while the edit views are created again on every entry.
    /// </summary>
    public class CerecOverviewStatesManager : StatesManager
    {
        //View/ViewModel
        // order list is destinct because there is no control switching even in remounted order list anymore
        protected ICerecConnectOrderListViewModel orderListViewModel;

        //keep the views up between states instead, this improves performance and user experience.
        protected IOrderDataViewModel orderDataViewModel;
        /// <summary>
        /// Kept alive for the whole session so the list keeps its loaded data. StartAsync also puts
        /// it back into the GUI container when the container has been emptied.
        /// </summary>
        protected ContentControl cerecConnectOrderListView;

        /// <summary>
        ///     Constructor
        /// </summary>
        public CerecOverviewStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub) : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            // Subscribes in the constructor so the login screen can react as soon as the logged-in
            // flag changes, before any state is entered.
            LogInStateChanged += onlogInStateChanged;
        }

        ~CerecOverviewStatesManager()
        {
            // The finalizer removes the handler that the constructor added.
            LogInStateChanged -= onlogInStateChanged;
        }

        /// <summary>
        /// Reacts only to a change that carries old and new values. When the new value is true,
        /// meaning the user is being logged in, the login controls are locked and the waiting
        /// indicator is shown. The null-conditional calls cover the case where no login view model
        /// exists yet.
        /// </summary>
        private void onlogInStateChanged(object sender, PropertyChangedEventArgs e)
        {
            var changeArgs = e as EntityPropertyChangedEventArgs;
            if (changeArgs != null && (bool) changeArgs.NewValue)
            {
                loginViewModel?.EnableControls(false);
                loginViewModel?.ShowWaitingIndicator();
            }
        }

        /// <summary>
        /// Creates the message center for this user and session, then subscribes to company account
        /// updates so that RuntimeData picks up company changes pushed from the server.
        /// onLoginAsync calls it once after a successful login.
        /// </summary>
        private void startMessageCenter(Guid userId, Guid sessionId)
        {
            createMessageCenter(userId, sessionId);
            messageCenter.CompanyAccountUpdated += OnCompanyAccountUpdated;
        }

        /// <summary>
        /// The event handler is async void, so any exception from GetUserAsync is caught here and
        /// reported as a warning box. In that case userResult stays the freshly constructed result,
        /// and the status check below decides whether RuntimeData is updated.
        /// </summary>
        private async void OnCompanyAccountUpdated()
        {
            var userData = Container.Resolve<IUserData>();
            var userResult = new GetUserDetailResult();
            try
            {
                userResult = await userData.GetUserAsync();
            }
            catch (Exception e)
            {
                MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_COMMON_ERROR, PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_GET_USER_FAILED);
            }

            // User and company are replaced together, so RuntimeData never mixes a new user with
            // an old company. A failed status only leaves a log line behind.
            if (userResult.Status == GetUserResultCode.Success)
            {
                RuntimeData.User = userResult.User;
				RuntimeData.Company = userResult.User.Company;
            }
            else
            {
                MessageHandler.LogWarn($"OnCompanyAccountUpdated  - GetCompanyAsync failed: {userResult.Status}");
            }
        }
        

        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            // HasFlag accepts a combined role as long as OrderOwner is one of its bits. For
            // example, OrderOwner combined with another flag passes, while a role without
            // OrderOwner is rejected.
            return userRole.HasFlag(UserRole.OrderOwner);
        }

        /// <summary>
        /// Continues after an existing login: it loads the company first, because the culture,
        /// translations and current order all depend on a successful company lookup. If the lookup
        /// throws, the exception is handled and the default result falls through to the failure
        /// branch.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            var companyData = Container.Resolve<ICompanyData>();
            var result = new GetCompanyResult();
            try
            {
                result = await companyData.GetCompanyAsync();
            }
            catch (Exception e)
            {
                MessageHandler.HandleException(e);
            }

            if (result.Status == GetCompanyResultCode.Success)
            {
                // Culture and translation lists are set before any view is built, so the first
                // state shows localized text.
                await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                await loadTranslationListsAsync(RuntimeData);
                RuntimeData.Company = result.Company;
                // A preset order (set in StartAsync) means the portal was opened for one specific
                // order, so the company is recorded as its purchaser before choosing the target
                // state.
                if (RuntimeData.CurrentOrder != null)
                {
                    // direct open from workticket
                    RuntimeData.CurrentOrder.Purchaser = result.Company;
                    // Only these four states open straight into the read-only check view. For
                    // example, an order in Submitted goes to CheckOrder with openedRemotely set,
                    // so the step menu offers the back-and-close item. Any other state falls back
                    // to the order list.
                    switch (RuntimeData.CurrentOrder.State)
                    {
                        case OrderState.CaseCreated:
                        case OrderState.Shipped:
                        case OrderState.Submitted:
                        case OrderState.Completed:
                            openedRemotely = true; //used to go back to close
                            await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                            break;
                        default:
                            await GoToStateOrderlistAsync();
                            break;
                    }
                }
                else
                {
                    // default
                    await GoToStateOrderlistAsync();
                }
            }
            else
            {
                // Without a company the session counts as logged out and the machine returns to
                // the start state.
                IsUserLoggedIn = false;
                MessageHandler.LogWarn("failed to receive company");
                await GoToStateStartAsync();
            }
        }


        /// <summary>
        /// Factory hooks for the state views. Each call returns a new control, so a derived class
        /// can swap in its own views while the handlers keep their wiring.
        /// </summary>
        protected virtual ContentControl getOrderListView()
        {
            return new NavigationService.Views.CerecConnectOrderListView();
        }

        protected virtual ContentControl getRestorationDataView()
        {
            return new NavigationService.Views.RestorationDataView();
        }

        protected virtual ContentControl getSubmitCartView()
        {
            return new NavigationService.Views.SubmitCartView();
        }

        protected virtual ContentControl getOrderDataView()
        {
            return new NavigationService.Views.OrderDataView();
        }

        protected virtual ContentControl getOrderDataReadonlyView()
        {
            return new NavigationService.Views.CheckOrderView();
        }
        
        /// <summary>
        /// Login transition handler. The optional boolean parameter carries the remember-login
        /// choice and is false when no event args or no parameter are passed. The company is then
        /// loaded in the same way as in goToFirstStateAfterLoginAsync.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            loginViewModel.ShowWaitingIndicator();
			bool rememberLogin = false;
	        if (eventArgs != null)
	        {
				rememberLogin = eventArgs.Parameter != null && (bool)eventArgs.Parameter;
	        }
			if (await doUserLogin(loginViewModel, rememberLogin))
            {
                var companyData = Container.Resolve<ICompanyData>();
                var result = new GetCompanyResult();
                try
                {
                    result = await companyData.GetCompanyAsync();
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e);
                }

	            // The message center starts after any successful login, even when the company
	            // lookup below fails, because it needs only the user and session ids.
	            startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);
				if (result.Status == GetCompanyResultCode.Success)
                {
                    RuntimeData.Company = result.Company;
                    // Sets the user-role filter to OrderOwner, matching checkLoggedInUserRole,
                    // before the order list is loaded.
                    RuntimeData.UserRoleFilter = UserRole.OrderOwner;
                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                    await loadTranslationListsAsync(RuntimeData);
                    // The last online state is recorded before entering the order list, so it is
                    // the last step of a successful login.
                    await setLastOnlineState();
                    await GoToStateOrderlistAsync();
                }
                else
                {
                    // ActiveState is assigned directly instead of going through a transition, so
                    // no start handler runs; the user simply stays on the start state.
                    ActiveState = StartState;
                }

                loginViewModel.InputFinished = true;
            }
            else
            {
                ActiveState = StartState;
            }

            // Runs on every path, success or failure, so the login view never stays locked behind
            // the indicator that onlogInStateChanged showed.
            loginViewModel.HideWaitingIndicator(true);
            loginViewModel.EnableControls(true);
        }

        /// <summary>
        /// Order list handler. It clears the step menu, then either builds the list once or reuses
        /// it. A List&lt;Order&gt; parameter marks a return from a cart submission.
        /// </summary>
        protected virtual async Task onOrderListAsync(object sender, StateEventArgs args)
        {
            portalManagerHub.DeleteStepMenu();

            // First entry: the view model is initialized and bound before the view goes into the
            // container, and the initial load asks only for orders in CaseCreated.
            if (cerecConnectOrderListView == null)
            {
                cerecConnectOrderListView = getOrderListView();
                orderListViewModel = this.getViewModel<ICerecConnectOrderListViewModel>();
                orderListViewModel.Initialize();
                cerecConnectOrderListView.DataContext = orderListViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(cerecConnectOrderListView);
                await orderListViewModel.LoadOrdersAsync(new List<OrderState> {OrderState.CaseCreated});
            }
            //no views are switched. instead we keep one view all the time
            else
            {
                // Later entries reuse the cached view and model. The view is re-added only when
                // something else is showing, which avoids rebuilding the list and losing its
                // state.
                orderListViewModel.SetUserData();
                var activeView = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
                if (activeView == null || activeView.GetType() != typeof(NavigationService.Views.CerecConnectOrderListView))
                {
                    //change to orderList view if different view active
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(cerecConnectOrderListView);
                }

                // onSubmitCart's close handler passes the submitted orders here, so the list can
                // show them. Every other caller passes no list, which leads to a plain refresh.
                if (args.Parameter is List<Order> submitedOrders)
                {
                    await orderListViewModel.ShowSubmittedOrdersAsync(submitedOrders);
                }
                else
                {
                    await orderListViewModel.UpdateOrderListAsync();
                }
            }
        }

        /// <summary>
        /// Edit restoration data handler. It is entered from the order list or from order data
        /// editing. The parameter must be the Order to edit; it becomes RuntimeData.CurrentOrder.
        /// </summary>
        protected virtual async Task onEditRestorationDataAsync(object sender, StateEventArgs eventArgs)
        {
            // From any state except order data editing, the three-item step menu (back to list,
            // restoration data, order data) is rebuilt. Coming back from order data editing, the
            // items already exist, so only their active flags are switched.
            if (eventArgs.LastState != EditOrderDataState)
            {
                portalManagerHub.DeleteStepMenu();
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.RestorationDataNavOrderList, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_STEPMENU_NAV_TO_ORDERLIST), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SiImgResourceId_Portalclient_Common_BackArrow), "0", true, false, false, false, true);
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderDataNavRestorationData, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_CARD_CLICK_RESTORATIONDATA), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SiImgResourceId_Portalclient_Common_DataEditingPage_NavRestorationDataActive), "0", true, true, true, true, false);
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_CARD_CLICK_METADATA), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SiImgResourceId_Portalclient_Common_DataEditingPage_NavMetaData), "0", true, false, true, true, true);
            }
            else
            {
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderDataNavRestorationData,
                    isActive: true,
                    isOrderValid: false,
                    isSubmitDataSetValid: false,
                    isOrderModified: false);

                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData, 
                    isActive: false,
                    isOrderValid: false,
                    isSubmitDataSetValid: false,
                    isOrderModified: false);
            }

            // Turns off the hub's show-order action while an order is being edited. The exit,
            // back-to-list, tray and forced-close paths turn it on again.
            await portalManagerHub.CallEnableShowOrderAsync(false);

            var currentViewModel = this.getViewModel<IRestorationDataViewModel>();
            currentViewModel.SetOrder(eventArgs.Parameter as Order);

            RuntimeData.CurrentOrder = eventArgs.Parameter as Order;

            // A derived factory may return null. In that case the view model and current order are
            // still set, but the container is left as it is.
            var editRestaurationDataView = getRestorationDataView();
            if (editRestaurationDataView != null)
            {
                editRestaurationDataView.DataContext = currentViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(editRestaurationDataView);
            }
        }

        /// <summary>
        /// Order data edit handler. The view is new on every entry, while the view model is created
        /// only once and then reused, so its state survives moves back and forth with restoration
        /// data editing.
        /// </summary>
        protected virtual async Task onEditOrderDataAsync(object sender, StateEventArgs eventArgs)
        {
            var editOrderDataView = getOrderDataView();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(editOrderDataView);
            if (orderDataViewModel == null)
            {
                orderDataViewModel = this.getViewModel<IOrderDataViewModel>();
            }

            editOrderDataView.DataContext = orderDataViewModel;

            // Loads the order into the view model before the visibility handler is attached. The
            // handler below cancels file downloads when this view goes from visible to hidden, for
            // example when another view replaces it in the container. Null old or new values are
            // ignored.
            await orderDataViewModel.SetOrderAsync(eventArgs.Parameter as Order);
            editOrderDataView.IsVisibleChanged += (view, e) =>
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    var oldValue = (bool) e.OldValue;
                    if (!(bool) e.NewValue && oldValue)
                    {
                        orderDataViewModel.CancelFileDownloads();
                    }
                }
            };
            
        }

        /// <summary>
        /// When the ViewOrder button in the Odered Orders View is clicked, this state is activated.
        /// </summary>
        protected virtual async Task onCheckOrder(object sender, StateEventArgs eventArgs)
        {
            // Unless the previous state is restoration data editing, the two-item step menu is
            // rebuilt. When openedRemotely is set, the back item is CheckOrderNavBack, which
            // DoStepMenuItemFunctionAsync maps to exit rather than to the order list.
            if (eventArgs.LastState != EditRestorationDataState)
            {
                portalManagerHub.DeleteStepMenu();
                portalManagerHub.AddStepmenuItem(openedRemotely ? SiEPortalStepMenuItemFunction.CheckOrderNavBack : SiEPortalStepMenuItemFunction.RestorationDataNavOrderList, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_STEPMENU_NAV_TO_ORDERLIST), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SiImgResourceId_Portalclient_Common_BackArrow), "0", true, false, false, false, true);
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_CARD_CLICK_CASEDATA), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SiImgResourceId_Portalclient_Common_DataEditingPage_NavRestorationData), "0", true, true, false, false, true);
            }
            else
            {
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData,
                    isActive: true,
                    isOrderValid: false,
                    isSubmitDataSetValid: false,
                    isOrderModified: false);
            }
            
            // The view is bound and shown with the waiting indicator before the order loads, so
            // the user sees progress during SetOrder, and the indicator is hidden only after
            // loading ends.
            var checkOrderView = getOrderDataReadonlyView();
            var currentViewModel = this.getViewModel<ICheckOrderViewModel>();
            checkOrderView.DataContext = currentViewModel;
            currentViewModel.ShowWaitingIndicator();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(checkOrderView);

            var order = eventArgs.Parameter as Order;
            RuntimeData.CurrentOrder = order;
            await currentViewModel.SetOrder(order);
            currentViewModel.HideWaitingIndicator(true);
        }

        /// <summary>
        /// Synchronous handler, registered as a plain Transition. It fills the cart view model with
        /// the selected orders and the purchaser's name and addresses from RuntimeData.Company,
        /// then shows it in a modal window.
        /// </summary>
        protected virtual void onSubmitCart(object sender, StateEventArgs eventArgs)
        {
            var submitOrderCartViewModel = this.getViewModel<ISubmitCartViewModel>();

            submitOrderCartViewModel.SetSelectedOrders(eventArgs.Parameter as List<Order>);
            submitOrderCartViewModel.PurchaserCompanyName = RuntimeData.Company.Name;
            submitOrderCartViewModel.PurchaserBillingAddress = RuntimeData.Company.BillingAddress;
            submitOrderCartViewModel.PurchaserShippingAddress = RuntimeData.Company.ShippingAddress;
            submitOrderCartViewModel.RetrieveRememberedLoginData();
            modalWindow = new ModalWindow();
            modalWindow.ViewModel = submitOrderCartViewModel;
            modalWindow.Show();
            // Show does not block, so this Closed handler is attached before any close can happen.
            // Every way of closing, including the CancelSubmitOrder and SubmitOrderSuccess
            // requests, leads back to the order list, and the submitted orders are passed along
            // only when submission succeeded.
            modalWindow.Closed += async (s, e) =>
            {
                if (submitOrderCartViewModel.OrdersHaveBeenSubmitted)
                {
                    await GoToStateOrderlistAsync(submitOrderCartViewModel.OrderList);
                }
                else
                {
                    await GoToStateOrderlistAsync();
                }
            };

        }

        /// <summary>
        /// Exit handler: it empties the container, turns the hub's show-order action back on and
        /// closes the portal with the argument true.
        /// </summary>
        protected virtual async Task onExitAsync(object sender, StateEventArgs eventArgs)
        {
            guiContainerClient.Children.Clear();
            await portalManagerHub.CallEnableShowOrderAsync(true);
            await portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// Extends the base indicator to the two cached view models. Either one may not exist yet,
        /// hence the null-conditional calls.
        /// </summary>
        protected override void showWaitingIndicator()
        {
            base.showWaitingIndicator();
            orderDataViewModel?.ShowWaitingIndicator();
            orderListViewModel?.ShowWaitingIndicator();
        }

        protected override void hideWaitingIndicator()
        {
            base.hideWaitingIndicator();
            orderDataViewModel?.HideWaitingIndicator(true);
            orderListViewModel?.HideWaitingIndicator(true);
        }
        
        /// <summary>
        /// After the base refresh, when the culture in runtimeData differs from the incoming
        /// environment culture and the list exists, the list text and data are refreshed. This runs
        /// through the application dispatcher because the view model is bound to WPF controls.
        /// </summary>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);
            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture && orderListViewModel != null)
            {
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await orderListViewModel.RefreshUIAsync();
                    await orderListViewModel.UpdateOrderListAsync();
                });
            }
        }

        /// <summary>
        /// Entry point from the hub. A non-null order becomes the current order before anything
        /// else, so the first state after login can open it directly. The started flag makes the
        /// full start sequence run once per instance.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            bool retVal = false;
            if (order != null)
            {
                RuntimeData.CurrentOrder = order;
            }

            if (!started) //if this statemanger type has already been instantiated. This may happen if com process remains and only the icons are removed...
            {
                showWaitingIndicator();
                portalManagerHub.ShowWaitingIndicator(
                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SIORESID_PORTALCLIENT_LOGIN_WAITINDICATOR));
                // The transition table must exist before any GoToState call. BuildTransitionsTable
                // returns InitializedState, whose only registered exit is the transition into the
                // start state.
                ActiveState = BuildTransitionsTable();

                await GoToStateStartAsync(loginData);
                hideWaitingIndicator();
                portalManagerHub.HideWaitingIndicator();
                started = true;
                retVal = true;
            }
            else
            {
                //something tries to call Start multiple times.
                //in this case only show available order
                MessageHandler.LogDebug("onStart called again in CerecOverviewStatesManager");
                //may be called when all state views are unmounted. this should not happen
                if (guiContainerClient != null && guiContainerClient.Children.Count == 0 && cerecConnectOrderListView != null)
                {
                    // Repairs a container that has been emptied while the instance lives on, by
                    // putting the cached order list back.
                    guiContainerClient.Children.Add(cerecConnectOrderListView);
                }

                // Only a portal that was sent to the tray (see ShowInTrayRequested) reacts to a
                // repeated start. With an order it jumps to the check view through StartState,
                // because the table allows CheckOrder only from the start and order list states.
                // Without an order it just refreshes the list. Only the jump to an order makes the
                // repeated start return true.
                if (isPortalInBackground)
                {
                    if (order != null)
                    {
                        ActiveState = StartState;
                        openedRemotely = true; //used to go back to close
                        await GoToStateCheckOrderAsync(order);
                        retVal = true;
                    }
                    else
                    {
                        await orderListViewModel.UpdateOrderListAsync();
                    }
                }
            }

            // Cleared on every path, so a later repeated start is handled as a foreground call
            // unless the portal is sent to the tray again.
            isPortalInBackground = false;
            return retVal;
        }

        /// <summary>
        /// Maps step menu clicks to transitions. Each navigation case is wrapped in the waiting
        /// indicator, and unknown functions are only logged.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            switch (itemFunction)
            {
                case SiEPortalStepMenuItemFunction.CheckOrderNavBack:
                    await GoToStateExitAsync();
                    break;
                case SiEPortalStepMenuItemFunction.OrderDataNavRestorationData:
                    // Pending edits in order data are handled before returning to restoration
                    // data. In any other state the click does nothing.
                    if (ActiveState == EditOrderDataState)
                    {
                        showWaitingIndicator();
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        await GoToStateEditRestorationDataAsync(RuntimeData.CurrentOrder);
                        hideWaitingIndicator();
                    }

                    break;
                case SiEPortalStepMenuItemFunction.OrderListViewOrderData:
                    // Compares state names instead of instances. The order data view model is
                    // ensured first, and the step menu is disabled while the order data view
                    // loads. The next entry into restoration data rebuilds or updates the menu.
                    if (ActiveState.ToString().Equals(EditRestorationDataState.ToString()))
                    {
                        if (orderDataViewModel == null)
                        {
                            orderDataViewModel = this.getViewModel<IOrderDataViewModel>();
                        }

                        showWaitingIndicator();
                        editRestaurationDataEnableStepmenu(false);
                        await GoToStateEditOrderDataAsync(RuntimeData.CurrentOrder);
                        hideWaitingIndicator();
                    }

                    break;
                case SiEPortalStepMenuItemFunction.Exit:
                    showWaitingIndicator();
                    await portalManagerHub.CallEnableShowOrderAsync(true);
                    await GoToStateOrderlistAsync();
                    hideWaitingIndicator();
                    break;
                case SiEPortalStepMenuItemFunction.RestorationDataNavOrderList:
                    showWaitingIndicator();
                    // Leaving order data editing for the list must first settle pending changes.
                    // Show-order is turned on again because onEditRestorationDataAsync turned it
                    // off.
                    if (ActiveState == EditOrderDataState)
                    {
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                    }

                    await portalManagerHub.CallEnableShowOrderAsync(true);
                    await GoToStateOrderlistAsync();
                    hideWaitingIndicator();
                    break;
                case SiEPortalStepMenuItemFunction.EditOrderDataSaveAndNavBackToRestorationData:
                    showWaitingIndicator();
                    //IOrderDataViewModelWindow interfaces are called internally
                    await orderDataViewModel.UpdateOrderAsync();
                    await GoToStateEditRestorationDataAsync(RuntimeData.CurrentOrder);
                    hideWaitingIndicator();
                    break;
                default:
                   MessageHandler.LogWarn($"PortalStepMenuItemFunction {itemFunction} not supported");
                   break;
            }
        }

        /// <summary>
        /// Not supported in this portal type: it only logs a warning and returns a completed task.
        /// </summary>
        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            MessageHandler.LogWarn("Preview3DModelStatusChanged not valid in this context");
            return Task.FromResult<object>(null);
        }

        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
            return Task.FromResult<object>(null);
        }

        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        /// <summary>
        /// Dispatches hub requests. arg is cast to Order for the order cases; when that cast yields
        /// null, those cases log a warning and throw ArgumentNullException. An unknown request
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, Object arg = null)
        { 
            var currentOrder = arg as Order;
            
            switch (actionRequest)
            {
                case StateMachineActionRequest.LoginRequested:
                    await GoToStateLoginAsync(false);
                    break;
                case StateMachineActionRequest.LogoutRequested:
                    showWaitingIndicator();
                    await logoutPortalAndClose();
                    hideWaitingIndicator();
                    break;
                case StateMachineActionRequest.CloseRequested:
                    await closePortalClientAsync();
                    break;
                case StateMachineActionRequest.ExitRequested:
                    await GoToStateExitAsync();
                    break;
                case StateMachineActionRequest.ShowInTrayRequested:
                    // HandlePossibleChangesOnExitAsync equals cancel as this state can not be re-entered
                    if (ActiveState == EditOrderDataState)
                    {
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                    }
                    else if (ActiveState == EditRestorationDataState)
                    {
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                    }

                    isPortalInBackground = true;
                    await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.CloseMinimizeToTray);
                    if (ActiveState == EditOrderDataState || ActiveState == EditRestorationDataState ||
                        ActiveState == CheckOrderState)
                    {
                        await GoToStateOrderlistAsync();
                    }

                    break;
                case StateMachineActionRequest.EditOrderSelected:
                    if (currentOrder != null)
                    {
                        showWaitingIndicator();
                        await GoToStateEditRestorationDataAsync(currentOrder);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.ViewOrderSelected:
                    if (currentOrder != null)
                    {
                        showWaitingIndicator();
                        await GoToStateCheckOrderAsync(currentOrder);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.ViewOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.SubmitCartRequested:
                    // The type check also rejects a non-null argument that is not a list of
                    // orders, although the warning text only mentions null.
                    if (arg is List<Order>)
                    {
                        showWaitingIndicator();
                        await GoToStateSubmitCartAsync(arg as List<Order>);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.SubmitCartRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.ViewOrdersRequested:
                    showWaitingIndicator();
                    await GoToStateOrderlistAsync();
                    hideWaitingIndicator();
                    break;
                case StateMachineActionRequest.CancelSubmitOrder:
                    // Closing the cart window fires its Closed handler, which navigates to the
                    // order list. When the window is not visible, nothing happens.
                    if (modalWindow.IsVisible)
                    {
                        modalWindow.Close();
                    }

                    break;
                case StateMachineActionRequest.SubmitOrderSuccess:
                    if (modalWindow.IsVisible)
                    {
                        modalWindow.Close();
                    }

                    break;
                case StateMachineActionRequest.ShowWorkticketRequested:
                    if (currentOrder != null)
                    {
                        showWaitingIndicator();
                        await GoToStateViewWorkticketAsync(currentOrder);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.ShowWorkticketRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.OpenOrderInChat:
                    if (currentOrder != null)
                    {
                        // Only the base indicator is shown here, because the order is handed to
                        // the hub for another client type and this portal's own views are not
                        // touched.
                        base.showWaitingIndicator();
                        // Erstell Auftrag inklusive Login
                        await portalManagerHub.CallShowOrderAsync(currentOrder, PortalClientType.DentalConnection);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OpenOrderInChat - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.PageRestorationDataEnterLeftScrolldown:
                    // Scrolling the restoration data page highlights the order data step item and
                    // switches the back item. Positional arguments are used, so their order must
                    // match the hub signature.
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.RestorationDataNavOrderList, true, null, null, null, null, null, false);
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData, 
                        true,
                        true, 
                        true, 
                        false, 
                        false,
                        false,
                        true);
                    break;
                case StateMachineActionRequest.PageRestorationDataLeaveLeftScrollBack:
                    // The reverse scroll clears the back item's first flag, while the order data
                    // item stays enabled, active and visible with all validity flags false.
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.RestorationDataNavOrderList, false, null, null, null, null, null, false);
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData, 
                        isEnabled: true, 
                        isActive: true,
                        isVisible: true,
                        isOrderValid: false,
                        isSubmitDataSetValid: false,
                        isOrderModified: false,
                        hasPurchaseOrderNumber: false);
                    break;

                case StateMachineActionRequest.PageAddOrderDataEnterLeftScrolldown:
                    // On the order data page the restoration data step item is enabled when
                    // scrolled down and disabled when scrolled back.
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderDataNavRestorationData, 
                        isEnabled: true,
                        hasPurchaseOrderNumber: true);
                    break;
                case StateMachineActionRequest.PageAddOrderDataLeaveLeftScrollBack:
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderDataNavRestorationData, 
                        isEnabled: false,
                        hasPurchaseOrderNumber: true);
                    break;

                case StateMachineActionRequest.RemoveAllFileDownloads:
                    if (currentOrder != null)
                    {
                        // Cancels the order's case file upload and removes its entry from the
                        // upload dictionary, so RequestToDestroyAsync no longer counts it. A null
                        // order is silently ignored.
                        cancelCaseFileUpload(currentOrder.OrderUploadInfo.DentalCaseFileUploadInfo);
                        RuntimeData.OrderUploadInfoDictionary.Remove(currentOrder.Uid);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("actionRequest");
            }
        }

        /// <summary>
        /// Clears and refills the transition table. Each entry links a source state and a GoToState
        /// event to a target state and its handler. Requests without an entry for the active state
        /// cannot move the machine. Work ticket viewing is reachable only from the order list.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            Transitions.Clear();
            //Transitions for CerecOverviewStates
            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int) ApplicationState.GoToStateLoginAsync), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int) ApplicationState.GoToStateCheckOrderAsync), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int) ApplicationState.GoToStateExitAsync), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int) ApplicationState.GoToStateExitAsync), ExitState, onExitAsync));
            // The cart and the return from the work ticket are the only synchronous handlers; all
            // others are async transitions.
            Transitions.Add(new Transition(OrderListState, new StateEventArgs((int) ApplicationState.GoToStateSubmitCartAsync), SubmitCartState, onSubmitCart));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int) ApplicationState.GoToStateExitAsync), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int) ApplicationState.GoToStateCheckOrderAsync), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int) ApplicationState.GoToStateEditRestorationDataAsync), EditRestorationDataState, onEditRestorationDataAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int) ApplicationState.GoToStateViewWorkticketAsync), ViewWorkTicketState, onViewWorkTicketAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int) ApplicationState.GoToStateEditOrderDataAsync), EditOrderDataState, onEditOrderDataAsync));
            Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int) ApplicationState.GoToStateExitAsync), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int) ApplicationState.GoToStateEditRestorationDataAsync), EditRestorationDataState, onEditRestorationDataAsync));
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListFromWorkticket));
            Transitions.Add(new AsyncTransition(ViewWorkTicketState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            Transitions.Add(new AsyncTransition(SubmitCartState, new StateEventArgs((int) ApplicationState.GoToStateOrderListAsync), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(SubmitCartState, new StateEventArgs((int) ApplicationState.GoToStateStartAsync), StartState, onStartAsync));
            return InitializedState;
        }

        /// <summary>
        /// Always resets to StartState first, because CheckOrder is reachable only from StartState
        /// or OrderListState. Any exception during the transition is logged and reported as false
        /// instead of being thrown.
        /// </summary>
        public override async Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogDebug("OpenOrder called");
            try
            {
                ActiveState = StartState;
                await GoToStateCheckOrderAsync(order);
                return true;
            }
            catch (Exception)
            {
                MessageHandler.LogInfo($"Order could not be presented from State {ActiveState}");
                return false;
            }
        }


        /// <summary>
        /// Order owners cannot create orders here, so the method returns false without touching any
        /// state.
        /// </summary>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not supportet in CerecOverviewStatesManager");
            return Task.FromResult<bool>(false);
        }

        /// <summary>
        /// A forced close cancels in-progress uploads, turns show-order back on and closes the
        /// portal, answering Forced. A non-forced close is refused while any upload is in progress.
        /// For example, with two uploads of which one is InProgress, a non-forced request answers
        /// NotPossibleUploadActive, and with none in progress it answers Allowed.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            var retVal = RequestToDestroyResponse.Allowed;
            if (closeForced)
            {
                var remainingUploadInfos = RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == FileState.InProgress).ToList();
                if (remainingUploadInfos.Count > 0)
                {
                    cancelUploads(remainingUploadInfos);
                }

                await portalManagerHub.CallEnableShowOrderAsync(true);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
                retVal = RequestToDestroyResponse.Forced;
            }
            else if (RuntimeData.OrderUploadInfoDictionary.Values.Count(ui => ui.UploadState == FileState.InProgress) > 0)
            {
                retVal = RequestToDestroyResponse.NotPossibleUploadActive;
            }

            return retVal;
        }

        /// <summary>
        /// Switches the enabled flag of all three editing step items at once, with validity flags
        /// false. DoStepMenuItemFunctionAsync uses it to disable the menu while moving from
        /// restoration data to order data.
        /// </summary>
        private void editRestaurationDataEnableStepmenu(bool enable)
        {
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.RestorationDataNavOrderList,
                isEnabled: enable,
                isOrderValid: false,
                isSubmitDataSetValid: false,
                isOrderModified: false,
                hasPurchaseOrderNumber: false);
            
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderDataNavRestorationData, 
                isEnabled: enable,
                isOrderValid: false,
                isSubmitDataSetValid: false,
                isOrderModified: false,
                hasPurchaseOrderNumber: true);
            
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderListViewOrderData, 
                isEnabled: enable,
                isOrderValid: false,
                isSubmitDataSetValid: false,
                isOrderModified: false,
                hasPurchaseOrderNumber: true);
        }
    }
}
