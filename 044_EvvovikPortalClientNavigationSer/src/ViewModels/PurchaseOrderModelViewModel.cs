/*
 * Drives the screen for buying a model for the current order. SetOrder resets the model selection,
 * works out whether the company has stored account credentials, and fills the display properties
 * from the order. The commands then let the user pick a model type, send the purchase, cancel,
 * upload an alternative file or open web pages. The purchase command can run only after a model
 * type other than ModelTypeUnknown is chosen. A successful purchase or a cancel is passed on
 * through requestStateMachineActionAsync. EnableControls keeps the two enable flags consistent,
 * and the waiting-indicator overrides call it around the purchase request.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	/// <summary>
	/// The currentOrder, runtimeData, messageHandler, TitleText and state-machine request members
	/// used below come from ViewModelBase.
	/// </summary>
	public class PurchaseOrderModelViewModel : ViewModelBase, IPurchaseOrderModelViewModel
	{
		/// <summary>
		/// The default ModelTypeUnknown keeps PurchaseModelCommand from executing (see
		/// CanPurchaseModel), and SetOrder puts this value back for each new order.
		/// </summary>
		public static readonly DependencyProperty SelectedInfinidentModelProperty = DependencyProperty.Register("SelectedInfinidentModel", typeof(InfiniDentModelType), typeof(PurchaseOrderModelViewModel), new UIPropertyMetadata(InfiniDentModelType.ModelTypeUnknown));

		public static readonly DependencyProperty PurchaserNameProperty = 
            DependencyProperty.Register("PurchaserName", 
		                                typeof (string), 
		                                typeof (PurchaseOrderModelViewModel), 
		                                new PropertyMetadata (""));

		public static readonly DependencyProperty PurchaserCompanyNameProperty = 
            DependencyProperty.Register("PurchaserCompanyName",
		                                typeof(string),
		                                typeof(PurchaseOrderModelViewModel),
		                                new PropertyMetadata(""));

		public static readonly DependencyProperty PhoneNumberProperty = 
            DependencyProperty.Register("PhoneNumber", 
		                                typeof(string), 
		                                typeof(PurchaseOrderModelViewModel),
		                                new PropertyMetadata(""));

		public static readonly DependencyProperty ReturnDateProperty = 
            DependencyProperty.Register("ReturnDate", 
		                                typeof(string), 
		                                typeof(PurchaseOrderModelViewModel),
		                                new PropertyMetadata(""));

		public static readonly DependencyProperty ReturnTimeProperty = 
            DependencyProperty.Register("ReturnTime", 
		                                typeof(string), 
		                                typeof(PurchaseOrderModelViewModel), 
		                                new PropertyMetadata(""));

		public static readonly DependencyProperty RemainingTimeProperty = 
            DependencyProperty.Register("RemainingTime", 
		                                typeof(string), 
		                                typeof(PurchaseOrderModelViewModel), 
		                                new PropertyMetadata(""));

		/// <summary>
		/// EnableControls overwrites this with AreControlsEnabled AND CompanyHasInfiniDentAccount,
		/// so a value set directly lasts only until the next EnableControls call.
		/// </summary>
		public static readonly DependencyProperty AreModelControlsEnabledProperty = 
            DependencyProperty.Register("AreModelControlsEnabled", 
		                                typeof(bool), 
		                                typeof(PurchaseOrderModelViewModel), 
		                                new PropertyMetadata(true));

		public static readonly DependencyProperty PurchaserBillingAddressProperty =
			DependencyProperty.Register("PurchaserBillingAddress",
										typeof(Address),
										typeof(PurchaseOrderModelViewModel),
										new PropertyMetadata(null));

		public static readonly DependencyProperty OrderNumberProperty =
			DependencyProperty.Register("OrderNumber",
										typeof(long),
										typeof(PurchaseOrderModelViewModel),
										new PropertyMetadata(0L));

	    public static readonly DependencyProperty ModelCommentProperty =
	        DependencyProperty.Register("ModelComment",
	                                    typeof(string),
	                                    typeof(PurchaseOrderModelViewModel),
	                                    new UIPropertyMetadata(""));

	    public static readonly DependencyProperty PreviousInfiniDentCommentProperty =
	        DependencyProperty.Register("PreviousInfiniDentComment",
	                                    typeof(string),
	                                    typeof(PurchaseOrderModelViewModel),
	                                    new PropertyMetadata(""));

		public static readonly DependencyProperty AbutmentsSelectedProperty = 
            DependencyProperty.Register("AbutmentsSelected",
			                            typeof(bool),
			                            typeof(PurchaseOrderModelViewModel),
			                            new PropertyMetadata(false));

		public static readonly DependencyProperty AreControlsEnabledProperty = 
            DependencyProperty.Register("AreControlsEnabled",
			                            typeof(bool),
			                            typeof(PurchaseOrderModelViewModel),
			                            new PropertyMetadata(true));

		public static DependencyProperty IsMarketUsaCanadaProperty = 
            DependencyProperty.Register("IsMarketUsaCanada",
		                                typeof(bool),
		                                typeof(PurchaseOrderModelViewModel),
		                                new PropertyMetadata(true));

		/// <summary>
		/// SetOrder recomputes this from the company's stored username and password. It reads true
		/// until SetOrder has run.
		/// </summary>
		public static readonly DependencyProperty CompanyHasInfiniDentAccountProperty = 
            DependencyProperty.Register("CompanyHasInfiniDentAccount",
			                            typeof(bool),
			                            typeof(PurchaseOrderModelViewModel),
			                            new PropertyMetadata(true));

        /// <summary>
        /// The constructor gives this an empty File. AddAlternativeModelFileAsync replaces it with
        /// the file it is about to upload.
        /// </summary>
        public static readonly DependencyProperty AlternativeModelFileProperty = 
            DependencyProperty.Register("AlternativeModelFile", 
                                        typeof(File), 
                                        typeof(PurchaseOrderModelViewModel), 
                                        new PropertyMetadata(null));
        
		/// <summary>
		/// These are the data services injected through the constructor. Only fileTransferData,
		/// streamingFileTransferData and infiniDentData are called in this class.
		/// </summary>
		protected readonly IInLabOrderData				inlabOrderData;
		protected readonly IFileTransferData			fileTransferData;
	    protected readonly IStreamingFileTransferData	streamingFileTransferData;
		protected readonly IInfiniDentData				infiniDentData;

		/// <summary>
		/// Each backing field is filled on first read of its property, so later reads return the
		/// same command instance.
		/// </summary>
		private ICommand	purchaseModelCommand;
		private ICommand	cancelPurchaseCommand;
		protected ICommand	editInfiniDentUserProfileCommand;
		protected ICommand	openInfiniDentWebsiteCommand;
		protected ICommand	subscribeToInfiniDentCommand;
		protected ICommand  addAlternativeFileCommand;
		protected ICommand	selectInfiniDentModelTypeCommand;

        public ICommand AddAlternativeFileCommand
        {
            get
            {
                return addAlternativeFileCommand ?? (addAlternativeFileCommand = new AsyncRelayCommand(AddAlternativeModelFileAsync));
            }
        }

        public ICommand OpenInfiniDentWebsiteCommand
		{
			get
			{
                return openInfiniDentWebsiteCommand ?? (openInfiniDentWebsiteCommand = new AsyncRelayCommand(OpenInfiniDentWebsiteAsync));
			}
		}

		public ICommand SubscribeToInfiniDentCommand
		{
			get
			{
                return subscribeToInfiniDentCommand ?? (subscribeToInfiniDentCommand = new AsyncRelayCommand(OpenInfiniDentRegisterWebsiteAsync));
			}
		}

		public ICommand EditInfiniDentUserProfileCommand
		{
			get
			{
                // Profile editing only builds a URL and starts the browser, so it uses the
                // synchronous RelayCommand rather than AsyncRelayCommand.
                return editInfiniDentUserProfileCommand ?? (editInfiniDentUserProfileCommand = new RelayCommand(OpenPortalEditUserProfile));
			}
		}

		public ICommand SelectInfiniDentModelTypeCommand
		{
			get
			{
                return selectInfiniDentModelTypeCommand ?? (selectInfiniDentModelTypeCommand = new RelayCommand(SelectInfiniDentModelType));
			}
		}

		public ICommand CancelPurchaseCommand
		{
			get
			{
				return cancelPurchaseCommand ?? (cancelPurchaseCommand = new AsyncRelayCommand(CancelPurchaseAsync));
			}
		}

		public ICommand PurchaseModelCommand
		{
			get
			{
				// CanPurchaseModel is the can-execute predicate, so the command's availability
				// follows SelectedInfiniDentModelType.
				return purchaseModelCommand ?? (purchaseModelCommand = new AsyncRelayCommand(SendPurchaseRequest, CanPurchaseModel));
			}
		}

		public InfiniDentModelType SelectedInfiniDentModelType
		{
			get
			{
				return (InfiniDentModelType) GetValue(SelectedInfinidentModelProperty);
			}
			set
			{
				SetValue(SelectedInfinidentModelProperty, value);
			}
		}

		public string PurchaserName
		{
			get
			{
				return (string) GetValue(PurchaserNameProperty);
			}
			set
			{
				SetValue(PurchaserNameProperty, value);
			}
		}

		public string PurchaserCompanyName
		{
			get
			{
				return (string)GetValue(PurchaserCompanyNameProperty);
			}
			set
			{
				SetValue(PurchaserCompanyNameProperty, value);
			}
		}

		public string PhoneNumber
		{
			get
			{
				return (string)GetValue(PhoneNumberProperty);
			}
			set
			{
				SetValue(PhoneNumberProperty, value);
			}
		}

		public string ReturnDate
		{
			get
			{
				return (string)GetValue(ReturnDateProperty);
			}
			set
			{
				SetValue(ReturnDateProperty, value);
			}
		}

		public string ReturnTime
		{
			get
			{
				return (string)GetValue(ReturnTimeProperty);
			}
			set
			{
				SetValue(ReturnTimeProperty, value);
			}
		}

		public string RemainingTime
		{
			get
			{
				return (string)GetValue(RemainingTimeProperty);
			}
			set
			{
				SetValue(RemainingTimeProperty, value);
			}
		}

		public bool AreModelControlsEnabled
		{
			get
			{
				return (bool)GetValue(AreModelControlsEnabledProperty);
			}
			set
			{
				SetValue(AreModelControlsEnabledProperty, value);
			}
		}

		public Address PurchaserBillingAddress
		{
			get
			{
				return (Address)GetValue(PurchaserBillingAddressProperty);
			}
			set
			{
				SetValue(PurchaserBillingAddressProperty, value);
			}
		}

		public long OrderNumber
		{
			get
			{
				return (long)GetValue(OrderNumberProperty);
			}
			set
			{
				SetValue(OrderNumberProperty, value);
			}
		}

	    public string ModelComment
	    {
	        get
	        {
	            return (string) GetValue(ModelCommentProperty);
	        }
	        set
	        {
	            SetValue(ModelCommentProperty, value);
	        }
	    }

	    public string PreviousInfiniDentComment
	    {
	        get
	        {
	            return (string) GetValue(PreviousInfiniDentCommentProperty);
	        }
	        set
	        {
	            SetValue(PreviousInfiniDentCommentProperty, value);
	        }
	    }
        
		public bool AbutmentsSelected
		{
			get
			{
				return (bool)GetValue(AbutmentsSelectedProperty);
			}
			set
			{
				SetValue(AbutmentsSelectedProperty, value);
			}
		}

		public bool AreControlsEnabled
		{
			get
			{
				return (bool)GetValue(AreControlsEnabledProperty);
			}
			set
			{
				SetValue(AreControlsEnabledProperty, value);
			}
		}

		public bool IsMarketUsaCanada
		{
			get
			{
				return (bool)GetValue(IsMarketUsaCanadaProperty);
			}
			set
			{
				SetValue(IsMarketUsaCanadaProperty, value);
			}
		}

		public bool CompanyHasInfiniDentAccount
		{
			get
			{
				return (bool)GetValue(CompanyHasInfiniDentAccountProperty);
			}
			set
			{
				SetValue(CompanyHasInfiniDentAccountProperty, value);
			}
		}

        public File AlternativeModelFile
        {
            get
            {
                return (File)GetValue(AlternativeModelFileProperty);
            }
            set
            {
                SetValue(AlternativeModelFileProperty, value);
            }
        }

        public PurchaseOrderModelViewModel(IRuntimeData runtimeData,
                                            IMessageHandler messageHandler,
                                            IInLabOrderData inLabOrderData,
                                            IFileTransferData fileTransferData,
                                            IStreamingFileTransferData streamingFileTransferData,
                                            IInfiniDentData infiniDentData): base(runtimeData, messageHandler)
		{
			this.inlabOrderData = inLabOrderData;
			this.fileTransferData = fileTransferData;
		    this.streamingFileTransferData = streamingFileTransferData;
            this.infiniDentData = infiniDentData;

            // The alternative file starts as an empty object rather than null.
            AlternativeModelFile = new File();
        }

		/// <summary>
		/// The method is virtual so that derived classes can replace how a URL is opened. A null or
		/// empty URL is only logged; for example, a lookup result whose URL was never filled in
		/// opens nothing.
		/// </summary>
		protected virtual void startBrowser(string url)
		{
			if (!string.IsNullOrEmpty(url))
			{
				Process.Start(url);
			}
			else
			{
				messageHandler.LogError("Cannot start browser because of url => " + url);
			}
		}

        /// <summary>
        /// For example, enabled = true with no stored account gives AreControlsEnabled = true and
        /// AreModelControlsEnabled = false. enabled = false turns both off regardless of the
        /// account.
        /// </summary>
        public virtual void EnableControls(bool enabled)
		{
		    AreControlsEnabled = enabled;
		    AreModelControlsEnabled = enabled && CompanyHasInfiniDentAccount;
		}

		/// <summary>
		/// The parameter must be a boxed InfiniDentModelType. The unboxing cast throws for null or
		/// for any other type.
		/// </summary>
		public void SelectInfiniDentModelType(Object parameter)
		{
			InfiniDentModelType infiniDentModelType = (InfiniDentModelType)parameter;
			SelectedInfiniDentModelType = infiniDentModelType;
		}

		/// <summary>
		/// The parameter is ignored. The only rule is that a concrete model type has been chosen.
		/// </summary>
		public bool CanPurchaseModel(Object parameter)
		{
			return (SelectedInfiniDentModelType != InfiniDentModelType.ModelTypeUnknown);
		}

        /// <summary>
        /// Controls stay disabled while the file is created and uploaded. If CreateInfiniDentFile
        /// returns null, nothing is uploaded and AlternativeModelFile keeps its previous value.
        /// Upload exceptions are only logged, not shown to the user, and both branches end at
        /// EnableControls(true).
        /// </summary>
        public async Task AddAlternativeModelFileAsync(Object parameter)
        {
            EnableControls(false);
            if (currentOrder != null)
            {
                File alternativeModelFile = fileTransferData.CreateInfiniDentFile();
                if (alternativeModelFile != null)
                {
                    // The new file is stored before the upload starts, so it is set even if the
                    // upload then fails.
                    AlternativeModelFile = alternativeModelFile;
                    try
                    {
                        await streamingFileTransferData.UploadInfiniDentFileAsync(AlternativeModelFile, currentOrder);
                    }
                    catch (Exception e)
                    {
                        messageHandler.LogError($"UploadInfiniDentFileAsync throws exception: {e.GetBaseException()}");
                    }
                }
            }
            else
            {
                messageHandler.LogError($"Order is not set.");
            }
            EnableControls(true);
        }

        /// <summary>
        /// If the URL lookup throws, HandleException shows the error and the freshly constructed
        /// result is still checked below with its default Status. WrongCredentials leads to a
        /// yes/no prompt and, on yes, still opens the returned PortalUrl. Any other non-success
        /// status does nothing further.
        /// </summary>
        public async Task OpenInfiniDentWebsiteAsync(Object parameter)
        {
            GetInfiniDentPortalUrlResult getInfiniDentPortalUrlResult = new GetInfiniDentPortalUrlResult();
            try
            {
                getInfiniDentPortalUrlResult = await infiniDentData.GetInfinidentPortalUrlAsync();
            }
            catch (Exception e)
            {
                messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.E_INFINIDENT_COMMUNICATION_TITLE,
                    SiEStringResource.E_INFINIDENT_COMMUNICATION_MESSAGE);
            }

            if (getInfiniDentPortalUrlResult.Status == GetInfiniDentPortalUrlResultCode.GetPortalUrlSuccessful)
            {
                startBrowser(getInfiniDentPortalUrlResult.PortalUrl);
            }
            else
            {
                if (getInfiniDentPortalUrlResult.Status == GetInfiniDentPortalUrlResultCode.WrongCredentials)
                {
                    String strTitle =
                        PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.E_INFINIDENT_GENERIC_ERROR);
                    String strText =
                        PortalClientResourceManager.Instance.GetResourceString(
                                                                    SiEStringResource.E_INFINIDENT_INVALID_USER_CONTINUE);
                    bool result = messageHandler.ShowYesNoMessageBox(strTitle, strText);
                    if (result)
                    {
                        startBrowser(getInfiniDentPortalUrlResult.PortalUrl);
                    }
                }
            }
        }

        /// <summary>
        /// This follows the same pattern as OpenInfiniDentWebsiteAsync, but only a successful
        /// status opens the browser. Failures are reported solely through HandleException when the
        /// call throws.
        /// </summary>
        public async Task OpenInfiniDentRegisterWebsiteAsync(Object parameter)
        {
            GetInfiniDentRegistrationUrlResult getInfiniDentRegistrationUrlResult = new GetInfiniDentRegistrationUrlResult();
            try
            {
                getInfiniDentRegistrationUrlResult = await infiniDentData.GetInfinidentRegistrationUrlAsync();
            }
            catch (Exception e)
            {
                messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.E_INFINIDENT_COMMUNICATION_TITLE,
                    SiEStringResource.E_INFINIDENT_REGISTRATION_FAILED);
            }

            if (getInfiniDentRegistrationUrlResult.Status == GetInfiniDentRegistrationUrlResultCode.GetRegistrationUrlSuccessful)
            {
                startBrowser(getInfiniDentRegistrationUrlResult.RegistrationUrl);
            }
        }

		/// <summary>
		/// ServerUrlInfiniDentCredentials is used as a composite format string: any {0} becomes the
		/// culture name and any {1} the session id. A malformed format string makes string.Format
		/// throw FormatException.
		/// </summary>
		public void OpenPortalEditUserProfile(Object parameter)
		{
		    string infiniDentCredentialsUrl =
		        string.Format(runtimeData.ServerUrlInfiniDentCredentials, runtimeData.EnvironmentData.Culture, runtimeData.SessionId);
		    startBrowser(infiniDentCredentialsUrl);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "resource functions throw Exceptions")]
		public async Task SendPurchaseRequest(Object parameter)
		{
            ShowWaitingIndicator();
		    CreateInfiniDentOrderResult createInfiniDentOrderResult = new CreateInfiniDentOrderResult();
		    try
			{
			    createInfiniDentOrderResult =
			        await
			            infiniDentData.CreateInfiniDentOrderAsync(currentOrder.Uid, SelectedInfiniDentModelType,
			                                                      InfiniDentModelMaterial.none, ModelComment);
			}
            catch (Exception e)
            {
                messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.E_INFINIDENT_COMMUNICATION_TITLE, SiEStringResource.E_INFINIDENT_PURCHASE_FAILED);
            }

            // The indicator is hidden and the controls are re-enabled before any prompt appears or
            // any state-machine request is made, including when the request threw.
            HideWaitingIndicator();
            // Success moves on with OrderModelOrdered. AlreadyOrdered offers to open the returned
            // single-sign-on URL. Any other status does nothing further.
            if (createInfiniDentOrderResult.Status == CreateInfiniDentOrderResultCode.CreateInfiniDentOrderSuccessful)
		    {
                await requestStateMachineActionAsync(StateMachineActionRequest.OrderModelOrdered);
            }
            else
            {
                if (createInfiniDentOrderResult.Status == CreateInfiniDentOrderResultCode.AlreadyOrdered)
                {
                    String strTitle =
                        PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.E_INFINIDENT_GENERIC_ERROR);
                    String strText =
                        PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.E_INFINIDENT_VISIT_OWN_PORTAL);
                    bool result = messageHandler.ShowYesNoMessageBox(strTitle, strText);
                    if (result)
                    {
                        startBrowser(createInfiniDentOrderResult.SingleSignOnUrl);
                    }
                }
            }
        }

		/// <summary>
		/// Controls are disabled before the cancel request and are not re-enabled here.
		/// </summary>
		public async Task CancelPurchaseAsync(Object parameter)
		{
			EnableControls(false);
            await requestStateMachineActionAsync(StateMachineActionRequest.OrderModelCanceled);
		}

        public override void ShowWaitingIndicator()
        {
            // The base-class flag is set before base.ShowWaitingIndicator runs, so the base sees
            // that this view model wants the indicator.
            viewModelNeedsWaitingIndicatorVisible = true;
            EnableControls(false);
            base.ShowWaitingIndicator();
        }

        /// <summary>
        /// Only an internal call (the default) clears viewModelNeedsWaitingIndicatorVisible. A call
        /// with false leaves the flag set but still re-enables the controls and calls the base.
        /// </summary>
        public override void HideWaitingIndicator(bool calledInternally = true)
        {
            if (calledInternally)
            {
                viewModelNeedsWaitingIndicatorVisible = false;
            }
            EnableControls(true);
            base.HideWaitingIndicator();
        }

        public virtual void SetOrder(Order order)
		{
            // base.setOrder must run first, because everything below reads currentOrder.
            base.setOrder(order);

            // Resetting the model type also makes PurchaseModelCommand unavailable until the user
            // picks a type for this order.
            SelectedInfiniDentModelType = InfiniDentModelType.ModelTypeUnknown;
            // Both username and password must contain non-whitespace characters. A null, empty or
            // blank value in either one counts as no account.
            CompanyHasInfiniDentAccount = (!string.IsNullOrWhiteSpace(runtimeData.Company.InfiniDentUsername) 
                                        && (!string.IsNullOrWhiteSpace(runtimeData.Company.InfiniDentPassword)));

			if (currentOrder != null)
			{
				string titleText = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.PURCHASE_NOTIFICATION_TITLE);
				// The title is the resource text with every {ORDERNUMBER} replaced by the order
				// number.
				TitleText = titleText.Replace("{ORDERNUMBER}", currentOrder.OrderNumber.ToString());

                String firstName = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DISPLAYNAME_FORMAT_FIRST_LAST_NAME_WITH_TITLE);
                // Replacing a placeholder with a null or empty name part removes it. The Trim
                // below then drops any space this leaves at either end of the name.
                String userWithTitle = firstName.Replace("{FIRSTNAME}", currentOrder.CreatingUserFirstName).
                    Replace("{LASTNAME}", currentOrder.CreatingUserLastName).
                    Replace("{TITLE}", currentOrder.CreatingUserTitle);
			    PurchaserName = userWithTitle.Trim();

			    // Purchaser is dereferenced without a null check, so an order without a purchaser
			    // throws here.
			    PurchaserCompanyName = currentOrder.Purchaser.Name;
				PhoneNumber = currentOrder.Purchaser.PhoneNumber;
				PurchaserBillingAddress = currentOrder.Purchaser.BillingAddress;
				OrderNumber = currentOrder.OrderNumber;

                // Without a ReturnDate, ReturnDate, ReturnTime and RemainingTime keep whatever
                // values they held before.
                if (currentOrder.ReturnDate.HasValue)
				{
                    // The culture name comes from the environment data. An unknown name makes the
                    // CultureInfo constructor throw CultureNotFoundException.
                    CultureInfo culture = new CultureInfo(runtimeData.EnvironmentData.Culture);
                    // The date uses that culture's short date pattern; for "en-US" this is
                    // M/d/yyyy, so the output looks like 3/7/2024.
                    ReturnDate = currentOrder.ReturnDate.Value.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat);

                    // ReturnTime is set only when the order requires a return time. Otherwise it
                    // keeps its earlier value.
                    if (currentOrder.ReturnTimeIsMandatory)
					{
                        ReturnTime = currentOrder.ReturnDate.Value.ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat);
					}

                    RemainingTime = currentOrder.CreateRemainingTime();
				}
			}

		    // This runs whether or not an order was set, so the model controls again depend on the
		    // newly computed account flag.
		    EnableControls(true);
		}
	}
}
