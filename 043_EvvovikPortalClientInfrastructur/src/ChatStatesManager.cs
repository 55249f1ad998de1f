/*
 * Drives a chat-mode portal client through an asynchronous state machine. The start state logs in
 * the workstation and, when login data is passed, the user as well; the login and chat-overview
 * states set up the chat view models, and the exit state asks the portal hub to close. StartAsync
 * must run first: it builds the transition table once, enters the start state, then reads the
 * show-order flag and the stored online state from the hub and applies that state. After a user
 * login, a message center is created and its send-success event is forwarded to the overview view
 * model, which is bound to the chat GUI container. Hub calls for order status, preview status, the
 * show-order flag, visibility and culture update the shared show-order flag and the overview view
 * model when it exists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using Unity;
using FenraNo;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

#pragma warning disable RCS1090 // Call 'ConfigureAwait(false)'.
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
#pragma warning disable RCS1047 // Non-asynchronous method name should not end with 'Async'.

namespace Evvovik.PortalClient.InfrastructureService
{
    public class ChatStatesManager : StatesManager
    {
        /// <summary>
        /// Set only in onChatOverviewAsync, so it is null until the overview state has been
        /// entered; most members below check for null before using it.
        /// </summary>
        protected IChatOverviewViewModel overviewViewModel;

        public ChatStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler,
            IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            // Passes the injected handler to the static resource manager, whose string resources
            // supply the error dialog texts in onStartAsync.
            PortalClientResourceManager.SetMessageHandler(messageHandler);
        }

        /// <summary>
        /// The center must exist before its chat callbacks are initialized and the success handler
        /// is attached; prepareClosingAsync detaches this same handler.
        /// </summary>
        private void startMessageCenter(Guid userGuid, Guid sessionGuid)
        {
            createMessageCenter(userGuid, sessionGuid);
            messageCenter.InitializeChatCallbacks();
            messageCenter.SendMessageSuccess += chat_SendMessageSuccess;
        }

        public override async Task DoWorkstationLogout()
        {
            // Floating size and location are stored only when the overview has been created; the
            // offline state and base logout run in either case.
            if (overviewViewModel != null)
            {
                var floatingControlHelper = Container.Resolve<FloatingControlHelper>();
                // Size is skipped only in Metro style while the chat input dialog is showing, e.g.
                // Metro with ChatInputDialog active saves the location alone, while any other
                // style saves both.
                if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.Metro || overviewViewModel.ActiveView != ChatViews.ChatInputDialog)
                {
                    floatingControlHelper.SaveFloatingSize(overviewViewModel.FloatingSize);
                }
                floatingControlHelper.SaveFloatingLocation(overviewViewModel.FloatingLocation);
            }

            // The user is set offline before the base logout runs.
            await setOnlineState(OnlineStates.Offline);
            await base.DoWorkstationLogout();
        }

        /// <summary>
        /// Forwards the message center's send confirmation to the overview; confirmations that
        /// arrive before the overview exists are dropped.
        /// </summary>
        private void chat_SendMessageSuccess(Guid messageId, Guid clientId, DateTime creationDate)
        {
            if (overviewViewModel != null)
            {
                overviewViewModel.SendMessageSuccess(messageId, clientId, creationDate);
            }
        }

        /// <summary>
        /// Restores the overview's stored floating size and location, but prefers the login view's
        /// location (and its size outside Metro style), so the overview opens where the login
        /// window was.
        /// </summary>
        protected virtual async Task onChatOverviewAsync(object sender, StateEventArgs eventArgs)
        {
            overviewViewModel = getViewModel<IChatOverviewViewModel>();
            overviewViewModel.SetFloatingSize();
            overviewViewModel.SetFloatingLocation();
            var floatingLocation = overviewViewModel.FloatingLocation;
            var floatingSize = overviewViewModel.FloatingSize;
            if (loginViewModel != null)
            {
                floatingLocation = loginViewModel.FloatingLocation;
                if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.Metro)
                {
                    floatingSize = loginViewModel.FloatingSize;
                }
            }

            // Each role maps to one chat mode; HandleStateMachineActionRequestAsync is passed in
            // as the callback through which the view model requests state changes.
            switch (RuntimeData.UserRole)
            {
                case UserRole.Chatuser:
                    await overviewViewModel.Init(ChatModes.User, RuntimeData.User, HandleStateMachineActionRequestAsync,
                        floatingLocation, floatingSize);
                    break;
                case UserRole.Chatsupport:
                    await overviewViewModel.Init(ChatModes.Management, RuntimeData.User, HandleStateMachineActionRequestAsync,
                        floatingLocation, floatingSize);
                    break;
                case UserRole.Chatadmin:
                    await overviewViewModel.Init(ChatModes.Administration, RuntimeData.User, HandleStateMachineActionRequestAsync,
                        floatingLocation, floatingSize);
                    break;
                // Any other role logs and throws before the data context is set, so the container
                // keeps its previous view model.
                default:
                    MessageHandler.LogError("User Type not set");
                    throw new Exception("User Type not set");
            }

            // Bound only after Init has completed, so the view sees a fully initialized model.
            guiContainerChat.DataContext = overviewViewModel;
        }

        protected virtual async Task onExitAsync(object sender, StateEventArgs eventArgs)
        {
            await portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// Called on the Start-to-Login transition; loginViewModel must already exist, since it is
        /// used without a null check.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            loginViewModel.ShowWaitingIndicator();
            var StartOnOrderScreen = false;
            if (eventArgs != null)
            {
                // StartOnOrderScreen is true only when a parameter is present and is true; a
                // non-bool parameter makes the cast throw.
                StartOnOrderScreen = (eventArgs.Parameter != null) && (bool) eventArgs.Parameter;
            }

            // Success follows the same sequence as goToFirstStateAfterLoginAsync up to entering
            // the overview.
            if (await doUserLogin(loginViewModel, StartOnOrderScreen))
            {
                await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);
                await GoToStateChatOverviewAsync();
            }
            else
            {
                // On failure the active state is set directly back to StartState without running a
                // transition handler, so the login view stays bound.
                ActiveState = StartState;
            }

            // The waiting indicator is hidden on both the success and failure paths.
            loginViewModel.HideWaitingIndicator(true);
        }

        /// <summary>
        /// Arguments that are not an Order are ignored. The product name is matched
        /// case-insensitively: "InLab" opens the order as InLab, "CEREC" as CerecConfig, and any
        /// other name logs an error and still uses CerecConfig.
        /// </summary>
        protected virtual async Task openOrderInClientAsync(object arg)
        {
            if (arg is Order order)
            {
                if (RuntimeData.ControlData.ComProductInfo.Product.ToLower().Contains("inlab"))
                {
                    await portalManagerHub.CallShowOrderAsync(order, PortalClientType.InLab);
                }
                else
                {
                    if (!RuntimeData.ControlData.ComProductInfo.Product.ToLower().Contains("cerec"))
                    {
                        MessageHandler.LogError("Order opened from chat in PortalClientType.CerecConfig though ComProductInfo.Product does not contain CEREC.");
                    }

                    await portalManagerHub.CallShowOrderAsync(order, PortalClientType.CerecConfig);
                }
            }
        }

        protected override Task prepareClosingAsync()
        {
            // messageCenter and overviewViewModel exist only after a user login has run
            // startMessageCenter and the overview state was entered.
            if (messageCenter != null)
            {
                messageCenter.SendMessageSuccess -= chat_SendMessageSuccess;
            }
            overviewViewModel?.CleanUp();
            // The binding is cleared before the base class runs its own closing steps.
            guiContainerChat.DataContext = null;
            return base.prepareClosingAsync();
        }

        /// <summary>
        /// Every role is accepted here; an unsupported role is rejected later by
        /// onChatOverviewAsync, which throws.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            return true;
        }

        /// <summary>
        /// Used after an automatic login in onStartAsync. After the overview is shown, a current
        /// order in NotInCart, InfoRequired or Delivered state has its chat opened, and the wait
        /// cursor is reset; orders in any other state leave the overview as it is.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
            startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);
            await GoToStateChatOverviewAsync();

            if (RuntimeData.CurrentOrder != null)
            {
                switch (RuntimeData.CurrentOrder.State)
                {
                    case OrderState.NotInCart:
                    case OrderState.InfoRequired:
                    case OrderState.Delivered:
                        // go to state chatOverview and open order
                        await overviewViewModel.OpenChatAsync(RuntimeData.CurrentOrder);
                        overrideCursor(false);
                        break;
                }
            }
        }

        protected override async Task onStartAsync(object sender, StateEventArgs eventArgs)
        {
            // If the workstation login throws, this freshly created result remains, and its status
            // decides whether the steps below run.
            var wsLoginResult = new WorkstationLoginResult();

            try
            {
                // The authentication service is resolved from the container on first use and kept
                // for later logins.
                if (authenticationData == null)
                {
                    authenticationData = Container.Resolve<IAuthenticationData>();
                }

                wsLoginResult = await authenticationData.WorkstationLoginChatAsync();
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the user through a dialog with the workstation-login
                // texts and are not rethrown.
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    PortalClientResourceManager.SiEStringResource.Error,
                    PortalClientResourceManager.SiEStringResource.WorkstationLoginFailed,
                    PortalClientResourceManager.SiEStringResource.ContactSupport,
                    true, true, LogType.Error, "", true);
            }

            // Server settings and the client update run only after a successful workstation login,
            // and before any user login.
            if (wsLoginResult.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
            {
                MessageHandler.LogDebugFormat("Workstation login successful, session id: {0}, client type: {1}", LogHelper.Args(RuntimeData.SessionId,
                    RuntimeData.ClientType));

                await getServerSettingsAsync();

                await updateClientAsync();


                // A LoginData parameter triggers an automatic user login of type Chat; any other
                // parameter skips it and leads to the login view below.
                if (eventArgs.Parameter is LoginData loginData)
                {
                    var userLoginResult = new UserLoginResult();
                    try
                    {
                        if (authenticationData == null)
                        {
                            authenticationData = Container.Resolve<IAuthenticationData>();
                        }
                        userLoginResult = await authenticationData.CryptedUserLoginAsync(loginData.Username,
                            loginData.PasswordHash, PortalClientType.Chat);
                    }
                    catch (Exception ex)
                    {
                        MessageHandler.HandleException(ex, true);
                    }


                    // Only a successful authentication sets IsUserLoggedIn, which the check below
                    // relies on to decide whether to show the login view.
                    if (userLoginResult.Status == UserLoginResultCode.UserAuthenticationSuccessful)
                    {
                        RuntimeData.AnalyticsEnabled = userLoginResult.User.Company.AnalyticsEnabled;
                        IsUserLoggedIn = true;
                        await goToFirstStateAfterLoginAsync();
                    }
                }
            }

            // Shows the login view when no user is logged in and clears the current order, so a
            // later login does not try to open a stale order.
            if (IsUserLoggedIn == false && guiContainerChat != null)
            {
                initializeLoginViewModel();
                guiContainerChat.DataContext = loginViewModel;
                RuntimeData.CurrentOrder = null;
            }
        }

        public override void CleanUp()
        {
            base.CleanUp();

            // The container can be null here, so the binding is cleared only when it exists.
            if (guiContainerChat != null)
            {
                guiContainerChat.DataContext = null;
            }
        }

        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);
            // The comparison runs after the base refresh, against the culture held in the passed
            // runtime data; only a difference updates the overview.
            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture)
            {
                if (overviewViewModel != null)
                {
                    // Invoke blocks until the UI thread has applied the culture and online state;
                    // onlineState.Value assumes StartAsync has already stored the online state.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        overviewViewModel.CurrentUser.Culture = environmentData.m_sCulture;
                        overviewViewModel.SetOwnOnlineState(onlineState.Value);
                    });
                }
            }
        }

        public override State BuildTransitionsTable()
        {
            // Clearing first keeps repeated builds from adding duplicate transitions. Events are
            // keyed by the States value cast to int. Start can go to Login, ChatOverview or Exit.
            // Login can go to ChatOverview or back to Start. ChatOverview can go only to Exit or
            // Start.
            Transitions.Clear();

            // Start by user
            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Start), StartState,
                onStartAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState,
                onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.ChatOverview), ChatOverviewState,
                onChatOverviewAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.ChatOverview), ChatOverviewState,
                onChatOverviewAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            Transitions.Add(new AsyncTransition(ChatOverviewState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(ChatOverviewState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            // The initialized state is returned so the caller can make it the active state before
            // firing the Start event.
            return InitializedState;
        }

        /// <summary>
        /// Dispatches requests raised by the view models. Opening an order is wrapped in a wait
        /// cursor, and a badge update is applied only for a non-null argument, which must be an
        /// int; any unknown request throws.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            MessageHandler.LogDebugFormat("handling action: {0}", LogHelper.Args(actionRequest.ToString()));
            switch (actionRequest)
            {
                case StateMachineActionRequest.GoToLoginEvent:
                    await GoToStateLoginAsync();
                    break;
                case StateMachineActionRequest.GoToExitEvent:
                    await GoToStateExitAsync();
                    break;
                case StateMachineActionRequest.WorkstationLogoutEvent:
                    await logoutPortalAndClose();
                    break;
                case StateMachineActionRequest.ExitButtonWasPressedEvent:
                    await GoToStateExitAsync();
                    break;
                case StateMachineActionRequest.OpenOrderRequest:
                    overrideCursor(true);
                    await openOrderInClientAsync(arg);
                    overrideCursor(false);
                    break;
                case StateMachineActionRequest.ShowOrderListRequest:
                    await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Visible);
                    break;
                case StateMachineActionRequest.UpdateNovaBadgeValue:
                    if (arg != null)
                    {
                        updateNovaChatBadgeValue((int)arg);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("actionRequest");
            }
        }

        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            var success = false;
            if (order != null)
            {
                // The order is stored even on a repeated call, so it replaces the current order
                // even when the state machine is already running.
                RuntimeData.CurrentOrder = order;
            }

            // The started flag makes the transition table and start state run only once; later
            // calls only log and return false.
            if (started == false)
            {
                ActiveState = BuildTransitionsTable();
                started = true;

                await GoToStateStartAsync(loginData);

                // update and save new values
                currentShowOrderEnabledFlag = portalManagerHub.CallRequestCurrentEnableShowOrderFlag();
                // The stored chat status is read at user scope with Online as the default value,
                // then applied.
                onlineState = (OnlineStates)portalManagerHub.CallGetPortalConfigInt(ConfigScope.User,
                    PortalClientConstants.ChatStatusKey, (int)OnlineStates.Online);
                await setOnlineState(onlineState.Value);

                success = true;
            }
            else
            {
                MessageHandler.LogDebug("onStart called again in ChatStatesManager");
            }

            return success;
        }

        /// <summary>
        /// Step menu functions are not handled in chat mode; an already completed task is returned.
        /// </summary>
        public override Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            MessageHandler.LogWarn("Chat-Mode does not support StepMenuItemFunctions.");
            return Task.FromResult<object>(null);
        }

        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            // InLab has no own preview OCX, therefore only update show order button
            MessageHandler.LogInfoFormat("Preview3DModelStatus changing to {0}", LogHelper.Args(status));

            // Loading disables the show-order button and Loaded enables it; any other status keeps
            // the previous flag but still pushes it to the overview.
            if (status == ModelStatus.Loading)
            {
                currentShowOrderEnabledFlag = false;
            }
            else if (status == ModelStatus.Loaded)
            {
                currentShowOrderEnabledFlag = true;
            }

            overviewViewModel?.UpdateShowOrderEnabled(currentShowOrderEnabledFlag);
            return Task.FromResult<object>(null);
        }

        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogInfoFormat("SetShowOrderFlagAsync called with: {0}", LogHelper.Args(showOrderEnabled));
            currentShowOrderEnabledFlag = showOrderEnabled;
            overviewViewModel?.UpdateShowOrderEnabled(showOrderEnabled);
            return Task.FromResult<object>(null);
        }

        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        public override void OrderStatusChanged(OrderStatus status)
        {
            // e.g. If a file has been deleted, disallow the possibility to open an order for InlabRedesign / Chair-side.
            if (overviewViewModel != null)
            {
                // Invalid disables opening orders, and every other status enables it; before the
                // overview exists the flag is left unchanged.
                currentShowOrderEnabledFlag = (status == OrderStatus.Invalid) ? false : true;
                overviewViewModel.UpdateShowOrderEnabled(currentShowOrderEnabledFlag);
            }
        }

        /// <summary>
        /// Always reports true, even when no overview exists and no chat is opened.
        /// </summary>
        public override async Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogDebug("OpenOrder called");
            if (overviewViewModel != null)
            {
                await overviewViewModel.OpenChatAsync(order);
                overrideCursor(false);
            }

            return true;
        }

        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not supported in ChatStatesManager");
            // Adding orders is not supported in chat mode, so this always returns false.
            return Task.FromResult(false);
        }

        public override void SetVisibilityMode(VisibilityMode newVisibilityMode)
        {
            // Floating positions are refreshed before the base class applies the new visibility.
            if (loginViewModel != null)
            {
                loginViewModel.SetFloatingLocation();
            }

            if (overviewViewModel != null)
            {
                overviewViewModel.SetFloatingLocation();
                overviewViewModel.SetFloatingSize();
            }

            base.SetVisibilityMode(newVisibilityMode);

            if (overviewViewModel != null)
            {
                // The overview is notified on the current synchronization context, so this must be
                // called from a thread that has one. StartNew returns without awaiting, so the
                // notification finishes after this method returns.
                Task.Factory.StartNew(async () =>
                    {
                        await overviewViewModel.VisibilityChangedAsync(newVisibilityMode);
                    }, CancellationToken.None, TaskCreationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }
}
