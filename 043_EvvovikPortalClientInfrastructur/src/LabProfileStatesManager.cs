/*
 * Drives a lab-profile session on the shared state machine. A Login transition runs onLoginAsync,
 * which logs the workstation in and then the user with the view model's credentials. On success it
 * marks the user logged in, stores the favourite receivers under the System-scope FavoriteLabs
 * config key and records the user's role for checkLoggedInUserRole. StartAsync sends the lab
 * profile, taking favourite labs from the server when a user is logged in and the request returns
 * a handled status, otherwise from the stored FavoriteLabs string, otherwise an empty list. Order,
 * step-menu and status callbacks only log a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain;
using Unity;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using SiCommonPortalInterface;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.StateMachine;
using AutoMapper;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Newtonsoft.Json;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.InfrastructureService
{
    internal class LabProfileStatesManager : StatesManager
    {
        /// <summary>
        /// Role from the last successful user login; it keeps its default until then and is not
        /// cleared by RequestToDestroyAsync.
        /// </summary>
        private UserRole lastLoggedInUserRole;

        public LabProfileStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
        }

        protected virtual async Task onLoginAsync(Object sender, StateEventArgs eventArgs)
        {
            // Resolved on first use and kept, so later logins reuse the same instance.
            if (authenticationData == null)
            {
                authenticationData = Container.Resolve<IAuthenticationData>();
            }

            // Preset so the status check below has an object to read when the workstation login
            // throws.
            WorkstationLoginResult wsLoginResult = new WorkstationLoginResult();
            try
            {
                wsLoginResult = await authenticationData.WorkstationLoginPortalClientAsync();
            }
            catch (Exception ex)
            {
                // The exception is reported in a message box and the method carries on; the user
                // login runs only if the status below reports success.
                MessageHandler.HandleException(ex, msgShow: true, msgType: PortalMessageBoxType.eMBT_Ok,
                                             msgHeadResource: SiEStringResource.Error,
                                             problemResource: SiEStringResource.InfrastructureService_CouldNotCreateLabProfileMessage,
                                             logType: LogType.Error);
            }

            if (wsLoginResult.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
            {
                UserLoginResult userLoginResult = new UserLoginResult();
                try
                {
                    // Uses the credentials held in loginViewModel and the runtime client type.
                    userLoginResult = await authenticationData.CryptedUserLoginAsync(loginViewModel.Username, loginViewModel.Password, RuntimeData.ClientType, true);

                    if (userLoginResult.Status == UserLoginResultCode.UserAuthenticationSuccessful)
                    {
                        IsUserLoggedIn = true;
                        // setLabProfileJsonInRegistry is async void and returns at its first
                        // await, so the role below is set while storing may still be running.
                        setLabProfileJsonInRegistry();
                        lastLoggedInUserRole = userLoginResult.UserType;
                    }
                }
                catch (Exception ex)
                {
                    // Don't show message box because of manual user cancel -> Popup exit and login success
                    this.MessageHandler.HandleException(ex, msgShow: false, msgType: PortalMessageBoxType.eMBT_Ok,
                                             msgHeadResource: SiEStringResource.Error,
                                             problemResource: SiEStringResource.GENERAL_UnknownException,
                                             logType: LogType.Error);
                }
            }
        }

        /// <summary>
        /// Builds the lab profile payload and sends it with LabProfileChanged at the end, whichever
        /// source filled FavoriteLabs.
        /// </summary>
        protected virtual async Task sendLabProfile()
        {
            var portalLabProfileData = new LanreLixPortalLabProfileData();
            bool usedDataFromServer = false;
            if (IsUserLoggedIn)
            {
                // Get it from server if user is logged in

                var orderData = Container.Resolve<IOrderData>();
                // Resolved on each call; if this request throws, the exception leaves the method
                // and no profile is sent.
                GetFavoriteReceiversSelectListResult result = await orderData.GetFavoriteReceiversSelectListAsync();

                // Only the two listed statuses count as a server answer; any other status leaves
                // usedDataFromServer false, so the stored copy is used.
                switch (result.Status)
                {
                    case GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful:
                        var objs = AutoMapperWrapper.Mapper.Map<List<Evvovik.PortalClient.Domain.Model.Nova.FavoriteReceiversJso>>(result.ReceiverList);
                        // This JSON is what the fallback below deserializes, so the stored copy
                        // follows the last successful server answer.
                        string objsString = JsonConvert.SerializeObject(objs);
                        var favoriteLabs = AutoMapperWrapper.Mapper.Map<List<LanreLixPortalFavoriteLab>>(objs);
                        portalLabProfileData.FavoriteLabs = favoriteLabs;
                        portalManagerHub.CallSetPortalConfigString(ConfigScope.System, "FavoriteLabs", objsString);
                        usedDataFromServer = true;
                        break;
                    // A failed request still counts as a server answer: the profile gets an empty
                    // list and the stored copy is neither read nor changed.
                    case GetFavoriteLabsResultCode.GetFavoriteLabsFailed:
                        portalLabProfileData.FavoriteLabs = new List<LanreLixPortalFavoriteLab>();
                        usedDataFromServer = true;
                        break;
                }

            }

            if (usedDataFromServer == false)
            {
                // Didn't work, or no user is logged in
                // Take backup of last favorite labs state

                string favLabString = portalManagerHub.CallGetPortalConfigString(ConfigScope.System, "FavoriteLabs", null);
                // A null or empty stored string gives an empty list without any mapping attempt.
                if(!string.IsNullOrEmpty(favLabString)) {

                    try
                    {
                        portalLabProfileData.FavoriteLabs = AutoMapperWrapper.Mapper.Map<List<LanreLixPortalFavoriteLab>>(JsonConvert.DeserializeObject<List<FavoriteReceiversJso>>(favLabString));
                    } 
                    catch (Exception ex)
                    {
                        // Unreadable stored JSON is logged without a message box and replaced by
                        // an empty list, so the profile is still sent.
                        portalLabProfileData.FavoriteLabs = new List<LanreLixPortalFavoriteLab>();
                        MessageHandler.HandleException(ex, msgShow: false, msgType: PortalMessageBoxType.eMBT_Ok,
                                             msgHeadResource: SiEStringResource.Error,
                                             problemResource: SiEStringResource.GENERAL_UnknownException,
                                             logType: LogType.Error, logText: $"Could not map string to json", parameters: $"favLabString: {favLabString}");
                    }
                } else
                {
                    portalLabProfileData.FavoriteLabs = new List<LanreLixPortalFavoriteLab>();
                }   
            }
            
            // Send lab profile and show it
            this.portalManagerHub.CallSendLabProfileData(LabProfileMessage.LabProfileChanged, portalLabProfileData);
        }
        
        /// <summary>
        /// After login no follow-up state is entered; the machine stays where the transition put
        /// it.
        /// </summary>
        protected override Task goToFirstStateAfterLoginAsync()
        {
            //do nothing
            return Task.FromResult<object>(null);
        }

        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            // Before any successful login this compares against the field's default value.
            return userRole == lastLoggedInUserRole;
        }

        /// <summary>
        /// Disconnecting clears IsUserLoggedIn before the logout, so a later sendLabProfile falls
        /// back to the stored copy; the returned response depends only on closeForced.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            // Automatically disconnect from server on close.
            if (disconnectFromServer == true)
            {
                this.IsUserLoggedIn = false;
                await DoWorkstationLogout();
            }


            if (closeForced)
            {
                return RequestToDestroyResponse.DestroyForced;
            }
            else
            {
                return RequestToDestroyResponse.DestroyDoneOk;
            }
        }

        /// <summary>
        /// Writes the FavoriteLabs key that sendLabProfile reads as its fallback, only on Success
        /// as sendLabProfile does. This is async void, so callers cannot await it; its exceptions
        /// are logged here.
        /// </summary>
        protected virtual async void setLabProfileJsonInRegistry()
        {
            try
            {
                var orderData = Container.Resolve<IOrderData>();
                GetFavoriteReceiversSelectListResult result = await orderData.GetFavoriteReceiversSelectListAsync();
                if (result.Status != GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful)
                {
                    return;
                }

                // Same serialization as in sendLabProfile, so the fallback reader there can
                // deserialize what is written here.
                var objs = AutoMapperWrapper.Mapper.Map<IList<Domain.Model.Nova.FavoriteReceiversJso>>(result.ReceiverList);
                string objsString = JsonConvert.SerializeObject(objs);
                portalManagerHub.CallSetPortalConfigString(ConfigScope.System, "FavoriteLabs", objsString);
            }
            catch (Exception ex)
            {
                MessageHandler.LogWarn($"Storing favourite labs in LabProfileStatesManager failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Action requests are not supported here: a warning is logged and a completed task
        /// returned.
        /// </summary>
        public override Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            MessageHandler.LogWarn($"HandleStateMachineActionRequestAsync not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Login is reachable from Initialized and Start and runs onLoginAsync; Start is reachable
        /// from Initialized and Login. Clearing first keeps a rebuild from duplicating entries, and
        /// Initialized is returned as the starting state.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            Transitions.Clear();
            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Login), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Start), StartState, (sender, eventArgs) => { return null; }));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Start), StartState, (sender, eventArgs) => { return null; }));
            return InitializedState;
        }
        
        /// <summary>
        /// Ignores its arguments; starting only sends the lab profile and reports true once that
        /// completes.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            await sendLabProfile();
            return true;
        }
        
        /// <summary>
        /// This and the callbacks below have no role in a lab-profile session: each only logs a
        /// warning, and those returning bool report false.
        /// </summary>
        public override Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogWarn($"AddNewOrderAsync not valid in this context");
            return Task.FromResult(false);
        }

        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn($"SetShowOrderFlagAsync not valid in this context");
            return Task.FromResult<object>(null);
        }

        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn($"AddNewOrderAsync not valid in this context");
            return Task.FromResult(false);
        }

        public override Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            MessageHandler.LogWarn($"DoStepMenuItemFunctionAsync not valid in this context");
            return Task.FromResult<object>(null);
        }

        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            MessageHandler.LogWarn($"Preview3DModelStatusChanged not valid in this context");
            return Task.FromResult<object>(null);
        }
        
        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn($"OrderStatusChanged not valid in this context");
        }

        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn($"CaseStatusChanged not valid in this context");
        }
    }
}
