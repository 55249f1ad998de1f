/*
 * Serves shared context data to the portal instead of running a user workflow. StartAsync parses
 * its extra argument into a context-data type and runs one of two fetch routines. Each routine
 * resolves services from the Unity container, logs the workstation in, queries the data, logs out
 * again, and then sends a JSON payload with a success or error message through the portal manager
 * hub. Most other state-machine overrides only log a warning and return a completed task or false,
 * and the transition table is just the initialized state.
 */
using Microsoft.Practices.Unity;
using Newtonsoft.Json;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using SiCommonPortalInterface;
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.InfrastructureService
{
    public class CommonContextStatesManager : StatesManager
    {
        public CommonContextStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer container, IPortalManagerHub portalManagerHub) : 
            base(runtimeData, messageHandler, null, container, portalManagerHub)
        {           
        }
        /// <summary>
        /// Returns true only when the workstation login succeeds and the date-time query reports
        /// OK. The date-time query and the logout run only after a successful login. On any other
        /// path the hub still receives the error message with the default result's date-time value.
        /// </summary>
        private async Task<bool> getDateTimeAsync()
        {
            bool sucesss = false;
            GetDateTimeResult getDateTimeResult= new GetDateTimeResult();
            // Starts as the error value so every path that does not reach the OK branch reports an
            // error.
            CommonContextMessage message = CommonContextMessage.GetDateTimeError;
            IAuthenticationData authenticationData=null;
            try
            {               
                authenticationData = Container.Resolve<IAuthenticationData>();
                var result = await authenticationData.WorkstationLoginPortalClientAsync();
                if (result != null && result.Status == WorkstationLoginResultCode.OK)
                {
                    getDateTimeResult = await authenticationData.GetDateTimeAsync();
                    if (getDateTimeResult.Status == GetDateTimeResultCode.OK)
                    {
                        message = CommonContextMessage.GetDateTimOK;
                        sucesss = true;
                    }
                    // Logs out whether or not the date-time status was OK, but this is skipped if
                    // the query itself throws.
                    await authenticationData.WorkstationLogoutAsync();
                }
                else
                {
                    MessageHandler.LogWarn("WorkstationLogin for getDateTimeAsync not possible, result: " + result?.Status);
                }
                authenticationData = null;
            }
            catch(Exception e)
            {
                // Exceptions are logged at info level and swallowed, so the hub notification below
                // still runs.
                MessageHandler.LogInfo("GetDateTime not possible: " + e.Message);
            }
            // Built outside the try block so that a payload is sent after failures too, carrying
            // whatever getDateTimeResult holds at that point.
            LanreLixPortalCommonContextData lanreLixPortalCommonData = new LanreLixPortalCommonContextData()
            {
                DataJson = JsonConvert.SerializeObject(new DateTimeJso(getDateTimeResult.DateTimeValue)),
                Type = SiEPortalCommonContextDataType.DateTime
            };            
            portalManagerHub.CallSetCommonContextData(message, lanreLixPortalCommonData);
            return sucesss;
        }
        /// <summary>
        /// Follows the same login, query, logout and notify sequence as getDateTimeAsync, but calls
        /// the common-context service and serializes the two flags of the connect-direct result.
        /// Returns true only for an OK status.
        /// </summary>
        private async Task<bool> getConnectDirectContext()
        {
            bool sucesss = false;
            GetConnectDirectContextResult getConnectDirectContextResult = new GetConnectDirectContextResult();
            CommonContextMessage message = CommonContextMessage.GetDateTimeError;
            IAuthenticationData authenticationData=null;
            try
            {
                authenticationData = Container.Resolve<IAuthenticationData>();
                // Both services are resolved before login, so if either resolution throws, no
                // login is attempted and the default result is sent.
                ICommonContextData commonContextData = Container.Resolve<ICommonContextData>();
                var result = await authenticationData.WorkstationLoginPortalClientAsync();
                if (result != null && result.Status == WorkstationLoginResultCode.OK)
                {
                    getConnectDirectContextResult = await commonContextData.GetConnectDirectContext();
                    if (getConnectDirectContextResult.Status == GetConnectDirectContextResultCode.OK)
                    {
                        message = CommonContextMessage.GetDateTimOK;
                        sucesss = true;
                    }
                    await authenticationData.WorkstationLogoutAsync();
                }
                else
                {
                    MessageHandler.LogWarn("WorkstationLogin for getConnectDirectContext not possible, result: " + result?.Status);
                }
                authenticationData = null;
                commonContextData = null;
            }
            catch (Exception e)
            {
                MessageHandler.LogInfo("GetConnectDirectContext not possible: " + e.Message);
            }
            // On failure the flags come from a freshly constructed result, because the variable is
            // only replaced when the query returns.
            LanreLixPortalCommonContextData lanreLixPortalCommonData = new LanreLixPortalCommonContextData()
            {
                DataJson = JsonConvert.SerializeObject(new ConnectDirectContextJso(getConnectDirectContextResult.IsConnectDirectAc, getConnectDirectContextResult.IsExportStlAllowed)),
                Type = SiEPortalCommonContextDataType.ConnectDirectContext
            };
            portalManagerHub.CallSetCommonContextData(message, lanreLixPortalCommonData);
            return sucesss;
        }
        /// <summary>
        /// Rejects every role with false, since this manager has no logged-in user to check.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            MessageHandler.LogError("Call to checkLoggedInUserType is not valid in this context");
            return false;
        }
        /// <summary>
        /// Only logs and completes at once, because no user login happens here and there is no
        /// follow-up state to enter.
        /// </summary>
        protected override Task goToFirstStateAfterLoginAsync()
        {
            MessageHandler.LogWarn("No user-login required");
            return Task.FromResult<object>(null);       
        }
        /// <summary>
        /// Returns InitializedState without adding transitions, so the manager never moves between
        /// states.
        /// </summary>
        public override State BuildTransitionsTable()
        {            
            return InitializedState;
        }

        /// <summary>
        /// loginData and order are ignored. additionalInformation must be non-null because ToString
        /// is called on it. Enum.TryParse accepts a member name such as "DateTime" or a numeric
        /// string, and it is case-sensitive here. If parsing fails, the method returns false
        /// without logging anything.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            bool success=false;
            if (Enum.TryParse(additionalInformation.ToString(), out SiEPortalCommonContextDataType ctype))
            {
                if (ctype == SiEPortalCommonContextDataType.DateTime)
                {
                    success = await getDateTimeAsync();
                }
                else if (ctype == SiEPortalCommonContextDataType.ConnectDirectContext)
                {
                    success = await getConnectDirectContext();
                }
                else
                {
                    // Reached for parsed values other than the two handled types, including
                    // numeric strings that match no named member. success stays false.
                    MessageHandler.LogWarn(string.Format("CommonContext of type {0} unknown.", ctype));
                }
            }            
            return success;
        }
        /// <summary>
        /// This and the following overrides are workflow operations that do not apply to a
        /// common-context request. They log a warning and return a completed task, or do nothing
        /// further for the void methods.
        /// </summary>
        public override Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            MessageHandler.LogWarn("Call to DoStepMenuItemFunction is not valid in this context");
            return Task.FromResult<object>(null);
        }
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
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        /// <summary>
        /// Not an override, so it hides nothing in the base class and only logs.
        /// </summary>
        public void DoUserLogin(LoginData loginData)
        {
            MessageHandler.LogWarn("DoUserLogin not valid in this context");
        }

        public override Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            MessageHandler.LogWarn("HandleStateMAchineActionRequest not provided");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Returns false so callers see that no order was opened.
        /// </summary>
        public override Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogWarn("OpenOrder not valid in this context");
            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns false so callers see that no order was added.
        /// </summary>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not valid in this context");
            return Task.FromResult(false);
        }

        /// <summary>
        /// Login and logout complete immediately without logging, unlike the other unsupported
        /// operations.
        /// </summary>
        public override Task DoUserLoginAsync(LoginData loginData, bool isAutomaticLogin)
        {
            return Task.FromResult<object>(null);
        }

        public override Task DoUserLogoutAsync(bool doStateTransition = false)
        {
            return Task.FromResult<object>(null);
        }
    }
}
