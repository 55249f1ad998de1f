/*
 * Customizes the ortho portal client's state manager for an external partner: it reads partner
 * settings from the server's key list, can block user login depending on an external-credentials
 * check, and can force the patient-anonymisation choice on new order data.
 * mapServerSettingsToRuntimeData fills the partner flags and name, which checkUserCredentialsAsync
 * and showPartnerCredentialsMessage read later. onCreateOrderDataAsync reads the forced
 * anonymisation value. The login hook is attached in initializeLoginViewModel and only for user
 * clients. Order-data screens use ortho-specific views and view models via the getViewModel and
 * getEnterOrderDataView overrides.
 */
using Unity;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.Domain.StateMachine.Interface;
using Evvovik.PortalClient.InfrastructureService;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.CysaRen.ViewModels;
using Evvovik.PortalClient.CysaRen.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SiCommonPortalInterface;
using KeyValueContainer = Evvovik.PortalClient.Domain.Model.KeyValueContainer;
using UserLoginResultCode = Evvovik.PortalClient.Domain.Model.Enum.UserLoginResultCode;

namespace Evvovik.PortalClient.CysaRen.StatesManagers
{
	/// <summary>
	/// MEF exports this as an IStateManager, and the importing constructor receives its services
	/// through MEF.
	/// </summary>
	[Export(typeof(IStateManager))]
	public class OrthoStatesManager : Evvovik.PortalClient.InfrastructureService.OrthoStatesManager
    {
		protected bool checkExternalPartnerCredentialsOnLogin { get; set; }

		protected string currentPartnerName { get; set; }

		/// <summary>
		/// Null means anonymisation is not forced and the user may choose. A value forces that
		/// choice and disables the checkbox.
		/// </summary>
		protected virtual bool? forcePatientAnonymisationValue { get; set; }

		public override string Product => "CEREC Ortho@CysaRen";

		[ImportingConstructor]
		public OrthoStatesManager(
			[Import(typeof(IRuntimeData))]
			IRuntimeData runtimeData,
			[Import(typeof(IMessageHandler))]
			IMessageHandler messageHandler,
			[Import(typeof(IPortalClientData))]
			IPortalClientData portalClientData,
			[Import(typeof(IUnityContainer))]
			IUnityContainer container,
			[Import(typeof(IPortalManagerHub))]
			IPortalManagerHub portalManagerHub)
			: base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
		{
			// Runs after the base constructor, so this two-entry list replaces whatever
			// clientTypes the base set.
			clientTypes =
				new List<SiEPortalClientType>
				{
					SiEPortalClientType.ORTHO,
					SiEPortalClientType.CEREC
				};
		}

