/*
 * Runs a small state machine for the portal's user context. It logs the workstation in and then
 * the user, and it remembers the role that logged in. It also hands the user's favourite labs to
 * the portal hub as JSON. The login transitions run onLoginAsync, which sets the shared
 * IsUserLoggedIn flag and lastLoggedInUserRole. It also starts storing the favourites in the user
 * config. StartAsync later reads that flag and sends the favourites, taken from the server or else
 * from the stored config. Order, step and status requests are not handled here: they only log a
 * warning.
 */
namespace Evvovik.PortalClient.InfrastructureService
{
    using Newtonsoft.Json;
    using SiCommonPortalInterface;
    using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Helper;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Nova;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.Domain.RuntimeData;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;
    using Evvovik.PortalClient.Domain.StateMachine;
    using Evvovik.PortalClient.InfrastructureService.StateMachine;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Unity;
    using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;
    using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

    class UserContextStatesManager : StatesManager
    {
        /// <summary>
        /// Set only after a successful user authentication that was not cancelled. Until then it
        /// keeps the enum's default value, which checkLoggedInUserRole compares against.
        /// </summary>
        private UserRole lastLoggedInUserRole;

        public UserContextStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData,
                                       IUnityContainer container,IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData,container, portalManagerHub)
        {
        }

        /// <summary>
        /// Checks the shared loginCancellationSource before each remote step. A cancel stops the
        /// login between calls. A cancel that arrives after the server has already authenticated
        /// the user undoes the session instead.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            if (loginCancellationSource.IsCancellationRequested) { return; }
            // Resolved on first use and kept in the field, so later logins reuse the same
            // instance.
            if (authenticationData == null)
            {
                authenticationData = Container.Resolve<IAuthenticationData>();
            }

            // If the workstation call throws, this default-constructed result is what the status
            // check below sees.
            WorkstationLoginResult wsLoginResult = new WorkstationLoginResult();

            try
            {
                wsLoginResult = await authenticationData.WorkstationLoginPortalClientAsync(false);
            }
            catch (Exception ex)
            {
                // The exception is reported but not rethrown, so control still reaches the status
                // check.
                MessageHandler.HandleException(ex, false, PortalMessageBoxType.eMBT_IconWarningOk, SiEStringResource.Error, SiEStringResource.WorkstationLoginFailed);
            }

            if (wsLoginResult.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
            {
                UserLoginResult result = new UserLoginResult();
                try
                {
                    if (loginCancellationSource.IsCancellationRequested) { return; }
                    // Credentials come from loginViewModel, and the shared token lets a cancel
                    // interrupt the call itself.
                    result = await authenticationData.CryptedUserLoginAsync(loginViewModel.Username, loginViewModel.Password, RuntimeData.ClientType, true,loginCancellationSource.Token);

                    if (result.Status == UserLoginResultCode.UserAuthenticationSuccessful)
                    {
                        // The flag is set before the cancellation check below, so it is already
                        // true when the cancelled path calls DoUserLogoutAsync.
                        IsUserLoggedIn = true;
                        // The login completed on the server but was cancelled meanwhile. The code
                        // logs the user out again, tells the hub the user logged out, requests a
                        // portal close and then closes the portal, in that order.
                        if(loginCancellationSource.IsCancellationRequested) 
                        {
                            await DoUserLogoutAsync(false);
                            portalManagerHub.CallUserLoggedOut(true,"");
                            await portalManagerHub.CallPortalCloseRequestAsync(true,true);
                            await portalManagerHub.CallClosePortalAsync(true);
                            return; 
                        }
                        // The method is async void and is not awaited. The favourites are fetched
                        // and stored while this method goes on, and that method handles its own
                        // errors.
                        setLabProfileJsonInRegistry(loginCancellationSource.Token);
                        // Kept so that checkLoggedInUserRole can answer for the user who logged in
                        // last.
                        lastLoggedInUserRole = result.UserType;

                        messageCenter = Container.Resolve<IMessageCenter>();

                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the user login or the steps after it is shown as a
                    // user-login failure and swallowed.
                    MessageHandler.HandleException(ex, false, PortalMessageBoxType.eMBT_IconWarningOk, SiEStringResource.Error, SiEStringResource.UserLoginFailed);
                }
            }
            else
            {
                // A non-successful workstation status is only logged; the user login is never
                // attempted.
                MessageHandler.LogWarnFormat("WorkstationLogin in UserContextStatesManager failed, result: {0}", LogHelper.Args(wsLoginResult.Status.ToString()));
            }
        }

        /// <summary>
        /// Sends exactly one user-context message to the hub, unless a cancel makes it return
        /// early. The server list is used when the user is logged in and the query gives a known
        /// status. Otherwise the favourites stored in the user config are used, or an empty list.
        /// </summary>
        protected virtual async Task sendLabProfile()
        {
            LanreLixPortalUserContextData data = new LanreLixPortalUserContextData();
            bool usedDataFromServer = false;
            UserContextMessage userContextMessage = UserContextMessage.None;
            if (IsUserLoggedIn)
            {
                IOrderData orderData = Container.Resolve<IOrderData>();
                // Returns before sending anything to the hub when the login was cancelled.
                if (loginCancellationSource.IsCancellationRequested) { return; }
                GetFavoriteReceiversSelectListResult result = await orderData.GetFavoriteReceiversSelectListAsync(loginCancellationSource.Token);
                // Status values other than the two handled cases fall to default. That leaves
                // usedDataFromServer false, so the stored-config fallback below runs.
                switch (result.Status)
                {
                    case GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful:
                        IList<Company> favoriteLabsResult = result.ReceiverList;
                        //Mapping of Company/Lab to JSON object
                        var favoriteJsonString = JsonConvert.SerializeObject(AutoMapperWrapper.Mapper.Map<List<Company>, List<FavoriteReceiversJso>>((List<Company>)favoriteLabsResult));
                        data.DataJson = favoriteJsonString;
                        // The fresh list is also written to the user config, so a later call
                        // without server data can fall back to it.
                        portalManagerHub.CallSetPortalConfigString(ConfigScope.User, "FavoriteLabs", favoriteJsonString);
                        usedDataFromServer = true;
                        userContextMessage = UserContextMessage.DataFromServer;
                        break;
                    // On a server failure an empty JSON array is sent. usedDataFromServer is set
                    // so that stored favourites are not used in its place.
                    case GetFavoriteLabsResultCode.GetFavoriteLabsFailed:
                        data.DataJson = JsonConvert.SerializeObject(new List<FavoriteReceiversJso>());
                        usedDataFromServer = true;
                        userContextMessage = UserContextMessage.DataSelectionFailed;
                        break;
                    default:
                        break;
                }
            }

            if (!usedDataFromServer)
            {
                // An empty default means nothing has been stored yet.
                string favoritesInRegistry = portalManagerHub.CallGetPortalConfigString(ConfigScope.User, "FavoriteLabs", "");
                if (!string.IsNullOrEmpty(favoritesInRegistry))
                {
                    data.DataJson = favoritesInRegistry;
                    userContextMessage = UserContextMessage.DataFromFileSystem;
                }
                else
                {
                    // With no stored favourites, an empty array is sent and marked as a failed
                    // selection.
                    data.DataJson = JsonConvert.SerializeObject(new List<FavoriteReceiversJso>());
                    userContextMessage = UserContextMessage.DataSelectionFailed;
                }
            }

            portalManagerHub.CallSetUserContextData(userContextMessage,data);
        }

        /// <summary>
        /// Nothing follows a login in this context, so an already completed task is returned.
        /// </summary>
        protected override Task goToFirstStateAfterLoginAsync()
        {
            return Task.FromResult<object>(null);
        }


        /// <summary>
        /// True only for the role recorded at the last completed login.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            return userRole == lastLoggedInUserRole;
        }

