/*
 * Specialises the shared ortho state manager for a partner client and exports it through MEF as an
 * IStateManager. mapServerSettingsToRuntimeData reads server keys into the partner credential
 * switch, the partner name and an optional forced anonymisation value. The login credential
 * callback and the order data step read these later, so the mapping must run first for them to
 * take effect. For two action requests the class changes the step menu itself instead of passing
 * them to the base class, and creating order data rebuilds the visible view and the step menu.
 */
namespace Evvovik.PortalClient.Melrora.StatesManagers
{
    using Melrora.ViewModels;
    using Melrora.Views;
    using Unity;
    using Evvovik.DentalPortal.Server.WebService.SoapService;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.GoogleAnalytics;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;
    using Evvovik.PortalClient.Domain.StateMachine;
    using Evvovik.PortalClient.Domain.StateMachine.Interface;
    using Evvovik.PortalClient.InfrastructureService.StateMachine;
    using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
    using SiCommonPortalInterface;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    [Export(typeof(IStateManager))]
    public class OrthoStatesManager : InfrastructureService.OrthoStatesManager
    {
        /// <summary>
        /// Starts out false, so the callback only logs and skips the server check until
        /// mapServerSettingsToRuntimeData sets it to true or to a parsed server value.
        /// </summary>
        protected bool checkExternalPartnerCredentialsOnLogin { get; set; }

        /// <summary>
        /// Goes into the partner message box texts in checkUserCredentialsAsync. It is null until
        /// the server settings are mapped.
        /// </summary>
        protected string currentPartnerName { get; set; }

        public override string Product => "CEREC Ortho@Melrora";

        [ImportingConstructor]
        public OrthoStatesManager(
            [Import(typeof(IRuntimeData))] IRuntimeData runtimeData,
            [Import(typeof(IMessageHandler))] IMessageHandler messageHandler,
            [Import(typeof(IPortalClientData))] IPortalClientData portalClientData,
            [Import(typeof(IUnityContainer))] IUnityContainer container,
            [Import(typeof(IPortalManagerHub))] IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            // Replaces the base client type list with exactly two entries, Cerecondemand and
            // Melrora.
            this.clientTypes = new List<SiEPortalClientType>
            {
                SiEPortalClientType.Cerecondemand,
                SiEPortalClientType.Melrora
            };
        }

        /// <summary>
        /// For UserManagement and OrderHistory the base handler is never called. Only the OrderCart
        /// and OrderSendingWizard step menu items are updated. Every other request is awaited on
        /// the base class with the same argument.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            switch (actionRequest)
            {
                case StateMachineActionRequest.UserManagement:
                    // The two cases differ in a few flags: here the wizard's first flag is true
                    // and the cart's seventh flag is true, and in OrderHistory both are false.
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderCart, true, true, true, false, false, false, true, null, null);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderSendingWizard, true, false, true, false, false, false, false, null, null);

