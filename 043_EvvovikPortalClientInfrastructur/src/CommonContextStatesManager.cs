/*
 * Fetches shared portal context data instead of running a user state machine. StartAsync reads the
 * context type from the text of additionalInformation and sends it to the date/time or
 * connect-direct fetch. Each fetch resolves its services from the Unity container, logs the
 * workstation in, reads the data, and logs out again. It then always pushes a JSON payload to the
 * portal manager hub, tagged Received or ReceiveFailed. The remaining overrides for logins,
 * orders, menu steps and hardware events only log a warning, or do nothing, and return a completed
 * task, false where a bool is expected.
 */
namespace Evvovik.PortalClient.InfrastructureService
{
    using Domain.Model;
    using Domain.Model.Enum;
    using Domain.Model.Nova;
    using Domain.Model.Results;
    using Domain.RuntimeData;
    using Domain.RuntimeData.Interface;
    using Domain.StateMachine;
    using Unity;
    using Newtonsoft.Json;
    using SiCommonPortalInterface;
    using StateMachine;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// CommonContextStatesManager for Commom-Context-Actions
    /// </summary>
    public class CommonContextStatesManager : StatesManager
    {
        /// <summary>
        /// Passes the dependencies to StatesManager with null for the base's third argument. The
        /// container given here is used on each fetch to resolve the data services.
        /// </summary>
        public CommonContextStatesManager(IRuntimeData runtimeData, Domain.IMessageHandler messageHandler, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, null, container, portalManagerHub)
        {
        }

        #region CommonContext