        /// <summary>
        /// With the default token a cancel is never seen, and the favourites are always fetched.
        /// </summary>
        protected virtual async void setLabProfileJsonInRegistry(CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return;
            }
            try
            {
                IOrderData orderData = Container.Resolve<IOrderData>();
                GetFavoriteReceiversSelectListResult result = await orderData.GetFavoriteReceiversSelectListAsync(ct);
                // A failed query leaves the previously stored favourites untouched.
                if (result.Status != GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful)
                {
                    return;
                }

                string favoriteReceiversJso = JsonConvert.SerializeObject(AutoMapperWrapper.Mapper.Map<IList<Company>, IList<FavoriteReceiversJso>>(result.ReceiverList));
                portalManagerHub.CallSetPortalConfigString(ConfigScope.User, "FavoriteLabs", favoriteReceiversJso);
            }
            catch (Exception ex)
            {
                // Errors are only logged, because no caller awaits this method to observe them.
                MessageHandler.LogWarnFormat("Storing favourite labs in UserContextStatesManager failed: {0}", LogHelper.Args(ex.Message));
            }
        }

        /// <summary>
        /// The user flag is cleared before the workstation logout. A forced close answers Ok;
        /// otherwise the caller is told to show the login.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            if (disconnectFromServer)
            {
                IsUserLoggedIn = false;
                await DoWorkstationLogout();
            }

            return closeForced ? RequestToDestroyResponse.Ok : RequestToDestroyResponse.ShowLogin;
        }

        /// <summary>
        /// This context handles no step actions; the request is logged and ignored.
        /// </summary>
        public override Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            MessageHandler.LogWarn("HandleStateMachineActionRequestAsync not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Clearing first means calling this again does not duplicate transitions. The Login event
        /// from Initialized or Start runs onLoginAsync. The Start event from Initialized or Login
        /// only changes state. InitializedState is returned as the starting state.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            Transitions.Clear();

            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Login), LoginState,
                                                new StateAsyncAction(onLoginAsync)));

            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState,
                                                new StateAsyncAction(onLoginAsync)));

            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Start), StartState,
                                                new StateAsyncAction((sender, eventArgs) =>
                                                {
                                                    return Task.CompletedTask;
                                                })));

            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Start), StartState,
                                                new StateAsyncAction((sender, eventArgs) =>
                                                {
                                                    return Task.CompletedTask;
                                                })));


            return InitializedState;
        }

        /// <summary>
        /// The login data, order and extra information are not used. Only the lab profile is sent,
        /// and true is returned once that is done.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {            
            await sendLabProfile();
            return true;
        }

        /// <summary>
        /// Returns false, because orders cannot be opened in this context.
        /// </summary>
        public override Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrderAsync not valid in this context");
            return Task.FromResult(false);
        }

        /// <summary>
        /// The flag is not stored; the call is only logged.
        /// </summary>
        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn("SetShowOrderFlagAsync not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Returns false, because no order can be added in this context.
        /// </summary>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrderAsync not valid in this context");
            return Task.FromResult(false);
        }

        /// <summary>
        /// Step menu functions are not handled here and only cause a warning.
        /// </summary>
        public override Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            MessageHandler.LogWarn("DoStepMenuItemFunctionAsync not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Model status changes are not handled here and only cause a warning.
        /// </summary>
        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            MessageHandler.LogWarn("Preview3DModelStatusChanged not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Order status changes are ignored here apart from the warning.
        /// </summary>
        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        /// <summary>
        /// Case status changes are ignored here apart from the warning.
        /// </summary>
        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }
    }
}
