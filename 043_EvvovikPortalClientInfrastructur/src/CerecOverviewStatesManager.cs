/*
 * Drives the overview portal client through a table of state transitions (start, login, order
 * list, check order, edit restoration data, edit order data, view work ticket, submit cart, exit).
 * Each transition handler swaps the single view shown in guiContainerClient and rebuilds or
 * updates the step menu through portalManagerHub. External calls (StartAsync,
 * DoStepMenuItemFunctionAsync, HandleStateMachineActionRequestAsync, OpenOrderAsync) move between
 * states with the base class GoToState methods. StartAsync builds the transition table and sets
 * ActiveState before the first transition. The handlers share RuntimeData (user, company, current
 * order, upload info), the cached order list view and view models, modalWindow, and the
 * openedRemotely, started and isPortalInBackground flags.
 */
using AutoMapper;
using Unity;
using SiCommonPortalInterface;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Controls;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// The statemanager used to manage the state of the cerec overview portalClient
    /// </summary>
    public class CerecOverviewStatesManager : StatesManager
    {
        /// <summary>
        /// The view model with list of orders
        /// </summary>
        protected ICerecConnectOrderListViewModel orderListViewModel;

        /// <summary>
        /// The view model with order data
        /// </summary>
        protected IOrderDataViewModel orderDataViewModel;

        /// <summary>
        /// The view that contains renders the list of orders
        /// </summary>
        protected ContentControl cerecConnectOrderListView;

        /// <summary>
        /// Contructor for a CerecOverviewStatesManager
        /// </summary>
        /// <param name="runtimeData">runtime data</param>
        /// <param name="messageHandler">Message handler</param>
        /// <param name="portalClientData">instance of class impelmenting IPortalClientData</param>
        /// <param name="container">IUnityContainer</param>
        /// <param name="portalManagerHub">instance of class impelmenting IPortalManagerHub</param>
        public CerecOverviewStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub) : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub) { }

        /// <summary>
        /// Creates the message center for the given user and session, then subscribes
        /// OnCompanyAccountUpdated to its CompanyAccountUpdated event. It is only called from
        /// onLoginAsync after a successful login that has not been cancelled.
        /// </summary>
        private void startMessageCenter(Guid userId, Guid sessionId)
        {
            createMessageCenter(userId, sessionId);
            messageCenter.CompanyAccountUpdated += OnCompanyAccountUpdated;
        }

        /// <summary>
        /// Event handler, so it is async void and the raiser never sees its outcome. It reloads the
        /// logged-in user and copies both the user and the user's company into RuntimeData.
        /// </summary>
        private async void OnCompanyAccountUpdated()
        {
            var userData = Container.Resolve<IUserData>();
            // Starts from a fresh result object, so the status check below still has a non-null
            // result to read when GetUserAsync throws.
            var userResult = new GetUserDetailResult();
            try
            {
                userResult = await userData.GetUserAsync();
            }
            catch (Exception exception) //No cancellation token was used as message center account update is not possible in this overview
            {
                // The failure is reported through the message handler and execution continues to
                // the status check with the unchanged default result.
                MessageHandler.HandleException(exception, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarningOk, SiEStringResource.ErrorTitle, SiEStringResource.GetUserFailed, SiEStringResource.ButtonOk);
            }

            // Only on success are User and Company replaced together. On any other status
            // RuntimeData keeps its previous user and company, and only a warning with the status
            // is logged.
            if (userResult.Status == GetUserResultCode.GetUserDetailSuccessful)
            {
                RuntimeData.User = userResult.User;
                RuntimeData.Company = userResult.User.Company;
            }
            else
            {
                MessageHandler.LogWarn(string.Format("OnCompanyAccountUpdated  - GetCompanyAsync failed: {0}", userResult.Status));
            }
        }

        /// <summary>
        /// Checks if the user has the role(s) that are neccessary for CerecConnect
        /// </summary>
        /// <param name="userRole">user role flag</param>
        /// <returns>returns <c>true</c> if the user role contains the neccessary flags, otherwise <c>false</c></returns>
        protected override bool checkLoggedInUserRole(Evvovik.PortalClient.Domain.Model.Enum.UserRole userRole)
        {
            //only supports Technicians
            if (!userRole.HasFlag(UserRole.Contractor))
                return false;

            // Any role value that contains the Contractor flag passes, even with other flags set;
            // for example Contractor combined with another role returns true, while a role without
            // Contractor returns false.
            return true;
        }

        /// <summary>
        /// This method will be called when the users has been successfully loged in CerecConnect, 
        /// it grabs the company credit info and loads all the neccessary translation resources,
        /// and goes to the order list state or directly to the check order if the current order has a valid/completed order state
        /// </summary>
        /// <returns>Task</returns>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            // Runs after login when no interactive login handler is involved. It fetches the
            // company, prepares culture and translations, and then chooses between the check order
            // state and the order list.
            var localCompanyData = Container.Resolve<ICompanyData>();

            // Default result so the status check works even if GetCompanyAsync throws and the
            // catch below swallows the exception.
            var result = new GetCompanyResult();

            try
            {
                // The call runs with CancellationToken.None, so it cannot be cancelled and
                // completes or throws on its own.
                result = await localCompanyData.GetCompanyAsync(CancellationToken.None); //We cannot get a cancellation token because no momoko connection has been started yet and thus the portalManager cannot close the connection
            }
            catch (Exception exception) //No cancellation token was used as this method does not wait on momoko
            {
                MessageHandler.HandleException(exception, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarningOk, SiEStringResource.ErrorTitle, SiEStringResource.GetCompanyFailed, SiEStringResource.ButtonOk);
            }

            // Culture and translation lists are awaited before RuntimeData.Company is set and
            // before any view is opened, so the next state starts with its resources loaded.
            if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
            {
                await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

                await loadTranslationListsAsync(RuntimeData);

                RuntimeData.Company = result.Company;

                // A current order exists when StartAsync was called with an order; it decides
                // whether the order opens directly.
                if(RuntimeData.CurrentOrder != null)
                {
                    // The fetched company becomes the purchaser of the order before that order is
                    // shown.
                    RuntimeData.CurrentOrder.Purchaser = result.Company;
                    switch (RuntimeData.CurrentOrder.State)
                    {
                        // For NotInCart, ToBeApproved, Accepted and Finalizing the order opens
                        // read-only in the check order state. Setting openedRemotely first makes
                        // onCheckOrder offer CLOSE instead of BACK.
                        case OrderState.NotInCart:
                        case OrderState.ToBeApproved:
                        case OrderState.Accepted:
                        case OrderState.Finalizing:
                            openedRemotely = true;
                            await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                            break;
                        default:
                            // Orders in any other state fall back to the order list.
                            await GoToStateOrderlistAsync();
                            break;
                    }
                }
                else
                {
                    await GoToStateOrderlistAsync();
                }
            }
            else
            {
                // On a failed company fetch the user is treated as logged out and the machine
                // returns to the start state.
                IsUserLoggedIn = false;
                MessageHandler.LogWarn("failed to receive company");

                await GoToStateStartAsync();
            }
        }

        /// <summary>
        /// Returns the control for the OrderList, without setting data context and adding it to the UI
        /// </summary>
        /// <returns>control that represents the OrderList UI</returns>
        protected virtual ContentControl getOrderListView()
        {
            // Virtual factory so a derived manager can supply another control. onOrderListAsync
            // calls it only once and caches the result in cerecConnectOrderListView.
            return new CerecConnectOrderListView();
        }

        /// <summary>
        /// Returns the control for the RestorationData, without setting data context and adding it to the UI
        /// </summary>
        /// <returns>control that represents the RestorationData UI</returns>
        protected virtual ContentControl getRestorationDataView()
        {
            // Called on each entry into the edit restoration data state, so each visit gets a
            // fresh control. onEditRestorationDataAsync skips showing it if an override returns
            // null.
            return new RestorationDataView();
        }

        /// <summary>
        /// Returns the control for the SubmitCart, without setting the data context and adding it to the UI
        /// </summary>
        /// <returns>control that represents the SubmitCart UI</returns>
        protected virtual ContentControl getSubmitCartView()
        {
             // Virtual factory for the submit cart control; the caller is responsible for binding
             // and placement.
             return new SubmitCartView();
        }

        /// <summary>
        /// Returns the control for the OrderData, without setting data context and adding it to the UI
        /// </summary>
        /// <returns>control that represents the OrderData UI</returns>
        protected virtual ContentControl getOrderDataView()
        {
            // Called on each entry into the edit order data state. The control it returns gets its
            // own IsVisibleChanged handler in onEditOrderDataAsync.
            return new OrderDataView();
        }

        /// <summary>
        /// Returns the control for the OrderDataReadonly, without setting data context and adding it to the UI
        /// </summary>
        /// <returns>control that represents the OrderDataReadonly UI</returns>
        protected virtual ContentControl getOrderDataReadonlyView()
        {
             // Supplies the read-only control that onCheckOrder binds to an ICheckOrderViewModel.
             return new CheckOrderView();
        }

        #region onState{}
        /// <summary>
        /// Do login 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            // The waiting indicator is shown here and hidden, with controls re-enabled, at the end
            // on all paths that do not throw.
            loginViewModel.ShowWaitingIndicator();

            bool rememberLoginData = false;
            if (eventArgs != null)
            {
                // The parameter must be null or a boxed bool. Null means the login data is not
                // remembered, and any other type would fail the cast.
                rememberLoginData = eventArgs.Parameter != null && (bool)eventArgs.Parameter;
            }
            bool loginSuccess = false;
            // If cancellation was already requested, the login is skipped and loginSuccess stays
            // false, which leads to the start state below.
            if (!loginCancellationSource.IsCancellationRequested)
            {
                loginSuccess = await doUserLogin(loginViewModel, rememberLoginData);
            }

            if (loginSuccess)
            {
                var companyData = Container.Resolve<ICompanyData>();
                var result = new GetCompanyResult();

                try
                {
                    // Unlike goToFirstStateAfterLoginAsync, this fetch uses the login token, so
                    // cancelling the login also cancels it. An exception is shown to the user, and
                    // result keeps its default status.
                    result = await companyData.GetCompanyAsync(loginCancellationSource.Token);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarningOk, SiEStringResource.ErrorTitle, SiEStringResource.GetCompanyFailed, SiEStringResource.ButtonOk);
                }

                // The message center starts after any successful login that has not been
                // cancelled, even when the company fetch above failed.
                if (!loginCancellationSource.IsCancellationRequested)
                {
                    startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);
                }

                // Proceeds only when the company was fetched and the login was not cancelled in
                // the meantime. Otherwise ActiveState is set straight to StartState, so no
                // transition handler runs.
                if (result.Status == GetCompanyResultCode.GetCompanySuccessful && !loginCancellationSource.IsCancellationRequested)
                {
                    RuntimeData.Company = result.Company;
                    // Restricts the role filter to Contractor, matching checkLoggedInUserRole.
                    RuntimeData.UserRoleFilter = UserRole.Contractor;
                    
                    // Culture, translation lists and last online state are awaited in this order,
                    // and each uses the login token.
                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture, loginCancellationSource.Token);

                    await loadTranslationListsAsync(RuntimeData, loginCancellationSource.Token);

                    await setLastOnlineState(loginCancellationSource.Token);

                    // Checked again because cancellation may have been requested during the
                    // awaited steps above. If it was, the state stays unchanged instead of moving
                    // to the order list.
                    if (!loginCancellationSource.IsCancellationRequested)
                    {
                        await GoToStateOrderlistAsync();
                    }
                }
                else
                {
                    // Direct assignment to StartState bypasses the transition table, so
                    // onStartAsync is not called here.
                    ActiveState = StartState;
                }

                // Set after any successful login, whether or not the company step succeeded.
                loginViewModel.InputFinished = true;
            }
            else
            {
                // Failed or skipped login: back to the start state without running a transition
                // handler.
                ActiveState = StartState;
            }

            loginViewModel.HideWaitingIndicator(true);
            loginViewModel.EnableControls(true);
        }

        /// <summary>
        /// Order List state, it enters this state before the customer logs in first time, later on it should stay in this 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected virtual async Task onOrderListAsync(object sender, StateEventArgs args)
        {
            // The step menu is cleared on every entry, so the list view shows no step items left
            // over from the edit or check states.
            portalManagerHub.DeleteStepMenu();

            // The first entry creates the list view and its view model and caches them in fields.
            // Later entries reuse both, so the list keeps its state between visits.
            if (cerecConnectOrderListView == null)
            {
                cerecConnectOrderListView = getOrderListView();
                orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
                // The view model is initialized before it becomes the DataContext, so the first
                // binding sees initialized data.
                orderListViewModel.Initialize();

                cerecConnectOrderListView.DataContext = orderListViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(cerecConnectOrderListView);

                // The initial load asks only for orders in the NotInCart state and is skipped when
                // the login was cancelled.
                if (!loginCancellationSource.IsCancellationRequested)
                {
                    await orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.NotInCart });
                }
            }
            else
            {
                // On return visits only the user data is refreshed on the cached view model
                // instead of initializing it again.
                orderListViewModel.SetUserData();

                // The exact type is compared, so the cached view is re-added when the container is
                // empty or holds another view (for example after check order). A view of a derived
                // type from an overridden getOrderListView is cleared and re-added on each visit.
                UIElement currentView = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
                if (currentView == null || currentView.GetType() != typeof(CerecConnectOrderListView))
                {
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(cerecConnectOrderListView);
                }

                // A List<Order> parameter comes from the submit cart window after a submission and
                // is shown as submitted orders. A null or other parameter only refreshes the list.
                List<Order> submittedOrders = args.Parameter as List<Order>;
                if (submittedOrders == null)
                {

                    await orderListViewModel.UpdateOrderListAsync();
                }
                else
                {
                    await orderListViewModel.ShowSubmittedOrdersAsync(submittedOrders);
                }
            }
        }

        /// <summary>
        /// Restoration data entry view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected virtual async Task onEditRestorationDataAsync(object sender, StateEventArgs eventArgs)
        {
            // Coming back from edit order data, the existing step menu is kept and only ORDERINFO
            // and REDO_SELECTION are updated. From any other state the menu is rebuilt with BACK,
            // ORDERINFO and REDO_SELECTION.
            if (eventArgs.LastState != EditOrderDataState)
            {
                portalManagerHub.DeleteStepMenu();
                portalManagerHub.AddStepmenuItem(
                    SiCommonPortalInterface.SiEPortalStepMenuItemFunction.BACK,
                    PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CerecConnectBackToList),
                    PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.PortalIcon_21_back),
                    "0", true, false, false, false, true, "");

                portalManagerHub.AddStepmenuItem(
                    SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDERINFO,
                    PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CerecConnectorderInfo),
                    PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.PortalIcon_03_order),
                    "0", true, true, true, true, false, "");

                portalManagerHub.AddStepmenuItem(
                    SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION,
                    PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CerecConnectorderRedoSelection),
                    PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.PortalIcon_02_choose),
                    "0", true, false, true, true, true, "");
            }
            else
            {
                portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDERINFO, null, true, null, false, false, false, null);
                portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION, null, false, null, false, false, false, null);
            }

            // Show order is disabled in the portal manager while an order is edited. The BACK and
            // ORDER_LIST_VIEW_CHECK_BOXES step functions, BackRequested, onExitAsync and a forced
            // destroy request re-enable it.
            await portalManagerHub.CallEnableShowOrderAsync(false);
            var currentViewModel = getViewModel<IRestorationDataViewModel>();

            // The parameter is expected to be an Order. Any other value gives null to both the
            // view model and RuntimeData.CurrentOrder.
            currentViewModel.SetOrder(eventArgs.Parameter as Order);
            RuntimeData.CurrentOrder = eventArgs.Parameter as Order;
            var orderDataView = getRestorationDataView();

            // The null check lets an overridden getRestorationDataView return null, in which case
            // the previous view stays on screen.
            if (orderDataView != null)
            {
                orderDataView.DataContext = currentViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(orderDataView);
            }
        }

        /// <summary>
        /// Order data entry view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected virtual async Task onEditOrderDataAsync(object sender, StateEventArgs eventArgs)
        {
            // A new view is created on each entry while the view model is cached in
            // orderDataViewModel. DoStepMenuItemFunctionAsync may already have created that view
            // model to show its waiting indicator.
            var cerecConnectOrderDataView = getOrderDataView();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(cerecConnectOrderDataView);

            if (orderDataViewModel == null)
            {
                orderDataViewModel = getViewModel<IOrderDataViewModel>();
            }

            // The view is bound before SetOrderAsync runs, so the order is loaded into a view
            // model that is already on screen.
            cerecConnectOrderDataView.DataContext = orderDataViewModel;
            await orderDataViewModel.SetOrderAsync(eventArgs.Parameter as Order);

            // The handler is attached to this view instance only. When IsVisible changes from true
            // to false, for example when a later state clears guiContainerClient, file downloads
            // started by the view model are cancelled.
            cerecConnectOrderDataView.IsVisibleChanged += (object view, DependencyPropertyChangedEventArgs e) =>
            {
                if (e.OldValue != null && e.NewValue != null && ((bool)e.OldValue) == true && ((bool)e.NewValue) == false)
                {
                    //Order data view was closed. In case some file downloads are running, CancelFileDownloads() has to be called
                    orderDataViewModel.CancelFileDownloads();
                }
            };
        }

        /// <summary>
        /// Check order view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected virtual async Task onCheckOrder(object sender, StateEventArgs eventArgs)
        {

            // Coming from edit restoration data, only REDO_SELECTION is updated. Otherwise the
            // menu is rebuilt with two items.
            if (eventArgs.LastState != EditRestorationDataState)
            {
                portalManagerHub.DeleteStepMenu();
                // The first item is CLOSE when the order was opened remotely, and
                // DoStepMenuItemFunctionAsync maps CLOSE to the exit state. Otherwise it is BACK,
                // which returns to the order list.
                portalManagerHub.AddStepmenuItem(
                    openedRemotely ?
                    SiCommonPortalInterface.SiEPortalStepMenuItemFunction.CLOSE :
                    SiCommonPortalInterface.SiEPortalStepMenuItemFunction.BACK,
                    PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CerecConnectBackToList),
                    PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.PortalIcon_21_back),
                    "0", true, false, false, false, true, "");

                portalManagerHub.AddStepmenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION,
                    PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CerecConnectEditOrder),
                    PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.PortalIcon_17_edit),
                    "0", true, true, false, false, true, "");
            }
            else
            {
                portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION, null, true, null, false, false, false, null);
            }

            var orderDataView = getOrderDataReadonlyView();
            var currentViewModel = getViewModel<ICheckOrderViewModel>();
            orderDataView.DataContext = currentViewModel;
            // The waiting indicator is shown before the view is placed and hidden only after
            // SetOrder finishes loading.
            currentViewModel.ShowWaitingIndicator();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);

            var order = eventArgs.Parameter as Order;
            // CurrentOrder is set before loading, so other handlers such as the step menu
            // functions work on the order being shown.
            RuntimeData.CurrentOrder = order;
            await currentViewModel.SetOrder(order);
            currentViewModel.HideWaitingIndicator(true);
        }

        /// <summary>
        /// Submits the new/changed orders from the order list
        /// </summary>
        /// <param name="sender"></param>
        protected virtual void onSubmitCart(object sender, StateEventArgs eventArgs)
        {
            // Synchronous handler, matching the plain Transition used for it in
            // BuildTransitionsTable.
            var submitOrderCartViewModel = getViewModel<ISubmitCartViewModel>();
            submitOrderCartViewModel.SetSelectedOrders(eventArgs.Parameter as List<Order>);
            // RuntimeData.Company must already be set here, which happens on a successful login or
            // company fetch.
            submitOrderCartViewModel.PurchaserCompanyName = RuntimeData.Company.Name;
            submitOrderCartViewModel.PurchaserBillingAddress = RuntimeData.Company.BillingAddress;
            submitOrderCartViewModel.PurchaserShippingAddress = RuntimeData.Company.ShippingAddress;
            submitOrderCartViewModel.RetrieveRememberedLoginData();

            // The window is kept in modalWindow so the CloseModalWindow and CloseSubmitCartWindow
            // requests can close it later.
            modalWindow = new ModalWindow() { ViewModel = submitOrderCartViewModel };
            modalWindow.Show();

            //This gets triggered if user successfully logs in in SubmitCart or just closes it without logging in
            modalWindow.Closed += async (object s, EventArgs e) =>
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
        /// CerecCornnect has been closed, we have to come back in to Start to be ready for a new start, but we haven't to do a new login
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected virtual async Task onExitAsync(object sender, StateEventArgs eventArgs)
        {
            // The view is removed, show order is re-enabled in the portal manager, and the portal
            // is asked to close. StartAsync re-adds the cached list view later if the container is
            // still empty.
            guiContainerClient.Children.Clear();
            await portalManagerHub.CallEnableShowOrderAsync(true);
            await portalManagerHub.CallClosePortalAsync(true);
        }

        #endregion onState{}


        /// <summary>
        /// Refresh model content data on change language
        /// </summary>
        /// <param name="environmentData"></param>
        /// <param name="runtimeData"></param>
        /// <returns></returns>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            //base functionality updates RuntimeData.EnvironmentData, needed for login/registration etc.
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);

            //if we change the culture in the middle of the session, then the view depending on UI data needs to be updated.
            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture && orderListViewModel != null)
            {

                // The async lambda runs through the application dispatcher. The Task it returns is
                // awaited, so the UI refresh and the list update finish before this method
                // completes. Nothing happens before the order list view model has been created.
                await Application.Current.Dispatcher.Invoke(
                    async () =>
                    {
                        await orderListViewModel.RefreshUIAsync();
                        await orderListViewModel.UpdateOrderListAsync();
                    });
            }
        }

        /// <summary>
        /// Called by Portalmanager to start the Portalclient
        /// </summary>
        /// <param name="loginData">login data</param>
        /// <param name="order">null, this portal does not need an order</param>
        /// <param name="additionalInformation">additional information - not used in this portal</param>
        /// <returns>Task</returns>
        public override async Task<bool> StartAsync(LoginData loginData, Order order = null, object additionalInformation = null)
        {
            // Returns true only on the first start, or when a backgrounded portal is resumed with
            // an order.
            bool retVal = false;
            // A passed order becomes the current order on every call, including repeated ones.
            if (order != null)
            {
                RuntimeData.CurrentOrder = order;
            }

            if (!started)
            {
                // The wait cursor and waiting indicator cover the whole first start, including the
                // start state transition.
                overrideCursor(true);

                portalManagerHub.ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CerecConnectStart));

                // The table is built and ActiveState set to its initial state first, so
                // GoToStateStartAsync finds the transition from that state to StartState.
                ActiveState = BuildTransitionsTable();

                await GoToStateStartAsync(loginData);

                overrideCursor(false);

                portalManagerHub.HideWaitingIndicator();

                // The flag is set only after the start state has been reached, so later calls take
                // the resume path below.
                started = true;
                retVal = true;
            }
            else
            {
                MessageHandler.LogDebug("onStart called again in CerecOverviewStatesManager");
                
                // After onExitAsync cleared the container, the cached order list view is put back
                // so the portal is not blank.
                if (guiContainerClient != null && guiContainerClient.Children.Count == 0 && cerecConnectOrderListView != null)
                {
                    //Reload main order list 
                    guiContainerClient.Children.Add(cerecConnectOrderListView);
                }

                // isPortalInBackground is set by the BackRequested action.
                if (isPortalInBackground)
                {
                    if (order != null)
                    {
                        // ActiveState is forced to StartState so the StartState to CheckOrderState
                        // transition can be used whatever state the portal was left in.
                        // openedRemotely makes the check order menu offer CLOSE.
                        ActiveState = StartState;
                        openedRemotely = true;
                        await GoToStateCheckOrderAsync(order);
                        retVal = true;
                    }
                    else
                    {
                        //Resume portal with all orders
                        await orderListViewModel.UpdateOrderListAsync();
                    }
                }
            }

            // Reset on every call, so any later StartAsync is no longer treated as resuming from
            // the background.
            isPortalInBackground = false;

            return retVal;
        }

        /// <summary>
        /// Do function according to StateMachine
        /// </summary>
        /// <param name="itemFunction">item function</param>
        /// <returns>Task</returns>
        public override async Task DoStepMenuItemFunctionAsync(SiCommonPortalInterface.SiEPortalStepMenuItemFunction itemFunction)
        {
            // Maps step menu buttons to transitions. Several cases act only in a specific
            // ActiveState and otherwise do nothing.
            switch (itemFunction)
            {
                case SiCommonPortalInterface.SiEPortalStepMenuItemFunction.CLOSE:
                    await GoToStateExitAsync();
                    break;

                case SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDERINFO:
                    // ORDERINFO acts only in edit order data: pending changes are handled first,
                    // then the machine goes to edit restoration data. The indicator is hidden only
                    // after that transition.
                    if (ActiveState == EditOrderDataState)
                    {
                        orderDataViewModel.ShowWaitingIndicator();
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        await GoToStateEditRestorationDataAsync(RuntimeData.CurrentOrder);
                        orderDataViewModel.HideWaitingIndicator(false);
                    }
                    break;

                case SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION:
                    // The states are compared through ToString rather than by reference, so
                    // REDO_SELECTION acts only while editing restoration data.
                    if (ActiveState.ToString().Equals(EditRestorationDataState.ToString()))
                    {
                        // The view model is created here if needed so its waiting indicator can
                        // show before onEditOrderDataAsync runs. That handler then reuses the same
                        // instance.
                        if (orderDataViewModel == null)
                        {
                            orderDataViewModel = getViewModel<IOrderDataViewModel>();
                        }

                        orderDataViewModel.ShowWaitingIndicator();
                        // BACK, ORDERINFO and REDO_SELECTION are disabled before the transition,
                        // so they cannot be pressed while it runs.
                        editRestaurationDataEnableStepmenu(false);
                        await GoToStateEditOrderDataAsync(RuntimeData.CurrentOrder);
                        orderDataViewModel.HideWaitingIndicator(true);
                    }
                    break;

                case SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDER_LIST_VIEW_CHECK_BOXES:
                    // Show order is re-enabled before returning to the list, undoing the disable
                    // done on entering edit restoration data.
                    await portalManagerHub.CallEnableShowOrderAsync(true);
                    await GoToStateOrderlistAsync();
                    break;

                case SiCommonPortalInterface.SiEPortalStepMenuItemFunction.BACK:
                    // From edit order data, the step items are disabled and pending changes
                    // handled before leaving. From any state, BACK then re-enables show order and
                    // returns to the list.
                    if (ActiveState == EditOrderDataState)
                    {
                        editRestaurationDataEnableStepmenu(false);
                        orderDataViewModel.ShowWaitingIndicator();
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        orderDataViewModel.HideWaitingIndicator(false);
                    }
                    await portalManagerHub.CallEnableShowOrderAsync(true);
                    await GoToStateOrderlistAsync();
                    break;

                case SiCommonPortalInterface.SiEPortalStepMenuItemFunction.SAVE:
                    // SAVE expects orderDataViewModel to exist already. It saves the order and
                    // then shows the list.
                    await orderDataViewModel.UpdateOrderAsync();
                    await GoToStateOrderlistAsync();
                    break;

                default:
                    // Any other function is only logged, and the state is unchanged.
                    MessageHandler.LogWarn(string.Format("PortalStepMenuItemFunction {0} not supported", itemFunction));
                    break;

            }
        }

        /// <summary>
        /// Not implemented in this portalClient
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            // Completes immediately with a finished task after logging, so awaiting callers
            // continue at once.
            MessageHandler.LogWarn("Preview3DModelStatusChanged not valid in this context");
            return Task.FromResult<Object>(null);
        }

        /// <summary>
        /// Sets the ShowOrder flag, not implemented in this portal
        /// </summary>
        /// <param name="showOrderEnabled">show order flag</param>
        /// <returns>Task</returns>
        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            // Only logs and returns an already completed task, with no effect on state.
            MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
            return Task.FromResult<Object>(null);
        }

        /// <summary>
        /// Sets the case status, not implemented in this portal
        /// </summary>
        /// <param name="status">order's current status</param>
        public override void CaseStatusChanged(CaseStatus status)
        {
            // Only logs; no state changes.
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        /// <summary>
        /// Sets the order status, not implemented in this portal
        /// </summary>
        /// <param name="status">order's current status</param>
        public override void OrderStatusChanged(OrderStatus status)
        {
            // Only logs; no state changes.
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        /// <summary>
        /// Handles the StateMachine actions sent by the PortalManager
        /// </summary>
        /// <param name="actionRequest"></param>
        /// <param name="arg">Optional argument needed by state machine</param>
        /// <returns>Task</returns>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            // arg is read as an Order once. It is null when arg is null or of another type, and
            // the cases below treat both alike.
            var order = arg as Order;

            switch (actionRequest)
            {
                case StateMachineActionRequest.StartCerecConnectLogin:
                    await GoToStateLoginAsync(false);
                    break;
                case StateMachineActionRequest.PortalCloseSoftRequested:
                    // The wait cursor stays on while the portal logs out and closes.
                    overrideCursor(true);
                    await logoutPortalAndClose();
                    overrideCursor(false);
                    break;
                case StateMachineActionRequest.PortalCloseForcedRequested:
                    await closePortalClientAsync();
                    break;
                case StateMachineActionRequest.CloseRequested:
                    await GoToStateExitAsync();
                    break;
                // BackRequested hides the portal instead of closing it. In edit order data,
                // pending changes are handled first; in both edit states show order is re-enabled.
                case StateMachineActionRequest.BackRequested:
                    if (ActiveState == EditOrderDataState)
                    {
                        orderDataViewModel.ShowWaitingIndicator();
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                        orderDataViewModel.HideWaitingIndicator(false);
                    }
                    else if (ActiveState == EditRestorationDataState)
                    {
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                    }

                    // Marked as backgrounded before hiding, so the next StartAsync resumes the
                    // portal instead of starting it again.
                    isPortalInBackground = true;

                    await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Hidden);

                    // From the edit and check states the machine returns to the order list, so a
                    // resumed portal shows the list. Other states stay as they are.
                    if (ActiveState == EditOrderDataState || ActiveState == EditRestorationDataState || ActiveState == CheckOrderState)
                    {
                        await GoToStateOrderlistAsync();
                    }

                    break;
                case StateMachineActionRequest.EditOrderSelected:
                    // A missing Order is logged and raised as ArgumentNullException. The same
                    // applies when arg is non-null but not an Order.
                    if (order != null)
                    {
                        await GoToStateEditRestorationDataAsync(order);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.ViewOrderSelected:
                    if (order != null)
                    {
                        await GoToStateCheckOrderAsync(order);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.ViewOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.SubmitCartRequested:
                    // Requires arg to be a List<Order>; a null or another type throws.
                    if (arg is List<Order>)
                    {
                        await GoToStateSubmitCartAsync(arg as List<Order>);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.SubmitCartRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.OrderUpdated:
                    await GoToStateOrderlistAsync();
                    break;
                case StateMachineActionRequest.CloseModalWindow:
                    // modalWindow is assumed to have been created by onSubmitCart. Closing it
                    // fires the Closed handler there, which returns to the order list.
                    if (modalWindow.IsVisible)
                    {
                        modalWindow.Close();
                    }
                    break;
                case StateMachineActionRequest.CloseSubmitCartWindow:
                    // Behaves exactly like CloseModalWindow on the same modalWindow field.
                    if (modalWindow.IsVisible)
                    {
                        modalWindow.Close();
                    }
                    break;
                case StateMachineActionRequest.ShowWorkticketRequested:
                    if (order != null)
                    {
                        await GoToStateViewWorkticketAsync(order);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.ShowWorkticketRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.OpenOrderInChat:
                    if (order != null)
                    {
                        // The wait cursor is turned on before the order is handed to the chat
                        // portal client and is not turned off in this method.
                        overrideCursor(true);
                        await portalManagerHub.CallShowOrderAsync(order, Domain.Model.Enum.PortalClientType.Chat);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OpenOrderInChat - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.CerecConnectOrderLoginLockRequestedTrue:
                    // The two lock requests differ only in the first value passed for BACK and the
                    // last value passed for REDO_SELECTION.
                    portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.BACK, true, null, null, null, null, null, false);
                    portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION, true, true, true, false, false, false, true);
                    break;
                case StateMachineActionRequest.CerecConnectOrderLoginLockRequestedFalse:
                    portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.BACK, false, null, null, null, null, null, false);
                    portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION, true, true, true, false, false, false, false);

                    break;
                case StateMachineActionRequest.CerecConnectOrderEdited:
                    // The edited and approve requests differ only in the first value passed for
                    // ORDERINFO.
                    portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDERINFO, true, null, null, null, null, null, true);

                    break;
                case StateMachineActionRequest.CerecConnectOrderApproveRequest:
                    portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDERINFO, false, null, null, null, null, null, true);
                    break;
                case StateMachineActionRequest.DeleteFileUploadRequested:
                    // Unlike the other order cases, a missing Order is silently ignored. Otherwise
                    // the case file upload is cancelled and the upload entry keyed by the order's
                    // Uid is dropped.
                    if (order != null)
                    {
                        cancelCaseFileUpload(order.OrderUploadInfo.DentalCaseFileUploadInfo);
                        RuntimeData.OrderUploadInfoDictionary.Remove(order.Uid);
                    }
                    break;
                default:
                    // Any action not listed above is rejected with ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException("actionRequest");
            }
        }

        /// <summary>
        /// Builds the transition table
        /// </summary>
        public override State BuildTransitionsTable()
        {
            //clear all transition prior to build table. (this one is called two times (in StartAsync and onState(StartState)))
            Transitions.Clear();

            // Each entry holds a source state, the trigger built from a States value, the target
            // state and the handler to run. The table is cleared first, so repeated builds do not
            // add duplicate entries.
            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            // From StartState the machine can reach login, the order list, a directly opened order
            // (check order) or exit.
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.CheckOrder), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            // Plain Transition instead of AsyncTransition because onSubmitCart is a synchronous
            // handler. The same applies to onOrderListFromWorkticket below.
            Transitions.Add(new Transition(OrderListState, new StateEventArgs((int)States.SubmitCart), SubmitCartState, onSubmitCart));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.CheckOrder), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.EditRestorationData), EditRestorationDataState, onEditRestorationDataAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.ViewWorkTicket), ViewWorkTicketState, onViewWorkTicketAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            // Edit restoration data and edit order data can switch in both directions. That is why
            // both handlers look at LastState when building their step menus.
            Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int)States.EditOrderData), EditOrderDataState, onEditOrderDataAsync));
            Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            // Most states, though not login or exit, can return to StartState. StartAsync and
            // OpenOrderAsync also force ActiveState to StartState directly.
            Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Start), StartState, onStartAsync));
            
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.EditRestorationData), EditRestorationDataState, onEditRestorationDataAsync));
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListFromWorkticket));
            Transitions.Add(new AsyncTransition(ViewWorkTicketState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            Transitions.Add(new AsyncTransition(SubmitCartState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(SubmitCartState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            // The initial state is returned for StartAsync to store in ActiveState; it has only
            // the transition to StartState.
            return InitializedState;
        }

        /// <summary>
        /// Open a order if possibile
        /// </summary>
        /// <param name="order">the order to open</param>
        /// <returns>true on success</returns>
        public override async Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogDebug("OpenOrder called");
            var retVal = false;
            try
            {
                // Forcing StartState makes the StartState to CheckOrderState transition usable
                // from any current state.
                ActiveState = StartState;
                await GoToStateCheckOrderAsync(order);
                retVal = true;
            }
            catch (Exception)
            {
                // Any failure, including one raised inside the check order handler, is logged at
                // info level and reported as false.
                MessageHandler.LogInfo($"Order could not be presented from State {ActiveState}");
            }

            return retVal;
        }

        /// <summary>
        /// Opens the add new order for a given shoppingcart, not possibile in this portaltype
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not supportet in CerecOverviewStatesManager");
            // Always returns a completed false result after logging.
            return Task.FromResult<bool>(false);
        }

        /// <summary>
        /// Queries the portalClient if it can be closed/destroyed
        /// </summary>
        /// <param name="closeForced"></param>
        /// <param name="disconnectFromServer"></param>
        /// <returns>bool if the portalclient can be destroyed</returns>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            var retVal = RequestToDestroyResponse.DestroyPossible;

            // A forced request cancels running uploads and closes the portal right away. It
            // reports DestroyPossibleAfterCancelation even when nothing was uploading.
            if (closeForced == true)
            {
                // Only entries in the Uploading state are cancelled; finished or other entries
                // stay in the dictionary.
                var uploadingList = RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == FileState.Uploading).ToList();
                if (uploadingList.Count > 0)
                {
                    cancelUploads(uploadingList);
                }

                await portalManagerHub.CallEnableShowOrderAsync(true);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);

                retVal = RequestToDestroyResponse.DestroyPossibleAfterCancelation;
            }
            else
            {
                // Without force nothing is closed. One or more running uploads, for example two in
                // Uploading, give DestroyNotPossibleForNow; with none the default DestroyPossible
                // is returned.
                int cntUploadsRunning = RuntimeData.OrderUploadInfoDictionary.Values.Count(ui => ui.UploadState == FileState.Uploading);
                if (cntUploadsRunning > 0)
                {
                    retVal = RequestToDestroyResponse.DestroyNotPossibleForNow;
                }
            }

            return retVal;
        }

        /// <summary>
        /// dis/enable the functions that are accesible in restaurationview
        /// </summary>
        /// <param name="enable">if set to true enable the functions</param>
        void editRestaurationDataEnableStepmenu(bool enable)
        {
            // Applies the same enable value to BACK, ORDERINFO and REDO_SELECTION. Only ORDERINFO
            // and REDO_SELECTION pass true as the last value, unlike BACK.
            portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.BACK, enable, null, null, false, false, false, false);
            portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.ORDERINFO, enable, null, null, false, false, false, true);
            portalManagerHub.UpdateStepMenuItem(SiCommonPortalInterface.SiEPortalStepMenuItemFunction.REDO_SELECTION, enable, null, null, false, false, false, true);
        }
    }
}
