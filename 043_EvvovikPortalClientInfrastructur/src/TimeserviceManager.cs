/*
 * Fetches the server's current date and time and pushes it to the portal hub. StartAsync runs
 * getDateTimeAsync, which resolves the authentication service, logs the workstation in, requests
 * the time, logs out and sends the value with Received or ReceiveFailed; it reports true only when
 * the time was received. No user login is involved: no transitions are registered and the base
 * gets no portal client data. The remaining callbacks log a message and do nothing, and those
 * returning bool report false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain;
using Unity;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.Model.Nova;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.StateMachine;

namespace Evvovik.PortalClient.InfrastructureService
{
    public class TimeserviceManager : StatesManager
    {
         /// <summary>
         /// The base receives null in place of portal client data.
         /// </summary>
         public TimeserviceManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, null, container, portalManagerHub)
        {
        }

        /// <summary>
        /// Exceptions and a time status other than successful divert to the Failed path. Returned
        /// status values from login and logout are not read.
        /// </summary>
        private async Task<bool> getDateTimeAsync()
        {
            // Stays false unless the status check below reports success; an exception also leaves
            // it false.
            bool retVal = false;
            try
            {
                // Resolved on each call rather than stored.
                IAuthenticationData currentAuthenticationData = Container.Resolve<IAuthenticationData>();
                await currentAuthenticationData.WorkstationLoginPortalClientAsync();
                GetDateTimeResult result = await currentAuthenticationData.GetDateTimeAsync();
                // If this is null, GetValueOrDefault below sends default(DateTime) with whatever
                // message the status yields.
                DateTime? currentDateTime = result.DateTimeValue;
                
                DateTimeMessage returnMessage = result.Status == Domain.Model.Enum.GetDateTimeResultCode.GetDateTimeSuccessful ? DateTimeMessage.Received : DateTimeMessage.ReceiveFailed;

                // Logout runs before the hub call, but it is skipped when the login or the time
                // request throws.
                await currentAuthenticationData.WorkstationLogoutAsync();
                var dateTimeData = new LanreLixPortalDateTimeData() { dateTimeUTC = currentDateTime.GetValueOrDefault() };
                portalManagerHub.CallSetDateTime(returnMessage, dateTimeData);
                retVal = returnMessage == DateTimeMessage.Received;
            }
            catch (Exception ex)
            {
                MessageHandler.LogInfo($"GetDateTime not possible: {ex.Message}");
                // The failure path sends default(DateTime), the same value a missing time gives on
                // the normal path, so only the message tells the two apart.
                portalManagerHub.CallSetDateTime(DateTimeMessage.ReceiveFailed, new LanreLixPortalDateTimeData() { dateTimeUTC = new DateTime()});
            }
            return retVal;
        }
        /// <summary>
        /// Always false with an error log: this manager has no user role to compare.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            MessageHandler.LogError("Call to checkLoggedInUserType is not valid in this context");
            return false;
        }

        /// <summary>
        /// No user login happens here, so there is no state to move to; only a warning is logged.
        /// </summary>
        protected override Task goToFirstStateAfterLoginAsync()
        {
            MessageHandler.LogWarn("No user-login required");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// No transitions are registered here; Initialized is returned as the starting state.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            return InitializedState;
        }

        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            // Ignores the login data, order and extra information.
            return await getDateTimeAsync();
        }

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
        /// Not an override; it only logs a warning.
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

        public override Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogWarn("OpenOrder not valid in this context");
            return Task.FromResult(false);
        }

        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not valid in this context");
            return Task.FromResult(false);
        }
    }
}