                    break;
                case StateMachineActionRequest.OrderHistory:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderCart, true, true, true, false, false, false, false, null, null);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderSendingWizard, false, false, true, false, false, false, false, null, null);

                    break;
                default:
                    await base.HandleStateMachineActionRequestAsync(actionRequest, arg);

                    break;
            }
        }

        /// <summary>
        /// Builds the base login view model first and then swaps its credential callback, so every
        /// other setting from the base stays as it is.
        /// </summary>
        protected override ILoginViewModel initializeLoginViewModel()
        {
            var loginViewModel = base.initializeLoginViewModel();

            // Only the Melrora client type gets the partner credential check. For other client
            // types the base callback is left in place.
            if (this.RuntimeData.ClientType == PortalClientType.Melrora)
            {
                loginViewModel.CheckUserCredentialsAsync = this.checkUserCredentialsAsync;
            }

            return loginViewModel;
        }

        /// <summary>
        /// Calls the server's external credential check only when the server settings enabled it.
        /// It changes only the Status of the result it is given and returns that same object, so a
        /// found credential leaves the login result as it came in.
        /// </summary>
        protected async Task<UserLoginResult> checkUserCredentialsAsync(UserLoginResult userLoginResult)
        {
            if (this.checkExternalPartnerCredentialsOnLogin)
            {
                // The authentication service is resolved from the Unity container on each call and
                // is not cached.
                var authAsync = this.Container.Resolve<SiIAuthenticationAsync>();
                // Sends the session id and user uid from the incoming result, so both must be set
                // before this callback runs.
                var CredentialsCheckResult = await authAsync.CheckExternalCredentialsAsync(userLoginResult.SessionId, userLoginResult.User.Uid, "Align");
                // Builds the context text for the error handlers in the form "Uid = 7 |
                // credentialName = … | result = UnknownError | ". Only the unknown-error, unknown
                // and invalid-session cases use it.
                var info = new StringBuilder();
                info.AppendFormat("Uid = {0} | ", userLoginResult.User.Uid);
                info.Append("credentialName = Align | ");
                info.AppendFormat("result = {0} | ", CredentialsCheckResult.Status);
                var infoString = info.ToString();
                // An unknown error aborts the login. Unknown and a failed external request let it
                // continue. Expired or missing credentials report a synchronisation error. An
                // invalid session marks the session invalid. Any other status (credentials found)
                // leaves the incoming result unchanged.
                switch (CredentialsCheckResult.Status)
                {
                    case DentalPortal.Server.Interface.CheckExistingExternalCredentialsResultCode.UnknownError:
                        await this.MessageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.MSG_INV_INTERNAL_POST_DATA_ERROR, true, false, false, infoString);

                        userLoginResult.Status = UserLoginResultCode.Aborted;
                        break;
                    case DentalPortal.Server.Interface.CheckExistingExternalCredentialsResultCode.Unknown:
                        await this.MessageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.MSG_INV_INTERNAL_POST_DATA_ERROR, true, false, false, infoString);

                        userLoginResult.Status = UserLoginResultCode.OK;
                        break;
                    case DentalPortal.Server.Interface.CheckExistingExternalCredentialsResultCode.ExternalRequestFailed:
                        // The message boxes show the configured partner name through
                        // string.Format. If the server gave no name setting, the default from
                        // mapServerSettingsToRuntimeData is used.
                        this.MessageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Common_MsgBoxTitle_HINWEIS), string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MSG_INV_ALIGN_CREDENTIAL_INVALID), this.currentPartnerName), MessageBoxEnums.PortalMessageBoxType.Information, "", "");
                        userLoginResult.Status = UserLoginResultCode.OK;

                        break;
                    case DentalPortal.Server.Interface.CheckExistingExternalCredentialsResultCode.CredentialsExpired:
                        this.MessageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Common_MsgBoxTitle_HINWEIS), string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MSG_INV_ALIGN_OTHER_ERROR), this.currentPartnerName), MessageBoxEnums.PortalMessageBoxType.Information, "", "");
                        userLoginResult.Status = UserLoginResultCode.SynchronisationError;
                        break;
                    case DentalPortal.Server.Interface.CheckExistingExternalCredentialsResultCode.CredentialsNotFound:
                        this.MessageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Common_MsgBoxTitle_HINWEIS), string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MSG_INV_ALIGN_ACCESS_DENIED), this.currentPartnerName), MessageBoxEnums.PortalMessageBoxType.Information, "", "");
                        userLoginResult.Status = UserLoginResultCode.SynchronisationError;
                        break;
                    case DentalPortal.Server.Interface.CheckExistingExternalCredentialsResultCode.InvalidSession:
                        await this.MessageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.MSG_INV_INTERNAL_POST_DATA_ERROR, false, infoString);

                        userLoginResult.Status = UserLoginResultCode.SessionIdInvalid;
                        break;
                }
            }
            else
            {
                // With the check turned off the login result is returned unchanged, so its status
                // comes only from the earlier login steps.
                this.MessageHandler.LogInfo("Check of external partner credentials disabled for Melrora. Credentials not checked.");
            }

            return userLoginResult;
        }

        /// <summary>
        /// typeof(T).IsAssignableFrom(typeof(X)) is true when T is X itself or a type X converts
        /// to, such as one of its base interfaces or object. Requests for those types get the
        /// ortho-specific view model.
        /// </summary>
        protected override T getViewModel<T>()
        {
            if (typeof(T).IsAssignableFrom(typeof(IOrderDataViewModel)))
            {
                // Asks the base for the concrete OrthoOrderDataViewModel and returns it as T
                // through a box to object. The cast holds because the first check proved T can
                // take an IOrderDataViewModel.
                return (T)(object)base.getViewModel<OrthoOrderDataViewModel>();
            }

            if (typeof(T).IsAssignableFrom(typeof(ICerecConnectOrderListViewModel)))
            {
                var listViewModel = base.getViewModel<ICerecConnectOrderListViewModel>();

                // Hides the cart orders button on the list view model the base returns before the
                // caller gets it.
                listViewModel.IsCartOrdersButtonVisible = false;

                return (T)(object)listViewModel;
            }

            return base.getViewModel<T>();
        }

        /// <summary>
        /// Runs the base mapping first and then resets the partner defaults, so each call starts
        /// from the check turned on and the default partner name before the server keys apply.
        /// </summary>
        protected override void mapServerSettingsToRuntimeData(GetUrlResult result)
        {
            base.mapServerSettingsToRuntimeData(result);

            this.checkExternalPartnerCredentialsOnLogin = true;
            this.currentPartnerName = "Melrora® Clear Aligner";

            bool forceAnonValueFound = false;
            bool? forceAnonValue = null;

            // Keys are read in list order, so if a key appears twice the last value that parses
            // wins. Values that fail to parse or are blank keep the current setting.
            foreach (var keyValuePair in result.KeyList)
            {
                switch (keyValuePair.Key)
                {
                    case "Align.CheckCredentials":

                        {
                            if (bool.TryParse(keyValuePair.Value, out var value))
                            {
                                this.checkExternalPartnerCredentialsOnLogin = value;
                            }
                        }

                        break;
                    case "Align.Name":

                        if (!string.IsNullOrWhiteSpace(keyValuePair.Value))
                        {
                            this.currentPartnerName = keyValuePair.Value;
                        }

                        break;

                    case "Align.ForcePatientAnonymisation":
                        if (bool.TryParse(keyValuePair.Value, out var forceAnon))
                        {
                            // This flag ends up true only when the switch key is present and
                            // parses as true. A false or unreadable value leaves it false.
                            forceAnonValueFound = forceAnon;
                        }

                        break;

                    // The forced value is stored apart from the switch. It only takes effect
                    // through the check after the loop, whatever order the two keys come in.
                    case "Align.ForcePatientAnonymisationValue":
                        if (bool.TryParse(keyValuePair.Value, out var forceAnonValueBool))
                        {
                            forceAnonValue = forceAnonValueBool;
                        }

                        break;
                }
            }

            // When the switch is not true, the forced value keeps whatever it held before, which
            // is null on the first mapping.
            if(forceAnonValueFound)
            {
                this.forcePatientAnonymisationValue = forceAnonValue;
            }
        }

       /// <summary>
       /// When null, the order data step falls back to the company's anonymise-by-default setting.
       /// True or false overrides that setting.
       /// </summary>
       protected virtual bool? forcePatientAnonymisationValue { get; set; }

        protected override async Task onCreateOrderDataAsync(object sender, StateEventArgs args)
        {
            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderData, false, false, true, false, false, false, false, null, null);

            // The view model is created once and reused on later visits, so its state carries over
            // between orders.
            if (this.orderDataViewModel == null)
            {
                this.orderDataViewModel = this.getViewModel<IOrderDataViewModel>();
            }

            var currentOrder = args.Parameter as Order;

            // A new order is loaded, while the same order is only validated again. For a new
            // order, the missing return date and the anonymisation flag are set here.
            if (this.orderDataViewModel.CurrentOrder != currentOrder)
            {
                if (!currentOrder.ReturnDate.HasValue)
                {
                    // Example: with no return date, an order created on any day gets that day's
                    // date at midnight, with DateTimeKind Unspecified.
                    currentOrder.ReturnDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Unspecified);
                }

                await this.orderDataViewModel.SetOrderAsync(currentOrder);

                // Set after SetOrderAsync so that loading the order does not overwrite it.
                // Example: with a null forced value and the company default true, patient data is
                // anonymised.
                this.orderDataViewModel.AnonymizeData = this.forcePatientAnonymisationValue ?? RuntimeData.User.Company.AnonymizePatientByDefault;
            }
            else
            {
                await this.orderDataViewModel.ValidateOrderDataAsync();
            }

            // A new view is created on every call and bound to the shared view model.
            var orderDataView = this.getEnterOrderDataView();
            orderDataView.DataContext = this.orderDataViewModel;

            // Cancels file downloads only when the visibility changes from true to false. Changes
            // without both old and new values are ignored.
            orderDataView.IsVisibleChanged += (view, e) =>
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    var old = (bool)e.OldValue;
                    var current = (bool)e.NewValue;
                    if (!current && old)
                    {
                        this.orderDataViewModel.CancelFileDownloads();
                    }
                }
            };

            // Clearing the container first ensures the order data view is its only child.
            this.guiContainerClient.Children.Clear();
            this.guiContainerClient.Children.Add(orderDataView);

            // The step menu is rebuilt from scratch with a header and two entries. The sending
            // wizard entry passes false where the cart passes true in the fifth argument.
            this.portalManagerHub.DeleteStepMenu();
            this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SubMenuHeader, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MSG_ORDERDATA), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SubMenuOrderData), "0", true, false, false, false, true, "");
            this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderCart, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MSG_ORDER_CART), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SubMenuOrderCart), "1", true, false, false, true, true, "");
            this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderSendingWizard, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MSG_SENDORDER), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.SubMenuSendOrder), "1", false, false, false, false, true, "");

            // The waiting indicator is hidden only after the view and menu are in place. If an
            // earlier await throws, it is not hidden here.
            this.orderDataViewModel.HideWaitingIndicator(true);

            AnalyticsHelper.TrackView("CreateOrderData");
        }

        /// <summary>
        /// Returns a new OrthoOrderDataView on each call, which onCreateOrderDataAsync relies on
        /// when it binds a fresh view.
        /// </summary>
        protected override ContentControl getEnterOrderDataView()
        {
            return new OrthoOrderDataView();
        }
    }
}