		public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
		{
			// DataComplete and DataIncomplete are handled entirely here and never reach the base
			// implementation.
			if (actionRequest == StateMachineActionRequest.DataComplete)
			{
				// The two branches differ only in the last flag for OrderCart and the first flag
				// for OrderSendingWizard.
				portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderCart, true, true, true, false, false, false, true);
				portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderSendingWizard, true, false, true, false, false, false, false);
			}
			else if (actionRequest == StateMachineActionRequest.DataIncomplete)
			{
				portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderCart, true, true, true, false, false, false, false);
				portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderSendingWizard, false, false, true, false, false, false, false);
			}
			else
			{
				await base.HandleStateMachineActionRequestAsync(actionRequest, arg);
			}
		}

		protected override ILoginViewModel initializeLoginViewModel()
		{
			ILoginViewModel loginViewModel = base.initializeLoginViewModel();
			// Non-user client types keep the base login view model unchanged, without the
			// external-credentials check.
			if (base.RuntimeData.ClientType == PortalClientType.User)
			{
				loginViewModel.CheckUserCredentialsAsync = checkUserCredentialsAsync;
			}
			return loginViewModel;
		}

		/// <summary>
		/// Returns the same UserLoginResult it was given, with Status possibly overwritten.
		/// Statuses that no case matches leave the login status untouched.
		/// </summary>
		protected async Task<UserLoginResult> checkUserCredentialsAsync(UserLoginResult userLoginResult)
		{
			// The flag defaults to true on each settings mapping and is turned off only by a
			// server key that parses as false.
			if (!checkExternalPartnerCredentialsOnLogin)
			{
				((INotifyManager)MessageHandler).LogInfo("Check of external partner credentials disabled for CysaRen. Credentials not checked.", null);
				return userLoginResult;
			}

			// The user is cast to Entity to read its Uid. The session id and a fixed credential
			// name go to the authentication service resolved from the Unity container.
			wsCheckExistingExternalCredentialsResult checkResult = await Container.Resolve<SiIAuthenticationAsync>()
				.CheckExternalCredentialsAsync(userLoginResult.SessionId, ((Entity)userLoginResult.User).Uid, "CysaRen");

			// Builds the diagnostic text passed to the error handlers, for example "Uid = 42 |
			// credentialName = … | result = X | ".
			StringBuilder detailsBuilder = new StringBuilder();
			detailsBuilder.AppendFormat("Uid = {0} | ", ((Entity)userLoginResult.User).Uid);
			detailsBuilder.Append("credentialName = CysaRen | ");
			detailsBuilder.AppendFormat("result = {0} | ", checkResult.Status);
			string details = detailsBuilder.ToString();

			switch (checkResult.Status)
			{
				// Statuses -1 and 0 both go to unknown-result handlers with resource 252 and map
				// to login status -1 and 0 respectively.
				case (CheckExistingExternalCredentialsResultCode)(-1):
					await MessageHandler.HandleResultUnknownErrorAsync((PortalClientResourceManager.SiEStringResource)252, true, false, false, details);
					userLoginResult.Status = (UserLoginResultCode)(-1);
					break;
				case (CheckExistingExternalCredentialsResultCode)0:
					await MessageHandler.HandleResultUnknownAsync((PortalClientResourceManager.SiEStringResource)252, true, false, false, details);
					userLoginResult.Status = (UserLoginResultCode)0;
					break;
				// These three statuses show a message box naming the partner instead of calling a
				// MessageHandler result handler. Status 5 maps to login status 0, and statuses 4
				// and 1 map to 3.
				case (CheckExistingExternalCredentialsResultCode)5:
					showPartnerCredentialsMessage((PortalClientResourceManager.SiEStringResource)264);
					userLoginResult.Status = (UserLoginResultCode)0;
					break;
				case (CheckExistingExternalCredentialsResultCode)4:
					showPartnerCredentialsMessage((PortalClientResourceManager.SiEStringResource)346);
					userLoginResult.Status = (UserLoginResultCode)3;
					break;
				case (CheckExistingExternalCredentialsResultCode)1:
					showPartnerCredentialsMessage((PortalClientResourceManager.SiEStringResource)335);
					userLoginResult.Status = (UserLoginResultCode)3;
					break;
				// The session is reported as invalid with details, and the login status becomes 9.
				case (CheckExistingExternalCredentialsResultCode)3:
					await MessageHandler.HandleResultInvalidSessionAsync((PortalClientResourceManager.SiEStringResource)252, false, details);
					userLoginResult.Status = (UserLoginResultCode)9;
					break;
			}
			return userLoginResult;
		}

		/// <summary>
		/// The title comes from resource 9. Any {0} placeholder in the message resource receives
		/// currentPartnerName, which is either the configured name or the default set during
		/// settings mapping.
		/// </summary>
		private void showPartnerCredentialsMessage(PortalClientResourceManager.SiEStringResource messageResource)
		{
			((INotifyManager)MessageHandler).ShowMessageBox(
				PortalClientResourceManager.Instance.GetResourceString((PortalClientResourceManager.SiEStringResource)9),
				string.Format(PortalClientResourceManager.Instance.GetResourceString(messageResource), currentPartnerName),
				(MessageBoxEnums.PortalMessageBoxType)16,
				"",
				"");
		}

		/// <summary>
		/// The first check matches when T is IOrderDataViewModel or a type it converts to, and
		/// returns the ortho order-data view model cast to T.
		/// </summary>
		protected override T getViewModel<T>()
		{
			if (typeof(T).IsAssignableFrom(typeof(IOrderDataViewModel)))
			{
				return (T)(object)base.getViewModel<OrthoOrderDataViewModel>();
			}
			if (typeof(T).IsAssignableFrom(typeof(ICerecConnectOrderListViewModel)))
			{
				// The order list comes from the base factory, then the cart-orders button is
				// hidden before it is returned.
				ICerecConnectOrderListViewModel viewModel = base.getViewModel<ICerecConnectOrderListViewModel>();
				viewModel.IsCartOrdersButtonVisible = false;
				return (T)(object)viewModel;
			}
			return base.getViewModel<T>();
		}

		protected override void mapServerSettingsToRuntimeData(GetUrlResult result)
		{
			base.mapServerSettingsToRuntimeData(result);
			// Defaults are reset on every mapping, so keys that are missing from a later server
			// result fall back to them. Values that fail to parse are skipped.
			checkExternalPartnerCredentialsOnLogin = true;
			currentPartnerName = "CysaRen®";
			bool forcePatientAnonymisation = false;
			bool? anonymisationValue = null;
			// If several entries share a key, the last one that parses wins.
			foreach (KeyValueContainer key in result.KeyList)
			{
				switch (key.Key)
				{
				case "CysaRen.CheckCredentials":
					if (bool.TryParse(key.Value, out var checkCredentials))
					{
						checkExternalPartnerCredentialsOnLogin = checkCredentials;
					}
					break;
				case "CysaRen.Name":
					if (!string.IsNullOrWhiteSpace(key.Value))
					{
						currentPartnerName = key.Value;
					}
					break;
				case "CysaRen.ForcePatientAnonymisation":
					if (bool.TryParse(key.Value, out var forceAnonymisation))
					{
						forcePatientAnonymisation = forceAnonymisation;
					}
					break;
				case "CysaRen.ForcePatientAnonymisationValue":
					if (bool.TryParse(key.Value, out var forcedValue))
					{
						anonymisationValue = forcedValue;
					}
					break;
				}
			}
			// If the force flag is absent or false, forcePatientAnonymisationValue keeps the value
			// it had before this call.
			if (forcePatientAnonymisation)
			{
				// The forced value is applied only after the loop, so key order in the server list
				// does not matter. It is used only when "CysaRen.ForcePatientAnonymisation" parsed
				// as true. If that flag is true but the value key is missing or unparsable, null
				// is assigned and nothing is forced.
				forcePatientAnonymisationValue = anonymisationValue;
			}
		}

		protected override async Task onCreateOrderDataAsync(object sender, StateEventArgs args)
		{
			portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.AddToCart, false, false, true, false, false, false, false);
			// Created lazily once and reused, so entering this state again with the same order
			// only revalidates it.
			if (orderDataViewModel == null)
			{
				orderDataViewModel = getViewModel<IOrderDataViewModel>();
			}

			// The state parameter is expected to be the Order to edit.
			Order order = args.Parameter as Order;
			if (orderDataViewModel.CurrentOrder != order)
			{
				if (!order.ReturnDate.HasValue)
				{
					// A missing return date defaults to today's local date, with the time cleared
					// and the kind set to Unspecified.
					order.ReturnDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Unspecified);
				}
				await orderDataViewModel.SetOrderAsync(order);
				// A forced value wins over the company default. For example, a forced false gives
				// AnonymizeData false and a disabled checkbox, while no forced value takes the
				// company default and leaves the checkbox enabled.
				orderDataViewModel.AnonymizeData = forcePatientAnonymisationValue ?? RuntimeData.User.Company.AnonymizePatientByDefault;
				orderDataViewModel.AnonymizeCheckboxEnabled = !forcePatientAnonymisationValue.HasValue;
			}
			else
			{
				await orderDataViewModel.ValidateOrderDataAsync();
			}

			// A new view is built on every call and replaces all children of the client container,
			// so only this view stays shown.
			ContentControl view = getEnterOrderDataView();
			view.DataContext = orderDataViewModel;
			view.IsVisibleChanged += onOrderDataViewIsVisibleChanged;
			guiContainerClient.Children.Clear();
			guiContainerClient.Children.Add(view);

			// The step menu is cleared and rebuilt with a header, the cart and the wizard. The
			// wizard starts with the first flag false, matching the incomplete-data state that the
			// DataComplete and DataIncomplete requests later toggle.
			portalManagerHub.DeleteStepMenu();
			portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SubMenuHeader,
				PortalClientResourceManager.Instance.GetResourceString((PortalClientResourceManager.SiEStringResource)12),
				PortalClientResourceManager.GetResourceImageBrush((PortalClientResourceManager.SiEImageBrushResource)21),
				"0", true, false, false, false, true, "");
			portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderCart,
				PortalClientResourceManager.Instance.GetResourceString((PortalClientResourceManager.SiEStringResource)219),
				PortalClientResourceManager.GetResourceImageBrush((PortalClientResourceManager.SiEImageBrushResource)3),
				"1", true, false, false, true, true, "");
			portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderSendingWizard,
				PortalClientResourceManager.Instance.GetResourceString((PortalClientResourceManager.SiEStringResource)225),
				PortalClientResourceManager.GetResourceImageBrush((PortalClientResourceManager.SiEImageBrushResource)7),
				"1", false, false, false, false, true, "");

			// The waiting indicator is hidden only after the view and menu are in place.
			orderDataViewModel.HideWaitingIndicator(true);
			AnalyticsHelper.TrackView("CreateOrderData");
		}

		protected override ContentControl getEnterOrderDataView()
		{
			return new OrthoOrderDataView();
		}

		private void onOrderDataViewIsVisibleChanged(object view, DependencyPropertyChangedEventArgs e)
		{
			// Downloads are cancelled only on a change from visible to hidden, with both values
			// present. Other transitions do nothing.
			if (e.OldValue != null && e.NewValue != null)
			{
				bool wasVisible = (bool)e.OldValue;
				if (!((bool)e.NewValue) && wasVisible)
				{
					orderDataViewModel.CancelFileDownloads();
				}
			}
		}
	}
}