        /// <summary>
        /// Returns true only when the read reports GetDateTimeSuccessful. Any login failure or
        /// exception still ends in a ReceiveFailed push to the hub, not a thrown exception.
        /// </summary>
        private async Task<bool> getDateTimeAsync()
        {
            bool res = false;
            // Created up front so the payload at the end can always be built, even from the
            // default-constructed result when login fails or a call throws.
            GetDateTimeResult result = new GetDateTimeResult();
            // Starts as ReceiveFailed, so every path that does not reach a successful read reports
            // failure.
            CommonContextMessage message = CommonContextMessage.ReceiveFailed;
            try
            {
                IAuthenticationData authenticationData = Container.Resolve<IAuthenticationData>();
                var loginResult = await authenticationData.WorkstationLoginPortalClientAsync(false);
                // A null login result and any status other than WorkstationLoginSuccessful both
                // skip the read and are logged as a warning.
                if (loginResult != null && loginResult.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
                {
                    try
                    {
                        result = await authenticationData.GetDateTimeAsync();
                        if (result.Status == GetDateTimeResultCode.GetDateTimeSuccessful)
                        {
                            message = CommonContextMessage.Received;
                            res = true;
                        }

                        // Reached after any read that returns, whether or not its status was
                        // successful.
                        await authenticationData.WorkstationLogoutAsync();
                    }
                    catch (Exception exc)
                    {
                        MessageHandler.LogInfo($"GetDateTime not possible: {exc.Message}");
                    }

                    authenticationData = null;
                }
                else
                {
                    MessageHandler.LogWarn($"WorkstationLogin for getDateTimeAsync not possible, result: {loginResult?.Status.ToString()}");
                }
            }
            catch (Exception exc)
            {
                MessageHandler.LogInfo($"GetDateTime not possible: {exc.Message}");
            }

            // Built on every path, so the hub always gets a DateTime entry; on failure it holds
            // whatever DateTimeValue the result carries.
            LanreLixPortalCommonContextData data = new LanreLixPortalCommonContextData
            {
                DataJson = JsonConvert.SerializeObject(new DateTimeJso(result.DateTimeValue)),
                Type = SiEPortalCommonContextDataType.PortalCommonContextDataType_DateTime,
            };
            portalManagerHub.CallSetCommonContextData(message, data);

            return res;
        }
        
        /// <summary>
        /// Follows the same login, read, logout and push sequence as getDateTimeAsync. The read
        /// goes through ICommonContextData, and success means GetWorkstationContextSuccessful.
        /// </summary>
        private async Task<bool> getConnectDirectContext()
        {
            bool res = false;
            GetConnectDirectContextResult result = new GetConnectDirectContextResult();
            CommonContextMessage message = CommonContextMessage.ReceiveFailed;
            try
            {
                IAuthenticationData authenticationData = Container.Resolve<IAuthenticationData>();
                // Resolved before the login, so a failure to resolve either service lands in the
                // outer catch and still produces a failed push.
                ICommonContextData commonContextData = Container.Resolve<ICommonContextData>();
                var loginResult = await authenticationData.WorkstationLoginPortalClientAsync(false);
                if (loginResult != null && loginResult.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
                {
                    try
                    {
                        result = await commonContextData.GetConnectDirectContext();
                        if (result.Status == GetConnectDirectContextResultCode.GetWorkstationContextSuccessful)
                        {
                            message = CommonContextMessage.Received;
                            res = true;
                        }

                        await authenticationData.WorkstationLogoutAsync();
                    }
                    catch (Exception exc)
                    {
                        MessageHandler.LogInfo($"GetConnectDirectContext not possible: {exc.Message}");
                    }

                    authenticationData = null;
                    commonContextData = null;
                }
                else
                {
                    MessageHandler.LogWarn($"WorkstationLogin for getConnectDirectContext not possible, result: {loginResult?.Status.ToString()}");
                }
            }
            catch (Exception exc)
            {
                MessageHandler.LogInfo($"GetConnectDirectContext not possible: {exc.Message}");
            }

            // Serializes the two connect-direct flags from the result, or the default result's
            // flags when nothing was read.
            LanreLixPortalCommonContextData data = new LanreLixPortalCommonContextData
            {
                DataJson = JsonConvert.SerializeObject(new ConnectDirectContextJso(result.IsConnectDirectAc, result.IsExportStlAllowed)),
                Type = SiEPortalCommonContextDataType.PortalCommonContextDataType_ConnectDirectContext,
            };
            portalManagerHub.CallSetCommonContextData(message, data);

            return res;
        }
        
        #endregion
        /// <summary>
        /// Role checks are not supported by this manager; it logs an error and reports false.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            MessageHandler.LogError("Call to checkLoggedInUserType is not valid in this context");
            return false;
        }

        /// <summary>
        /// There is no state to enter after a login, so this only logs and completes.
        /// </summary>
        protected override Task goToFirstStateAfterLoginAsync()
        {
            MessageHandler.LogWarn("No user-login required");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// InitializedState is returned as the whole table; no transitions are added here.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            return InitializedState;
        }


        /// <summary>
        /// Ignores loginData and order. Returns false when the text does not parse, when the type
        /// is not one of the two handled cases, or when the chosen fetch fails.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            bool res = false;

            // Enum.TryParse also accepts numeric text, so a number parses even if it names no
            // defined member; such a value falls to the default branch.
            if (Enum.TryParse<SiEPortalCommonContextDataType>(additionalInformation.ToString(), out var commonContextType))
            {
                switch (commonContextType)
                {
                    case SiEPortalCommonContextDataType.PortalCommonContextDataType_DateTime:
                        res = await getDateTimeAsync();
                        break;

                    case SiEPortalCommonContextDataType.PortalCommonContextDataType_ConnectDirectContext:
                        res = await getConnectDirectContext();
                        break;

                    default:
                        MessageHandler.LogWarn($"CommonContext of type {commonContextType} unknown.");
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// Step menu functions do not apply to common-context requests, so this only logs a
        /// warning.
        /// </summary>
        public override Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            MessageHandler.LogWarn("Call to DoStepMenuItemFunction is not valid in this context");
            return Task.FromResult<object>(null);
        }

        #region IControllerToHardware

        /// <summary>
        /// Like the other hardware callbacks in this region, it ignores its argument and only logs.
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

        /// <summary>
        /// Logs the same warning text as CaseStatusChanged.
        /// </summary>
        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        /// <summary>
        /// Declared without override; it only logs.
        /// </summary>
        public void DoUserLogin(LoginData loginData)
        {
            MessageHandler.LogWarn("DoUserLogin not valid in this context");
        }

        /// <summary>
        /// Both the request and arg are ignored.
        /// </summary>
        public override Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            MessageHandler.LogWarn("HandleStateMAchineActionRequest not provided");
            return Task.FromResult<object>(null);
        }
        #endregion

        /// <summary>
        /// Returning false tells the caller no order was opened.
        /// </summary>
        public override Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogWarn("OpenOrder not valid in this context");
            return Task.FromResult<bool>(false);
        }

        /// <summary>
        /// Returning false tells the caller no order was added.
        /// </summary>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not valid in this context");
            return Task.FromResult<bool>(false);
        }

        /// <summary>
        /// Unlike the other stubs, this completes silently, with no log entry.
        /// </summary>
        public override Task DoUserLoginAsync(LoginData loginData, bool isAutomaticLogin)
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Completes silently whatever doStateTransition is, so no state change happens.
        /// </summary>
        public override Task DoUserLogoutAsync(bool doStateTransition = false)
        {
            return Task.FromResult<object>(null);
        }
    }
}
