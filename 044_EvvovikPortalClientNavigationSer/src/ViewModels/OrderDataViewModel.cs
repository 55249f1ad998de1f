/*
 * Backs the order-data step of a WPF order workflow. Patient, lab (receiver), insurance,
 * return-date, additional-information and attached-file state are held in dependency properties
 * for binding, and user actions arrive through lazily built commands. SetOrderAsync is the entry
 * point: it swaps the order, resets the per-lab template cache and runs InitializePropertiesAsync,
 * which loads the favourite labs, picks a receiver, builds the additional-information entries and
 * the file view models, then validates. Property changes, entry edits and upload-state events all
 * lead to ValidateOrderDataAsync, which sets dataIsValid and sends enable or disable requests to
 * the state machine. UpdateOrderAsync writes the edited values back, persists them and reloads the
 * newest order; isInitialized keeps change handling quiet until initialization has finished.
 */
using FenraNo;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using File = Evvovik.PortalClient.Domain.Model.File;
using Application = System.Windows.Application;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	/// <summary>
	/// All bound state lives in dependency properties, so every setter goes through SetValue and
	/// reaches the OnPropertyChanged override further down, which decides whether validation and
	/// header updates follow.
	/// </summary>
	public class OrderDataViewModel : ViewModelBase, ViewModels.Interfaces.IOrderDataViewModel
	{
		#region Fields

		/// <summary>
		/// Set by ShowWaitingIndicator and cleared by HideWaitingIndicator, always together with
		/// the opposite value of ControlsEnabled.
		/// </summary>
		public static readonly DependencyProperty WaitingIndicatorVisibleProperty = DependencyProperty.Register(nameof(WaitingIndicatorVisible),
																												typeof(bool), typeof(OrderDataViewModel),
																												new PropertyMetadata(false));
		public static readonly DependencyProperty ControlsEnabledProperty = DependencyProperty.Register(nameof(ControlsEnabled),
																										typeof(bool), typeof(OrderDataViewModel),
																										new PropertyMetadata(false));
		public static readonly DependencyProperty PatientNameProperty = DependencyProperty.Register(nameof(PatientName), typeof(
			string), typeof(OrderDataViewModel), new PropertyMetadata(""));
		public static readonly DependencyProperty PurchaserNameProperty = DependencyProperty.Register(nameof(PurchaserName),
																									typeof(string), typeof(OrderDataViewModel),
																									new PropertyMetadata(""));
		public static readonly DependencyProperty PatientAgeProperty = DependencyProperty.Register(nameof(PatientAge), typeof(
			string), typeof(OrderDataViewModel), new PropertyMetadata(""));
		public static readonly DependencyProperty PatientIdProperty = DependencyProperty.Register(nameof(PatientId), typeof(
			string), typeof(OrderDataViewModel), new PropertyMetadata(""));
		/// <summary>
		/// FavouriteReceiverList and FavouriteContractorList are filled in step by
		/// showReceiverSelectList: each Company added to the first gets a ContractorViewModel
		/// wrapper added to the second, so both have the same order.
		/// </summary>
		public static readonly DependencyProperty FavouriteReceiverListProperty = DependencyProperty.Register(nameof(FavouriteReceiverList),
																												typeof(ObservableCollection<Company>), typeof(OrderDataViewModel),
																												new PropertyMetadata(null));
		public static readonly DependencyProperty FavouriteContractorListProperty = DependencyProperty.Register(nameof(FavouriteContractorList),
																												typeof(ObservableCollection<ContractorViewModel>), typeof(OrderDataViewModel),
																												new PropertyMetadata(null));
		/// <summary>
		/// Kept in step with SelectedReceiver by that property's setter; it is not set on its own
		/// anywhere in this class.
		/// </summary>
		public static readonly DependencyProperty SelectedContractorProperty = DependencyProperty.Register(nameof(SelectedContractor),
																											typeof(ContractorViewModel), typeof(OrderDataViewModel),
																											new PropertyMetadata(null));
		public static readonly DependencyProperty SelectedReceiverProperty = DependencyProperty.Register(nameof(SelectedReceiver), typeof(Company),
																										typeof(OrderDataViewModel), new PropertyMetadata(null));
		/// <summary>
		/// The default '\0' means no gender chosen yet; updateHeaders, ValidateOrderDataAsync and
		/// the error indexer all test against default(char).
		/// </summary>
		public static readonly DependencyProperty SelectedGenderProperty = DependencyProperty.Register(nameof(SelectedGender), typeof(
			char), typeof(OrderDataViewModel), new PropertyMetadata('\0'));
		public static readonly DependencyProperty SelectedInsuranceTypeProperty = DependencyProperty.Register(nameof(SelectedInsuranceType),
																												typeof(string), typeof(OrderDataViewModel),
																												new PropertyMetadata(""));
		public static readonly DependencyProperty AdditionalFileViewModelsProperty = DependencyProperty.Register(nameof(AdditionalFileViewModels),
																												typeof(ObservableCollection<AdditionalFileViewModel>), typeof(OrderDataViewModel),
																												new PropertyMetadata(null));
		public static readonly DependencyProperty AdditionalFileListViewModelsProperty = DependencyProperty.Register(nameof(AdditionalFileListViewModels),
																												typeof(ObservableCollection<AdditionalFileListViewModel>), typeof(OrderDataViewModel),
																												new PropertyMetadata(null));
		public static readonly DependencyProperty IsPatientInsuranceSelectableProperty = DependencyProperty.Register(nameof(IsPatientInsuranceSelectable),
																												typeof(bool), typeof(OrderDataViewModel),
																												new PropertyMetadata(false));
		public static readonly DependencyProperty AdditionalFilesListboxSelectedItemProperty = DependencyProperty.Register(nameof(AdditionalFilesListboxSelectedItem),
																												typeof(AdditionalFileViewModel), typeof(OrderDataViewModel),
																												new PropertyMetadata(null));
		public static readonly DependencyProperty SelectedAdditionalFileProperty = DependencyProperty.Register(nameof(SelectedAdditionalFile),
																										typeof(AdditionalFileListViewModel), typeof(OrderDataViewModel),
																										new PropertyMetadata(null));
		public static readonly DependencyProperty AdditionalInstructionsHeaderProperty = DependencyProperty.Register(nameof(AdditionalInstructionsHeader),
																													typeof(string), typeof(OrderDataViewModel),
																													new PropertyMetadata(""));
		/// <summary>
		/// Registered by the literal name "AnonymizeCheckboxEnabled", which matches the CLR
		/// property below.
		/// </summary>
		public static readonly DependencyProperty anonymizeCheckboxEnabledProperty = DependencyProperty.Register("AnonymizeCheckboxEnabled",
																												typeof(bool), typeof(OrderDataViewModel),
																												new PropertyMetadata(true));
		/// <summary>
		/// The field is private, but the registered name "AnonymizeData" is what OnPropertyChanged
		/// compares against. Default true; every change of value runs anonymizeChanged.
		/// </summary>
		private static readonly DependencyProperty anonymizeDataProperty = DependencyProperty.Register("AnonymizeData",
																										typeof(bool), typeof(OrderDataViewModel),
																										new PropertyMetadata(true,
																											new PropertyChangedCallback(anonymizeChanged)));

		public static readonly DependencyProperty GenderHeaderProperty = DependencyProperty.Register(nameof(GenderHeader),
																									typeof(string), typeof(OrderDataViewModel),
																									new PropertyMetadata(""));
		public static readonly DependencyProperty InsuranceTypeHeaderProperty = DependencyProperty.Register(nameof(InsuranceTypeHeader),
																											typeof(string), typeof(OrderDataViewModel),
																											new PropertyMetadata(""));
		public static readonly DependencyProperty LabHeaderProperty = DependencyProperty.Register(nameof(LabHeader), typeof(string),
																									typeof(OrderDataViewModel), new PropertyMetadata(""));
		/// <summary>
		/// Each change of the lock runs labLockChangedCallback, which recomputes
		/// CanAddFavoriteContractors.
		/// </summary>
		public static readonly DependencyProperty LabLockProperty = DependencyProperty.Register(nameof(LabLock), typeof(bool), typeof(OrderDataViewModel),
																								new PropertyMetadata(false, labLockChangedCallback));
		public static readonly DependencyProperty CanAddFavoriteContractorsProperty = DependencyProperty.Register(nameof(CanAddFavoriteContractors),
																													typeof(bool), typeof(OrderDataViewModel),
																													new PropertyMetadata(true));
		public static readonly DependencyProperty CurrentAdditionalOrderInfoViewModelsProperty = DependencyProperty.Register(nameof(CurrentAdditionalOrderInfoViewModels),
																													typeof(ObservableCollection<AdditionalOrderInformationEntryViewModel>), typeof(OrderDataViewModel),
																													new PropertyMetadata(null));
		public static readonly DependencyProperty AdditionalOrderInfoSelectedItemProperty = DependencyProperty.Register(nameof(AdditionalOrderInfoSelectedItem),
																														typeof(AdditionalOrderInformationEntryViewModel), typeof(OrderDataViewModel),
																														new PropertyMetadata(null));
		public static readonly DependencyProperty IsNotRedirectedProperty = DependencyProperty.Register(nameof(IsNotRedirected),
																										typeof(bool), typeof(OrderDataViewModel),
																										new PropertyMetadata(false));
		/// <summary>
		/// The default of 32 is replaced in the constructor by runtimeData.MaxAdditionalFiles;
		/// AddAdditionalFileAsync also reads the limit from runtimeData, not from this property.
		/// </summary>
		public static readonly DependencyProperty MaxAdditionalFilesProperty = DependencyProperty.Register(nameof(MaxAdditionalFiles),
																											typeof(int), typeof(OrderDataViewModel),
																											new PropertyMetadata(32));

		/// <summary>
		/// While true, ValidateOrderDataAsync reports the data as invalid and the error indexer
		/// flags the "PatientIdInputNeeded" column.
		/// </summary>
		public static readonly DependencyProperty PatientIdInputNeededProperty = DependencyProperty.Register(nameof(PatientIdInputNeeded), typeof(bool),
																										typeof(OrderDataViewModel), new PropertyMetadata(false));
		public static readonly DependencyProperty PatientIdChangableProperty = DependencyProperty.Register(nameof(PatientIdChangable),
																											typeof(bool), typeof(OrderDataViewModel),
																											new PropertyMetadata(false));
		/// <summary>
		/// Function name passed to FunctionEnabledAsync; the answer becomes
		/// IsPatientInsuranceSelectable.
		/// </summary>
		private const string insuranceFunctionName = "GermanInsuranceSelect";
		/// <summary>
		/// Compared with lower-cased material class names, so "All Materials" also matches.
		/// </summary>
		private const string allMaterialsClass = "all materials";
		/// <summary>
		/// Width and height in pixels of the preview requested for each attached file in
		/// InitializePropertiesAsync.
		/// </summary>
		private const int thumbnailWidth = 44;
		private const int thumbnailHeight = 44;

		/// <summary>
		/// True while AddAdditionalFileAsync runs; setStepMenuOnValidation then disables both
		/// NotInCart steps.
		/// </summary>
		protected bool additionalFilesUploading;

		private readonly IUserData userData;
		private readonly IPortalClientData portalClientData;
		private readonly IOrderData orderData;
		private readonly IMessageCenter messageCenter;
		private readonly ICompanyData _companyData;

		private readonly IFileTransferData fileTransferData;
		private readonly IStreamingFileTransferData streamingFileTransferData;

		private ICommand addLabToFavouritsCommand;
		private ICommand selectLabCommand;
		private ICommand showAdditionalFileCommand;
		private ICommand cancelFileDownloadCommand;
		private ICommand addAdditionalFileCommand;
		private ICommand deleteAdditionalFileCommand;
		private ICommand setAdditionalFilesListboxSelectionCommand;
		private ICommand selectAdditionalOrderInfoCommand;
		private ICommand additionalDataChangedCommand;
		private ICommand validateConnectionCommand;
		private ICommand exitCommand;
		private ICommand radioButtonCommand;

		/// <summary>
		/// Set only for redirected inLab orders; CanSelectFavoriteReceiver refuses a lab whose Uid
		/// equals this purchaser's Uid.
		/// </summary>
		protected Company purchaserOfOriginalOrder = null;

		/// <summary>
		/// The instructions, return-date and return-time view models are created once and shared:
		/// every entry list shown, whichever lab, gets these same instances inserted by
		/// setCurrentAdditionalOrderInfos.
		/// </summary>
		protected AdditionalOrderInformationEntryViewModel additionalInstructionsViewModel;
		protected DateTimeViewModel deliveryDateTimeViewModel;
		protected TimeViewModel deliveryTimeViewModel;
		/// <summary>
		/// Combined return date and time as last edited; UpdateOrderAsync writes it into the order,
		/// keeping the time only when the return time is mandatory.
		/// </summary>
		protected DateTime? deliveryDateTime = null;

		/// <summary>
		/// Recomputed by checkIfAdditionalInstructionsAreMandatory and copied onto
		/// additionalInstructionsViewModel.IsMandatory.
		/// </summary>
		protected bool additionalInstructionsAreMandatory;

		/// <summary>
		/// False during SetOrderAsync's initialization, so the property changes made there do not
		/// start validation from OnPropertyChanged.
		/// </summary>
		protected bool isInitialized;

		/// <summary>
		/// Result of the last ValidateOrderDataAsync run; AdditionalDataChangedAsync may lower it
		/// without a full run.
		/// </summary>
		protected virtual bool dataIsValid { get; set; }
		/// <summary>
		/// 07:00, the time used when no return time is known; in AdditionalDataChangedAsync a time
		/// equal to it marks the return time as not mandatory.
		/// </summary>
		public TimeSpan DefaultTime { get; } = new TimeSpan(7, 0, 0);

		// Sometimes it is necessary to select a new Lab Object on Startup instead of equal one in the ComboBox List.
		// E.g. it is the case if a template is selected.
		private Guid tmpSelectedLab = Guid.Empty;

		/// <summary>
		/// This dictionary shall create a cache for AdditionalOrderInformation of Labs.
		/// This way a new order doesn't need to refetch the available templates for a Lab if it was previously selected. 
		/// </summary>
		private Dictionary<Guid, List<AdditionalOrderInformationEntryViewModel>> labsAdditionalInfos = new Dictionary<Guid, List<AdditionalOrderInformationEntryViewModel>>();
		#endregion Fields

		#region Properties

		public bool WaitingIndicatorVisible
		{
			get
			{
				return (bool)GetValue(WaitingIndicatorVisibleProperty);
			}
			set
			{
				SetValue(WaitingIndicatorVisibleProperty, value);
			}
		}

		public bool ControlsEnabled
		{
			get
			{
				return (bool)GetValue(ControlsEnabledProperty);
			}
			set
			{
				SetValue(ControlsEnabledProperty, value);
			}
		}

		public string PatientName
		{
			get
			{
				return (string)GetValue(PatientNameProperty);
			}
			set
			{
				SetValue(PatientNameProperty, value);
			}
		}

		public string PurchaserName
		{
			get
			{
				return (string)GetValue(PurchaserNameProperty);
			}
			set
			{
				SetValue(PurchaserNameProperty, value);
			}
		}

		public string PatientAge
		{
			get
			{
				return (string)GetValue(PatientAgeProperty);
			}
			set
			{
				SetValue(PatientAgeProperty, value);
			}
		}

		public string PatientId
		{
			get
			{
				return (string)GetValue(PatientIdProperty);
			}
			set
			{
				SetValue(PatientIdProperty, value);
			}
		}

		public ObservableCollection<Company> FavouriteReceiverList
		{
			get
			{
				return (ObservableCollection<Company>)GetValue(FavouriteReceiverListProperty);
			}
			set
			{
				SetValue(FavouriteReceiverListProperty, value);
			}
		}

		public ObservableCollection<ContractorViewModel> FavouriteContractorList
		{
			get
			{
				return (ObservableCollection<ContractorViewModel>)GetValue(FavouriteContractorListProperty);
			}
			set
			{
				SetValue(FavouriteContractorListProperty, value);
			}
		}

		public ContractorViewModel SelectedContractor
		{
			get
			{
				return (ContractorViewModel)GetValue(SelectedContractorProperty);
			}
			set
			{
				SetValue(SelectedContractorProperty, value);
			}
		}

		public virtual Company SelectedReceiver
		{
			get
			{
				return (Company)GetValue(SelectedReceiverProperty);
			}
			set
			{
				// SelectedContractor is set first to the wrapper whose Contractor equals the new
				// value, or null when no wrapper matches, so both selections change together.
				SetValue(SelectedContractorProperty, FavouriteContractorList.FirstOrDefault(c => c.Contractor.Equals(value)));
				SetValue(SelectedReceiverProperty, value);
			}
		}

		public char SelectedGender
		{
			get
			{
				return (char)GetValue(SelectedGenderProperty);
			}
			set
			{
				SetValue(SelectedGenderProperty, value);
			}
		}

		public string SelectedInsuranceType
		{
			get
			{
				return (string)GetValue(SelectedInsuranceTypeProperty);
			}
			set
			{
				SetValue(SelectedInsuranceTypeProperty, value);
			}
		}

		public ObservableCollection<AdditionalFileViewModel> AdditionalFileViewModels
		{
			get
			{
				return (ObservableCollection<AdditionalFileViewModel>)GetValue(AdditionalFileViewModelsProperty);
			}
			set
			{
				SetValue(AdditionalFileViewModelsProperty, value);
			}
		}

		public ObservableCollection<AdditionalFileListViewModel> AdditionalFileListViewModels
		{
			get
			{
				return (ObservableCollection<AdditionalFileListViewModel>)GetValue(AdditionalFileListViewModelsProperty);
			}
			set
			{
				SetValue(AdditionalFileListViewModelsProperty, value);
			}
		}

		public bool IsPatientInsuranceSelectable
		{
			get
			{
				return (bool)GetValue(IsPatientInsuranceSelectableProperty);
			}
			set
			{
				SetValue(IsPatientInsuranceSelectableProperty, value);
			}
		}

		public AdditionalFileViewModel AdditionalFilesListboxSelectedItem
		{
			get
			{
				return (AdditionalFileViewModel)GetValue(AdditionalFilesListboxSelectedItemProperty);
			}
			set
			{
				// Same pairing as SelectedReceiver: the list item wrapping the chosen file view
				// model is selected too, or null when none wraps it.
				SetValue(SelectedAdditionalFileProperty, AdditionalFileListViewModels.FirstOrDefault(f => f.FileViewModel.Equals(value)));
				SetValue(AdditionalFilesListboxSelectedItemProperty, value);
			}
		}

		public AdditionalFileListViewModel SelectedAdditionalFile
		{
			get
			{
				return (AdditionalFileListViewModel)GetValue(SelectedAdditionalFileProperty);
			}
			set
			{
				SetValue(SelectedAdditionalFileProperty, value);
			}
		}

		public string AdditionalInstructionsHeader
		{
			get
			{
				return (string)GetValue(AdditionalInstructionsHeaderProperty);
			}
			set
			{
				SetValue(AdditionalInstructionsHeaderProperty, value);
			}
		}

		public virtual bool AnonymizeCheckboxEnabled
		{
			get
			{
				return (bool)GetValue(anonymizeCheckboxEnabledProperty);
			}
			set
			{
				SetValue(anonymizeCheckboxEnabledProperty, value);
			}
		}

		public bool AnonymizeData
		{
			get
			{
				return (bool)GetValue(anonymizeDataProperty);
			}
			set
			{
				SetValue(anonymizeDataProperty, value);
			}
		}

		public string GenderHeader
		{
			get
			{
				return (string)GetValue(GenderHeaderProperty);
			}
			set
			{
				SetValue(GenderHeaderProperty, value);
			}
		}

		public string InsuranceTypeHeader
		{
			get
			{
				return (string)GetValue(InsuranceTypeHeaderProperty);
			}
			set
			{
				SetValue(InsuranceTypeHeaderProperty, value);
			}
		}

		public string LabHeader
		{
			get
			{
				return (string)GetValue(LabHeaderProperty);
			}
			set
			{
				SetValue(LabHeaderProperty, value);
			}
		}

		public bool LabLock
		{
			get
			{
				return (bool)GetValue(LabLockProperty);
			}
			set
			{
				SetValue(LabLockProperty, value);
			}
		}

		public bool CanAddFavoriteContractors
		{
			get
			{
				return (bool)GetValue(CanAddFavoriteContractorsProperty);
			}
			set
			{
				SetValue(CanAddFavoriteContractorsProperty, value);
			}
		}

		public ObservableCollection<AdditionalOrderInformationEntryViewModel> CurrentAdditionalOrderInfoViewModels
		{
			get
			{
				return (ObservableCollection<AdditionalOrderInformationEntryViewModel>)GetValue(CurrentAdditionalOrderInfoViewModelsProperty);
			}
			set
			{
				SetValue(CurrentAdditionalOrderInfoViewModelsProperty, value);
			}
		}

		public AdditionalOrderInformationEntryViewModel AdditionalOrderInfoSelectedItem
		{
			get
			{
				return (AdditionalOrderInformationEntryViewModel)GetValue(AdditionalOrderInfoSelectedItemProperty);
			}
			set
			{
				SetValue(AdditionalOrderInfoSelectedItemProperty, value);
			}
		}

		public bool IsNotRedirected
		{
			get
			{
				return (bool)GetValue(IsNotRedirectedProperty);
			}
			set
			{
				SetValue(IsNotRedirectedProperty, value);
			}
		}

		public int MaxAdditionalFiles
		{
			get
			{
				return (int)GetValue(MaxAdditionalFilesProperty);
			}
			set
			{
				SetValue(MaxAdditionalFilesProperty, value);
			}
		}

		public bool PatientIdInputNeeded
		{
			get
			{
				return (bool)GetValue(PatientIdInputNeededProperty);
			}
			set
			{
				SetValue(PatientIdInputNeededProperty, value);
			}
		}


		public bool PatientIdChangable
		{
			get
			{
				return (bool)GetValue(PatientIdChangableProperty);
			}
			set
			{
				SetValue(PatientIdChangableProperty, value);
			}
		}


		public virtual string AllowedFileExtensions
		{
			get
			{
				// The runtime setting is a comma-separated list; it is rejoined with ", " for
				// display, so "pdf,jpg" becomes "pdf, jpg". A missing setting gives an empty
				// string.
				var extensions = runtimeData.AllowedAdditionalFileExtensions?.Split(',');
				if (extensions != null && extensions.Length > 0)
				{
					var stringBuilder = new StringBuilder();
					foreach (var pattern in extensions)
					{
						// The first element gets no leading separator; every later one is preceded
						// by ", ".
						if (pattern != extensions[0])
						{
							stringBuilder.Append(", ");
						}

						stringBuilder.Append(pattern);
					}

					return stringBuilder.ToString();
				}

				return string.Empty;
			}
		}

		public virtual bool HasPendingChanges
		{
			get
			{
				// True when any entry view model reports pending edits or when a bound value
				// differs from what the order holds. currentOrder and its Patient must be set; the
				// contractor is compared by Uid, so two different Company objects for the same lab
				// count as unchanged.
				return CurrentAdditionalOrderInfoViewModels.Any(vm => vm.HasPendingChanges) ||
					   AnonymizeData != currentOrder.Patient.IsAnonymized ||
					   PatientId != currentOrder.Patient.PatientInternalId ||
					   SelectedGender != currentOrder.Patient.Gender ||
					   SelectedInsuranceType != currentOrder.Patient.Insurance ||
					   SelectedReceiver?.Uid != currentOrder.Contractor?.Uid;
			}
		}

		/// <summary>
		/// Always true, so selecting a file always shows its buttons and editor.
		/// </summary>
		public bool CanEditAdditionalFiles => true;
		#endregion ViewModel Properties

		#region ViewModel CommandProperties

		/// <summary>
		/// Each command is built on first read and cached, so the same instances are handed to
		/// every child view model created by the factory methods below.
		/// </summary>
		public ICommand AdditionalFilesListboxSelectionCommand => setAdditionalFilesListboxSelectionCommand ??
			(setAdditionalFilesListboxSelectionCommand = new RelayCommand(AdditionalFilesListboxSelection));

		public ICommand AddLabToFavouritsCommand => addLabToFavouritsCommand ??
			(addLabToFavouritsCommand = new RelayCommand(AddReceiverToFavourites));

		/// <summary>
		/// CanSelectFavoriteReceiver is the can-execute check, so the list item of an unusable lab
		/// has its select action disabled.
		/// </summary>
		public ICommand SelectLabCommand => selectLabCommand ??
			(selectLabCommand = new AsyncRelayCommand(SelectReceiverAsync, CanSelectFavoriteReceiver));

		public ICommand ValidateConnectionCommand => validateConnectionCommand ??
			(validateConnectionCommand = new RelayCommand(ValidateConnection));
		public ICommand ShowAdditionalFileCommand => showAdditionalFileCommand ??
			(showAdditionalFileCommand = new AsyncRelayCommand(ShowAdditionalFileAsync, CanShowAdditionalFile));
		public ICommand CancelFileDownloadCommand => cancelFileDownloadCommand ??
			(cancelFileDownloadCommand = new RelayCommand(CancelFileDownload, CanCancelFileDownload));
		public ICommand AddAdditionalFileCommand => addAdditionalFileCommand ??
			(addAdditionalFileCommand = new AsyncRelayCommand(AddAdditionalFileAsync));
		public ICommand DeleteAdditionalFileCommand => deleteAdditionalFileCommand ??
			(deleteAdditionalFileCommand = new AsyncRelayCommand(DeleteAdditionalFileAsync, CanDeleteAdditionalFile));
		public ICommand SelectAdditionalOrderInfoCommand => selectAdditionalOrderInfoCommand ??
			(selectAdditionalOrderInfoCommand = new RelayCommand(SelectAdditionalInfoEntry));
		public ICommand AdditionalDataChangedCommand => additionalDataChangedCommand ??
			(additionalDataChangedCommand = new AsyncRelayCommand(AdditionalDataChangedAsync));
		public ICommand ExitCommand => exitCommand ??
			(exitCommand = new AsyncRelayCommand(CloseViewAsync));
		public ICommand RadioButtonCommand => radioButtonCommand ??
			(radioButtonCommand = new RelayCommand(RadioButtonChanged));
		#endregion ViewModel CommandProperties

		#region Constructors

		/// <summary>
		/// The bound collections are created before anything else so the getters never return null
		/// to bindings or to the setters that search them.
		/// </summary>
		public OrderDataViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler,
				IUserData userData, IOrderData orderData, IPortalClientData portalClientData,
				IFileTransferData fileTransferData, IStreamingFileTransferData streamingFileTransferData,
				ICompanyData _companyData, IMessageCenter messageCenter) : base(runtimeData, messageHandler)
		{
			SetValue(AdditionalFileViewModelsProperty, new ObservableCollection<AdditionalFileViewModel>());
			SetValue(AdditionalFileListViewModelsProperty, new ObservableCollection<AdditionalFileListViewModel>());
			SetValue(FavouriteReceiverListProperty, new ObservableCollection<Company>());
			SetValue(FavouriteContractorListProperty, new ObservableCollection<ContractorViewModel>());
			SetValue(CurrentAdditionalOrderInfoViewModelsProperty, new ObservableCollection<AdditionalOrderInformationEntryViewModel>());

			MaxAdditionalFiles = runtimeData.MaxAdditionalFiles;
			// Favourite editing starts as admin-only; labLockChangedCallback narrows it further
			// while a lab lock is active.
			CanAddFavoriteContractors = runtimeData.User.IsCompanyAdmin();

			this.userData = userData;
			this.orderData = orderData;
			this.portalClientData = portalClientData;
			this.fileTransferData = fileTransferData;
			this.streamingFileTransferData = streamingFileTransferData;
			this._companyData = _companyData;

			this.messageCenter = messageCenter;
			// Both subscriptions are removed in dispose(true); while they stay, messageCenter
			// keeps this view model reachable and its handlers keep reloading the favourites.
			this.messageCenter.FavoriteLabsListUpdated += new FavoriteLabsChangedEventHandler(onFavoriteLabsChanged);
			this.messageCenter.ExternalCredentialsSet += new ExternalCredentialsSetEventHandler(onExternalCredentialsSet);
		}
		#endregion Constructors

		#region DependencyProperty Callbacks

		/// <summary>
		/// Example: lock turned on gives false whatever the role; lock turned off gives true only
		/// for a company admin.
		/// </summary>
		private static void labLockChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OrderDataViewModel vm = d as OrderDataViewModel;
			if (vm != null)
			{
				vm.CanAddFavoriteContractors = (!(bool)e.NewValue) && vm.runtimeData.User.IsCompanyAdmin();
			}
		}

		/// <summary>
		/// Runs on every change of AnonymizeData. On true the visible name becomes "-"; on false
		/// the real name is restored from the order, or, for a redirect whose own stored name is
		/// "-, -", fetched from the original order. Being async void, the UI continues while that
		/// fetch is awaited.
		/// </summary>
		private static async void anonymizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var vm = d as OrderDataViewModel;
			if (vm != null && e.NewValue != null)
			{
				// if anonyomous restore, if not anonymous surpress
				if ((bool)e.NewValue)
				{
					vm.PatientName = "-";
				}
				else
				{
					var unanonymizedName = vm.currentOrder.Patient.GetName(true);
					// fetch the peristed data of the original order if this is a REDIRECT
					if (unanonymizedName == "-, -" && vm.currentOrder.OriginalOrderUid.HasValue)
					{
						// Only reached for a redirect (OriginalOrderUid set) whose own patient has
						// no stored name.
						var result = await vm.portalClientData.GetOrderAsync(vm.currentOrder.OriginalOrderUid.Value);
						var redirectedOrder = result.Order;
						// In this branch the new value is false, so each of these assignments
						// takes the original order's names and copies them into the current order.
						vm.currentOrder.PatientName = (bool)e.NewValue ? unanonymizedName : redirectedOrder.PatientName;
						vm.currentOrder.Patient.FirstName = (bool)e.NewValue ? vm.currentOrder.Patient.FirstName : redirectedOrder.Patient.FirstName;
						vm.currentOrder.Patient.LastName = (bool)e.NewValue ? vm.currentOrder.Patient.LastName : redirectedOrder.Patient.LastName;
						vm.PatientName = vm.currentOrder.PatientName;
					}
					else
					{
						vm.PatientName = unanonymizedName;
					}
				}

				// Turning anonymization on without a patient id asks for one and unlocks the id
				// field; PatientIdChangable is only raised here, not lowered in the other branch.
				if ((bool)e.NewValue && string.IsNullOrWhiteSpace(vm.PatientId))
				{
					vm.messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_TITLE),
							   PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ORDER_ENTER_PATIENT_ID));
					vm.PatientIdInputNeeded = true;
					vm.PatientIdChangable = true;
				}
				else
				{
					vm.PatientIdInputNeeded = false;
				}

				// Revalidates because PatientIdInputNeeded, just changed, is part of dataIsValid.
				await vm.ValidateOrderDataAsync();
			}
		}

		/// <summary>
		/// Every dependency property change passes through the two-argument overload with an empty
		/// type string.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			OnPropertyChanged(e, string.Empty);
		}

		/// <summary>
		/// The base handler runs first. Only after initialization do gender, insurance, anonymize
		/// and patient id changes get handled; the headers are refreshed on every change, also
		/// during initialization.
		/// </summary>
		protected async void OnPropertyChanged(DependencyPropertyChangedEventArgs e, string additionalInformationType)
		{
			base.OnPropertyChanged(e);

			if (isInitialized && (e.Property.Name.Equals(SelectedGenderProperty.Name) ||
					e.Property.Name.Equals(SelectedInsuranceTypeProperty.Name) ||
					e.Property.Name.Equals(anonymizeDataProperty.Name) ||
					e.Property.Name.Equals(PatientIdProperty.Name)))
			{
				if (e.Property.Name.Equals(SelectedReceiverProperty.Name) && e.NewValue is Company)
				{
					tmpSelectedLab = ((Company)e.NewValue).Uid;
				}
				// Re-evaluated on each id edit: the input stays required only while anonymizing
				// with a blank id.
				if (e.Property.Name.Equals(PatientIdProperty.Name))
				{
					PatientIdInputNeeded = (AnonymizeData && string.IsNullOrWhiteSpace(PatientId));
				}

				// Anonymize changes are left out here because anonymizeChanged already validates
				// after adjusting the id flags.
				if (e.Property.Name.Equals(SelectedGenderProperty.Name) ||
					e.Property.Name.Equals(SelectedInsuranceTypeProperty.Name) ||
					e.Property.Name.Equals(PatientIdProperty.Name))
				{
					await ValidateOrderDataAsync();
				}
			}

			// A null order counts as not redirected, so the mandatory markers can show.
			updateHeaders(currentOrder?.OriginalOrderUid.HasValue ?? false);
		}
		#endregion DependencyProperty Callbacks

		#region Private Methods
		/// <summary>
		/// Fired by the order's upload info. The upload flags are refreshed at once, while
		/// validation is queued on the application dispatcher so it runs on the UI thread that owns
		/// the dependency properties.
		/// </summary>
		private void order_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			updateUploadState();
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Func<Task>(ValidateOrderDataAsync));
		}

		/// <summary>
		/// Sets the image on the company; with saveImage and a non-null image it also writes an
		/// interlaced PNG to saveFileName, replacing any existing file. saveFileName must then be
		/// set.
		/// </summary>
		private void setReceiverIcon(Company receiver, BitmapImage labImage, bool saveImage, string saveFileName = null)
		{
			receiver.CompanyImage = labImage;
			if (saveImage && labImage != null)
			{
				using (var fileStream = new FileStream(saveFileName, FileMode.Create))
				{
					var encoder = new PngBitmapEncoder
					{
						Interlace = PngInterlaceOption.On
					};
					encoder.Frames.Add(BitmapFrame.Create(labImage));
					encoder.Save(fileStream);
				}
			}
		}

		/// <summary>
		/// Converts entries to view models through createViewModelListFromEntryList and then
		/// applies the view-model overload below.
		/// </summary>
		private async Task checkIfAdditionalInstructionsAreMandatory(List<AdditionalOrderInformationEntry> additionalOrderInformationEntries)
		{
			var additionalOrderInformationEntryViewModels = await createViewModelListFromEntryList(additionalOrderInformationEntries);
			checkIfAdditionalInstructionsAreMandatory(additionalOrderInformationEntryViewModels);
		}


		/// <summary>
		/// Resets the flag and the header, then sets the flag only when some restoration's material
		/// class name or base name is "all materials" (any case) and no other entry, apart from
		/// instructions and return date, is mandatory. Example: one such restoration plus a
		/// mandatory dropdown gives false; without the dropdown it gives true. A null list skips
		/// the entry check.
		/// </summary>
		private void checkIfAdditionalInstructionsAreMandatory(List<AdditionalOrderInformationEntryViewModel> additionalOrderInformationEntries = null)
		{
			additionalInstructionsAreMandatory = false;

			AdditionalInstructionsHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ARTIKEL);

			var isMaterialClassAllMaterials = false;

			foreach (var restoration in currentOrder.Restorations)
			{
				if (!string.IsNullOrWhiteSpace(restoration.MaterialClass.Name) && restoration.MaterialClass.Name.ToLower().Equals(allMaterialsClass))
				{
					isMaterialClassAllMaterials = true;
					break;
				}
				else if (!string.IsNullOrWhiteSpace(restoration.MaterialClass.BaseName) && restoration.MaterialClass.BaseName.ToLower().Equals(allMaterialsClass))
				{
					isMaterialClassAllMaterials = true;
					break;
				}
			}

			var isAnyAdditionalOrderInformationMandatory = false;

			if (additionalOrderInformationEntries != null)
			{
				foreach (var additionalOrderInformationEntry in additionalOrderInformationEntries)
				{
					if (additionalOrderInformationEntry.Type != AdditionalOrderInformationType.AdditionalInstructions &&
					 additionalOrderInformationEntry.Type != AdditionalOrderInformationType.DeliveryDate)
					{
						if (additionalOrderInformationEntry.IsMandatory)
						{
							isAnyAdditionalOrderInformationMandatory = true;
						}
					}
				}
			}

			additionalInstructionsAreMandatory = isMaterialClassAllMaterials && !isAnyAdditionalOrderInformationMandatory;
		}

		/// <summary>
		/// Shows the entries for a lab. An empty Guid shows only the shared instructions and
		/// return-date entries. A lab seen before is served from labsAdditionalInfos; a new lab
		/// gets its templates fetched once. At the end the instructions entry stays expanded if it
		/// was selected before, otherwise the return date is selected, and the order is
		/// revalidated.
		/// </summary>
		private async Task setAdditionalInfoTemplateForLab(Guid companyId)
		{
			var previouslySelectedAdditionalOrderInfo = AdditionalOrderInfoSelectedItem;

			if (companyId == Guid.Empty)
			{
				await setCurrentAdditionalOrderInfos(new List<AdditionalOrderInformationEntryViewModel>(), false);
			}
			else
			{
				if (!labsAdditionalInfos.ContainsKey(companyId))
				{
					// The key is added with a null value before the fetch, so a second call for
					// the same lab during or after the fetch takes the cached branch; after a
					// failed fetch the value stays null and only the shared entries show.
					labsAdditionalInfos.Add(companyId, null);

					var result = new GetAdditionalOrderInformationTemplateListResult();

					try
					{
						result = await portalClientData.GetAdditionalOrderInformationTemplateListAsync(companyId);
					}
					catch (Exception ex)
					{
						// The failure is reported and execution goes on to the status check with
						// the result created above.
						messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
							PortalClientResourceManager.SiEStringResource.ERROR_AOITEMPLATES_GET,
							PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
					}

					if (result.Status == GetAdditionalOrderInformationTemplateListResultCode.GetAdditionalOrderInformationTemplateListSuccessful)
					{
						await setCurrentAdditionalOrderInfos(result.TemplateList);

						// Only for the lab already on the order: templates the order has no entry
						// for get a new entry, added both to the order and to the list just shown.
						if (currentOrder.Contractor?.Uid == companyId)
						{
							foreach (var template in result.TemplateList)
							{
								// An existing entry matches a template only when both Id and Type
								// agree.
								var previousEntry = currentOrder.AdditionalOrderInformationEntries?.FirstOrDefault(e => e.Id == template.Id && e.Type == template.Type);

								if (previousEntry == null)
								{
									// Build a new AdditionalOrderInformationEntry
									var newPreviousEntry = new AdditionalOrderInformationEntry
									{
										Type = template.Type,
										IsMandatory = template.IsMandatory,
										Name = template.Name,
										Id = template.Id,
										OrderUid = currentOrder.Uid,
										Position = template.Position,
										PossibleValues = (template.Type == AdditionalOrderInformationType.Dropdown && template.DefaultValue == null && !template.IsMandatory) ?
											"(" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_PLEASE_SELECT) + ");" + template.PossibleValues :
											template.PossibleValues,
										SelectedValue = template.DefaultValue
									};

									// add to current list.
									currentOrder.AdditionalOrderInformationEntries?.Add(newPreviousEntry);
									// Appended after the shared return-date entry, so it shows
									// after it in the list.
									CurrentAdditionalOrderInfoViewModels.Add(getAdditionalOrderInformationEntryViewModel(newPreviousEntry));
								}
							}
						}

						// The three shared types are left out of the cache because
						// setCurrentAdditionalOrderInfos inserts the shared instances again on
						// every display.
						labsAdditionalInfos[companyId] = CurrentAdditionalOrderInfoViewModels
							.Where(vm => vm.Type != AdditionalOrderInformationType.AdditionalInstructions &&
								vm.Type != AdditionalOrderInformationType.DeliveryDate &&
								vm.Type != AdditionalOrderInformationType.DeliveryTime).ToList();
					}
				}
				else
				{
					await setCurrentAdditionalOrderInfos(labsAdditionalInfos[companyId], false);
				}
			}

			// The instructions entry stays selected only if it was selected before the switch; any
			// other case, including no selection, selects the return date.
			if (previouslySelectedAdditionalOrderInfo == null || !previouslySelectedAdditionalOrderInfo.Equals(additionalInstructionsViewModel))
			{
				SelectAdditionalInfoEntry(deliveryDateTimeViewModel);
			}
			else
			{
				SelectAdditionalInfoEntry(additionalInstructionsViewModel);
			}

			await ValidateOrderDataAsync();
		}

		/// <summary>
		/// Overwrites the lab's cache with the entries now shown, minus the three shared types;
		/// used after building the list from the order's own saved entries.
		/// </summary>
		private void updateLabsAdditionalInfos(Guid companyUid)
		{
			labsAdditionalInfos[companyUid] = CurrentAdditionalOrderInfoViewModels
							.Where(vm => vm.Type != AdditionalOrderInformationType.AdditionalInstructions &&
								vm.Type != AdditionalOrderInformationType.DeliveryDate &&
								vm.Type != AdditionalOrderInformationType.DeliveryTime).ToList();
		}

		/// <summary>
		/// Rebuilds the visible list from vmList. The passed list is modified: instructions go in
		/// at index 0 and return date and time at the end when absent, and this also happens to a
		/// list taken from labsAdditionalInfos. infosOfOrder tells the shared view models to reload
		/// their values from the order. SingleOrDefault throws if the list holds two entries of one
		/// of these types.
		/// </summary>
		private async Task setCurrentAdditionalOrderInfos(List<AdditionalOrderInformationEntryViewModel> vmList, bool infosOfOrder)
		{
			CurrentAdditionalOrderInfoViewModels.Clear();

			if (vmList == null)
			{
				vmList = new List<AdditionalOrderInformationEntryViewModel>();
			}

			updateAdditionalInstructions(vmList, infosOfOrder);

			// Inserted only when absent, so a cached list that already received the shared
			// instance on an earlier display does not get it twice.
			if (vmList.SingleOrDefault(o => o.Type.Equals(AdditionalOrderInformationType.AdditionalInstructions)) == null)
			{
				vmList.Insert(0, additionalInstructionsViewModel);
			}

			if (vmList.SingleOrDefault(o => o.Type.Equals(AdditionalOrderInformationType.DeliveryDate)) == null)
			{
				// The return date takes the current count as position. Example: instructions plus
				// three template entries give count 4, so the date gets 4 and the time 5.
				await updateOrCreateDeliveryDateTimeViewModel(vmList.Count, infosOfOrder);

				vmList.Insert(vmList.Count, deliveryDateTimeViewModel);
			}

			if (vmList.SingleOrDefault(o => o.Type.Equals(AdditionalOrderInformationType.DeliveryTime)) == null)
			{
				// The separate time entry is only shown outside the MetroLight style, where the
				// date entry does not carry it.
				if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight)
				{
					vmList.Insert(vmList.Count, deliveryTimeViewModel);
				}
			}

			// A new collection is assigned instead of refilling the cleared one, so bindings
			// receive the finished list in one change.
			CurrentAdditionalOrderInfoViewModels = new ObservableCollection<AdditionalOrderInformationEntryViewModel>(vmList);
		}

		/// <summary>
		/// Sorts the order's entries by Position and maps them to view models; null input returns
		/// null. Return-date and return-time entries map onto the shared view models; the
		/// instructions entry adds nothing here, since setCurrentAdditionalOrderInfos inserts the
		/// shared instructions view model later. In MetroLight a stored time entry becomes an
		/// ordinary view model.
		/// </summary>
		private async Task<List<AdditionalOrderInformationEntryViewModel>> createViewModelListFromEntryList(List<AdditionalOrderInformationEntry> aoiList)
		{
			if (aoiList != null)
			{
				aoiList = aoiList.OrderBy(o => o.Position).ToList();

				var vmList = new List<AdditionalOrderInformationEntryViewModel>();

				foreach (AdditionalOrderInformationEntry entry in aoiList)
				{
					if (entry.Type == AdditionalOrderInformationType.DeliveryDate)
					{
						await updateOrCreateDeliveryDateTimeViewModel(entry.Position, false);

						vmList.Add(deliveryDateTimeViewModel);
						continue;
					}
					else if (entry.Type == AdditionalOrderInformationType.AdditionalInstructions)
					{
						// Only the entries already placed before the instructions entry in
						// position order take part in the mandatory check at this point.
						checkIfAdditionalInstructionsAreMandatory(vmList);

						updateOrCreateAdditionalInstructionsViewModel(false);

						continue;
					}
					else if (entry.Type == AdditionalOrderInformationType.DeliveryTime && LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight)
					{
						// The shared date and time view models are positioned from the date, one
						// below the time's own position.
						await updateOrCreateDeliveryDateTimeViewModel(entry.Position - 1, false);

						vmList.Add(deliveryTimeViewModel);
						continue;
					}
					vmList.Add(getAdditionalOrderInformationEntryViewModel(entry));
				}

				return vmList;
			}

			return null;
		}

		/// <summary>
		/// Builds the instructions view model once from the order's Instruction, using the current
		/// header as name and id. Later calls change it only when setNewOrder is true, reloading
		/// text, mandatory flag and caption.
		/// </summary>
		private void updateOrCreateAdditionalInstructionsViewModel(bool setNewOrder)
		{
			if (additionalInstructionsViewModel == null)
			{
				var entry = new AdditionalOrderInformationEntry
				{
					Type = AdditionalOrderInformationType.AdditionalInstructions,
					Name = AdditionalInstructionsHeader,
					Id = AdditionalInstructionsHeader,
					SelectedValue = CurrentOrder.Instruction,
					IsMandatory = additionalInstructionsAreMandatory,
					Position = 0
				};
				additionalInstructionsViewModel = getAdditionalOrderInformationEntryViewModel(entry);
			}
			else
			{
				if (setNewOrder)
				{
					additionalInstructionsViewModel.UpdateSelectedValue(CurrentOrder.Instruction);
					additionalInstructionsViewModel.IsMandatory = additionalInstructionsAreMandatory;
					additionalInstructionsViewModel.MainText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ARTIKEL);
				}
			}
		}

		/// <summary>
		/// Turns lab templates into new entries with their default values and adds a leading
		/// "please select" option to optional dropdowns without a default; for example "A;B"
		/// becomes "(&lt;label&gt;);A;B". false keeps the shared view models as they are. aoitList
		/// must not be null.
		/// </summary>
		private async Task setCurrentAdditionalOrderInfos(List<AdditionalOrderInformationTemplate> aoitList)
		{
			var tmpList = new List<AdditionalOrderInformationEntryViewModel>();

			aoitList.Select(o => new AdditionalOrderInformationEntry
			{
				Type = o.Type,
				IsMandatory = o.IsMandatory,
				Name = o.Name,
				Id = o.Id,
				OrderUid = currentOrder.Uid,
				Position = o.Position,
				PossibleValues = (o.Type == AdditionalOrderInformationType.Dropdown && o.DefaultValue == null && !o.IsMandatory) ?
											"(" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_PLEASE_SELECT) + ");" + o.PossibleValues :
										o.PossibleValues,
				SelectedValue = o.DefaultValue,
			}).ToList().ForEach(o => tmpList.Add(getAdditionalOrderInformationEntryViewModel(o)));

			await setCurrentAdditionalOrderInfos(tmpList, false);
			SelectAdditionalInfoEntry(deliveryDateTimeViewModel);
		}

		/// <summary>
		/// The mandatory flag is copied again at the end because the update branch above only
		/// touches it when setNewOrder is true.
		/// </summary>
		protected virtual void updateAdditionalInstructions(List<AdditionalOrderInformationEntryViewModel> vmList, bool setNewOrder)
		{
			checkIfAdditionalInstructionsAreMandatory(vmList);
			updateOrCreateAdditionalInstructionsViewModel(setNewOrder);

			additionalInstructionsViewModel.IsMandatory = additionalInstructionsAreMandatory;
		}

		/// <summary>
		/// The first call creates the return-date view model, showing the long date, " / " and
		/// either the short time or the "time not mandatory" label, and an empty value when there
		/// is no return date. For a redirect the original order's return date and time flag are
		/// passed in as the limit that checkTimeValue enforces. Later calls reload values only when
		/// setNewOrder is true, but always reset caption and positions.
		/// </summary>
		protected virtual async Task updateOrCreateDeliveryDateTimeViewModel(int position, bool setNewOrder)
		{
			if (deliveryDateTimeViewModel == null)
			{
				// Dates and times are formatted with the patterns of the base's current culture.
				CultureInfo culture = new CultureInfo(CurrentCulture);
				var selectedTimeString = CurrentOrder.ReturnTimeIsMandatory ? CurrentOrder.ReturnDate?.ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat) :
				PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_TIME_MANDATORY_NO);

				var entry = new AdditionalOrderInformationEntry
				{
					Type = AdditionalOrderInformationType.DeliveryDate,
					Name = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_RETURN_DATE),
					Id = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_RETURN_DATE),
					Position = position,
					SelectedValue = CurrentOrder.ReturnDate == null ? string.Empty : CurrentOrder.ReturnDate.Value.ToString(culture.DateTimeFormat.LongDatePattern, culture.DateTimeFormat)
					+ " / " + selectedTimeString,
					IsMandatory = true,
				};
				deliveryDateTimeViewModel = getDateTimeViewModel(entry);

				if (CurrentOrder.OriginalOrderUid != null)
				{
					var origOrder = await getOrderAsync(CurrentOrder.OriginalOrderUid.Value);
					deliveryDateTimeViewModel.Initialize(CurrentOrder.ReturnDate, CurrentOrder.ReturnTimeIsMandatory, origOrder.ReturnDate, origOrder.ReturnTimeIsMandatory);
				}
				else
				{
					deliveryDateTimeViewModel.Initialize(CurrentOrder.ReturnDate, CurrentOrder.ReturnTimeIsMandatory, null, false);
				}

				if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight)
				{
					// The time entry is created only outside MetroLight and always directly after
					// the date.
					var timeEntry = new AdditionalOrderInformationEntry
					{
						Type = AdditionalOrderInformationType.DeliveryTime,
						Name = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_RETURN_TIME),
						Id = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_RETURN_TIME),
						Position = position + 1,
						SelectedValue = CurrentOrder.ReturnDate == null ? PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_TIME_MANDATORY_NO) : selectedTimeString,
						IsMandatory = true,
					};
					deliveryTimeViewModel = getTimeViewModel(timeEntry);
					deliveryTimeViewModel.Initialize(CurrentOrder.ReturnDate, CurrentOrder.ReturnTimeIsMandatory);
				}
			}
			else
			{
				if (setNewOrder)
				{
					if (CurrentOrder.OriginalOrderUid == null)
					{
						deliveryDateTimeViewModel.Initialize(CurrentOrder.ReturnDate, CurrentOrder.ReturnTimeIsMandatory, null, false);
					}
					else
					{
						var origOrder = await getOrderAsync(CurrentOrder.OriginalOrderUid.Value);
						deliveryDateTimeViewModel.Initialize(CurrentOrder.ReturnDate, CurrentOrder.ReturnTimeIsMandatory, origOrder.ReturnDate, origOrder.ReturnTimeIsMandatory);
					}
				}

				deliveryDateTimeViewModel.MainText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_RETURN_DATE_TIME);
				deliveryDateTimeViewModel.Position = position;

				if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight)
				{
					if (setNewOrder)
					{
						deliveryTimeViewModel.Initialize(CurrentOrder.ReturnDate, CurrentOrder.ReturnTimeIsMandatory);
					}
					deliveryTimeViewModel.Position = position + 1;
				}
			}
		}

		/// <summary>
		/// Builds view models from the order's own saved entries; true makes the shared view models
		/// reload from the order. A null list ends up as just the shared entries.
		/// </summary>
		protected virtual async Task setCurrentAdditionalOrderInfos(List<AdditionalOrderInformationEntry> aoiList)
		{
			var verifiedList = await createViewModelListFromEntryList(aoiList);

			await setCurrentAdditionalOrderInfos(verifiedList, true);
			SelectAdditionalInfoEntry(deliveryDateTimeViewModel);
		}

		/// <summary>
		/// Appends "   [" + mandatory label + "]" to a header while its value is missing, unless
		/// the style is MetroLight or the order is a redirect. A locked lab always shows the locked
		/// caption.
		/// </summary>
		protected virtual void updateHeaders(bool isRedirected = false)
		{
			if (SelectedGender.Equals(default(char)) && LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight && !isRedirected)
			{
				GenderHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_PATIENTS_GENDER) +
								"   [" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_MANDOTORY) + "]";
			}
			else
			{
				GenderHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_PATIENTS_GENDER);
			}

			if (string.IsNullOrWhiteSpace(SelectedInsuranceType) && LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight && !isRedirected)
			{
				InsuranceTypeHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_INSURANCE_TYPE) +
										   "   [" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_MANDOTORY) + "]";
			}
			else
			{
				InsuranceTypeHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_INSURANCE_TYPE);
			}

			if (LabLock)
			{
				LabHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_CONTRACTOR_LOCKED);
			}
			else
			{
				if (SelectedReceiver == null && LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight)
				{
					LabHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_LAB) +
									"   [" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_MANDOTORY) + "]";
				}
				else
				{
					LabHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LABEL_LAB);
				}
			}
		}

		/// <summary>
		/// Runs synchronously up to the fetch. Icons are cached in the client temp directory as
		/// "&lt;Uid&gt;.png", or "&lt;Uid&gt;_flat.png" in MetroLight, which asks the server for
		/// the flat variant and has no default avatar. A cached file is loaded directly; otherwise
		/// the bytes are fetched on a worker thread and applied in a continuation.
		/// </summary>
		protected virtual void getSpecialLabIconAsync(Company receiver)
		{
			DirectoryHelper.CheckPortalClientTempDirectory(runtimeData);
			string tmpDirectoryPath = DirectoryHelper.GetPortalClientTempDirectory(runtimeData);

			string fileName = Path.Combine(tmpDirectoryPath, string.Format("{0}.png", receiver.Uid));
			bool useFlatIcon = false;

			var defaultLabImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalChat_AvatarCompany);

			if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.MetroLight)
			{
				defaultLabImage = null;
				fileName = Path.Combine(tmpDirectoryPath, string.Format(string.Format("{0}_flat.png", receiver.Uid), receiver.Uid));
				useFlatIcon = true;
			}

			if (System.IO.File.Exists(fileName))
			{
				BitmapImage img = new BitmapImage(new Uri(fileName));
				setReceiverIcon(receiver, img, false);
			}
			else
			{
				GetReceiverIconResult getReceiverIconResult = new GetReceiverIconResult();

				// The fetch catches its own errors, so the continuation always runs and finds the
				// result still empty when the call failed.
				Task.Run(async () =>
				{
					try
					{
						getReceiverIconResult = await orderData.GetReceiverIconAsync(receiver.Uid, useFlatIcon);
					}
					catch (Exception ex)
					{
						messageHandler.HandleException(ex, false, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
							PortalClientResourceManager.SiEStringResource.ERROR_ORDERDATA_RECEIVER_ICON,
							PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION,
							true, true, LogType.Error, "", false);
					}
				}).ContinueWith((assignThumbnailPreview) =>
				{
					// The continuation runs on the synchronization context captured when this
					// method was called, which is where the company image is set.
					if (getReceiverIconResult.Status == GetLabIconResultCode.GetLabIconSuccessful)
					{
						using (var mem = new MemoryStream(getReceiverIconResult.Icon))
						{
							var img = new BitmapImage();

							img.BeginInit();
							// OnLoad decodes the stream inside EndInit, so the MemoryStream can be
							// disposed when the using block ends; Freeze makes the image usable
							// from other threads.
							img.CacheOption = BitmapCacheOption.OnLoad;
							img.StreamSource = mem;
							img.EndInit();
							img.Freeze();

							setReceiverIcon(receiver, img, true, fileName);
						}
					}
					else
					{
						setReceiverIcon(receiver, defaultLabImage, false);
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		/// <summary>
		/// Registers the file on the server first; only then is the content streamed, with the
		/// file's own cancellation token, and the file added to the order. A failed upload is
		/// reported and leaves the file's view models in place without adding it to the order.
		/// </summary>
		protected virtual async Task addAdditionalFileAsync(File file)
		{
			var removeOutboxResult = new AddFileResult();
			try
			{
				removeOutboxResult = await fileTransferData.AddAdditionalFileAsync(currentOrder, file);
			}
			catch (Exception ex)
			{
				messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE, PortalClientResourceManager.SiEStringResource.ERROR_ADDITIONAL_FILE_ADD,
								PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
			}

			if (removeOutboxResult.Status == AddFileResultCode.AddFileSuccessful)
			{
				try
				{
					await streamingFileTransferData.UploadFileAsync(file, currentOrder, file.CancellationTokenSource.Token);

					currentOrder.AdditionalFiles.Add(file);

					// Makes WPF re-query CanExecute, so commands such as delete, which depend on
					// the file state, refresh after the upload.
					await invalidateRequeryInDispatcher();
				}
				catch (Exception ex)
				{
					messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE, PortalClientResourceManager.SiEStringResource.ERROR_ADDITIONAL_FILE_UPLOAD,
								PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
				}
			}
			else
			{
				// Safari Workaround -> Remove File from List if it was not added on Servers Order
				var fileViewModel = AdditionalFileViewModels.FirstOrDefault(x => x.File == file);

				if (fileViewModel != null)
				{
					AdditionalFileViewModels.Remove(fileViewModel);
					AdditionalFileListViewModels.Remove(AdditionalFileListViewModels.FirstOrDefault(f => f.FileViewModel.Equals(fileViewModel)));
				}
			}
		}

		protected virtual void dispose(bool disposing)
		{
			// Removes the two handlers added in the constructor.
			if (disposing)
			{
				messageCenter.FavoriteLabsListUpdated -= onFavoriteLabsChanged;
				messageCenter.ExternalCredentialsSet -= onExternalCredentialsSet;
			}
		}

		/// <summary>
		/// Posts CommandManager.InvalidateRequerySuggested to the dispatcher and awaits its run.
		/// </summary>
		protected virtual async Task invalidateRequeryInDispatcher()
		{
			await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(CommandManager.InvalidateRequerySuggested));
		}

		protected virtual async Task checkInsuranceOptionsAsync()
		{
			try
			{
				// On failure the property keeps its previous value.
				IsPatientInsuranceSelectable = await portalClientData.FunctionEnabledAsync(insuranceFunctionName);
			}
			catch (Exception ex)
			{
				messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
					PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_POOL_INTERMATT_GERMAN_MODEL2,
					PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
			}
		}

		/// <summary>
		/// Reloads the favourite labs. On a failed call both lists stay as they were. On success
		/// each external partner is checked against the server, one call at a time, and the lists
		/// are rebuilt only when an order is set. A lab lock then selects the first lab of the
		/// response, replacing whatever showReceiverSelectList chose.
		/// </summary>
		protected virtual async Task initFavouriteReceiverListAsync(List<Guid> addedLabIds = null)
		{
			GetFavoriteReceiversSelectListResult result = new GetFavoriteReceiversSelectListResult();

			try
			{
				result = await orderData.GetFavoriteReceiversSelectListAsync();
			}
			catch (Exception ex)
			{
				messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
					PortalClientResourceManager.SiEStringResource.ERROR_ORDERVM_FAVORITELABLIST,
					PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
			}

			if (result.Status == GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful)
			{
				FavouriteReceiverList.Clear();
				FavouriteContractorList.Clear();

				foreach (ExternalPartner partner in result.ReceiverList.Where(x => x.ExternalPartner != null).Select(x => x.ExternalPartner))
				{
					// Without an order every external partner is marked invalid, and
					// CanSelectFavoriteReceiver then refuses it.
					partner.ValidForOrder = currentOrder != null && await orderData.ValidateOrderForPartnerAsync(currentOrder.Uid, partner.InternalPartnerName);
					// Linking is allowed when any of the user's workflow strings contains the
					// partner's internal name.
					partner.UserAllowedToLink = runtimeData.UserWorkflows.Any(x => x.Contains(partner.InternalPartnerName));
				}

				// After login there is a new Order == null and therefore setting the receiversList to initial state.
				if (currentOrder != null)
				{
					await showReceiverSelectList(result, addedLabIds);
				}

				LabLock = result.LabLock;
				if (LabLock && result.ReceiverList.Count > 0)
				{
					await SelectReceiverAsync(result.ReceiverList.First());
				}
			}
		}

		/// <summary>
		/// Called with the ids of labs just added, so the last of them can become the selection.
		/// </summary>
		protected virtual async void onFavoriteLabsChanged(List<Guid> addedLabIds)
		{
			await initFavouriteReceiverListAsync(addedLabIds);
		}

		/// <summary>
		/// New external credentials can change partner validity, so the whole list is reloaded
		/// without added ids.
		/// </summary>
		protected virtual async void onExternalCredentialsSet()
		{
			await initFavouriteReceiverListAsync(null);
		}

		/// <summary>
		/// Chooses the lab to select, then fills both lists with that lab first and the rest sorted
		/// by name. Without added ids the first match wins: server-preselected external lab,
		/// tmpSelectedLab if still listed, the order's contractor when the order is not a redirect
		/// or is in the cart, then the user's last selected lab if listed.
		/// </summary>
		protected virtual async Task showReceiverSelectList(GetFavoriteReceiversSelectListResult result, List<Guid> addedLabIds)
		{
			Guid receiverIdToSelect = Guid.Empty;

			// A newly added favourite is taken when it can be selected; otherwise the current
			// selection stays. Without a current selection no lab is chosen on that path.
			if (addedLabIds != null && addedLabIds.Any())
			{
				// The lab is null when the id is not in the response; CanSelectFavoriteReceiver
				// returns true for null, so the id is still taken and resolved further down.
				// Example: ids [A, B] with B selectable gives B.
				var lab = result.ReceiverList.Find(l => l.Uid.Equals(addedLabIds.Last()));
				receiverIdToSelect = CanSelectFavoriteReceiver(lab) ?
											addedLabIds.Last() :
											(SelectedReceiver?.Uid ?? Guid.Empty);
			}
			else
			{
				// First we check if a preselected favorite lab was set by the server. 
				// This could be used as a default fallback if we receive an empty response from the server.
				if (currentOrder.PreselectedExternalFavoriteLabId != Guid.Empty)
				{
					Company preselectedFavoriteLabs = result.ReceiverList.FirstOrDefault(x => x.ExternalUid == currentOrder.PreselectedExternalFavoriteLabId);

					if (preselectedFavoriteLabs != null)
					{
						// Presume we got a favorite lab which matches the ExternalUid.
						receiverIdToSelect = preselectedFavoriteLabs.Uid;
					}
				}

				if (receiverIdToSelect == Guid.Empty)
				{
					if (tmpSelectedLab != Guid.Empty && result.ReceiverList.Select(x => x.Uid).ToList().Contains(tmpSelectedLab))
					{
						receiverIdToSelect = tmpSelectedLab;
					}
					else if (currentOrder.Contractor != null &&
						(currentOrder.OriginalOrderUid == null || currentOrder.State == OrderState.InCart))
					{
						// Gets the Previous Users Contractor
						receiverIdToSelect = currentOrder.Contractor.Uid;
					}
					else
					{
						// Selects the current users last added lab from the dropdown menu
						var idList = result.ReceiverList.Select(x => x.Uid);

						if (runtimeData.User.LastSelectedFavoriteReceiverId != null &&
							runtimeData.User.LastSelectedFavoriteReceiverId != Guid.Empty &&
							idList.Contains(runtimeData.User.LastSelectedFavoriteReceiverId.Value))
						{
							receiverIdToSelect = runtimeData.User.LastSelectedFavoriteReceiverId.Value;
						}
					}
				}
			}

			Company receiverToSelect = null;

			if (receiverIdToSelect != Guid.Empty)
			{
				// A chosen id missing from the response is looked up as a company, but only when
				// the order already has a contractor; otherwise nothing is selected.
				var receiver = result.ReceiverList.Find(l => l.Uid.Equals(receiverIdToSelect));
				if (receiver != null)
				{
					receiverToSelect = receiver;
				}
				else
				{
					// The previous or preselected lab was not in the response of the favorite labs list.
					// This is possible because there may be an "Admin recommended lab"
					// or the previously selected lab was removed from the list in the meantime by an admin.
					if (currentOrder.Contractor != null)
					{
						// check if it's the admin preselected lab
						var getReceiverResult = new GetCompanyResult();

						try
						{
							getReceiverResult = await _companyData.GetCompanyByIdAsync(receiverIdToSelect);
						}
						catch (Exception ex)
						{
							messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
							PortalClientResourceManager.SiEStringResource.ERROR_ORDERVM_PREVIOUS_ADMIN_PRESELECTED_LAB,
							PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
						}

						if (getReceiverResult.Status == GetCompanyResultCode.GetCompanySuccessful)
						{
							receiverToSelect = getReceiverResult.Company;
						}
					}
				}
			}

			if (receiverToSelect != null)
			{
				// The icon is loaded or fetched for each lab as it is added to the lists.
				getSpecialLabIconAsync(receiverToSelect);
				// Insert the selected receivers at 0 and update which one was selected in the list.
				FavouriteReceiverList.Add(receiverToSelect);
				FavouriteContractorList.Add(getContractorViewModel(receiverToSelect));
			}

			// Runs even when nothing was found, which clears the selection and shows only the
			// shared entries.
			await doSelectReceiverAsync(receiverToSelect);

			foreach (Company overflowReceiver in result.ReceiverList.OrderBy(l => l.Name))
			{
				// Use the previously updated receiver or selectedReceiver if none was selected.
				var receiver = (overflowReceiver.Uid.Equals(receiverIdToSelect));
				if (!receiver)
				{
					getSpecialLabIconAsync(overflowReceiver);
					FavouriteReceiverList.Add(overflowReceiver);
					FavouriteContractorList.Add(getContractorViewModel(overflowReceiver));
				}
			}
		}

		/// <summary>
		/// An unusable lab is turned into a deselect instead of being selected.
		/// </summary>
		protected virtual async Task doSelectReceiverAsync(Company receiverToSelect)
		{
			if (CanSelectFavoriteReceiver(receiverToSelect))
			{
				await SelectReceiverAsync(receiverToSelect);
			}
			else
			{
				await SelectReceiverAsync(null);
			}
		}

		protected AdditionalFileViewModel getAdditionalFileViewModel(File file)
		{
			// Each file view model gets this view model's OpenFileRequested handler.
			return new AdditionalFileViewModel(runtimeData, messageHandler, streamingFileTransferData)
			{
				File = file,
				OpenFileRequested = OpenFileRequested
			};
		}

		protected AdditionalFileListViewModel getAdditionalFileListViewModel(AdditionalFileViewModel viewModel)
		{
			// List items share this view model's select, show and delete commands.
			return new AdditionalFileListViewModel(viewModel, AdditionalFilesListboxSelectionCommand,
				ShowAdditionalFileCommand, DeleteAdditionalFileCommand);
		}

		protected ContractorViewModel getContractorViewModel(Company contractor)
		{
			return new ContractorViewModel(contractor, SelectLabCommand, ValidateConnectionCommand);
		}

		protected AdditionalOrderInformationEntryViewModel getAdditionalOrderInformationEntryViewModel(AdditionalOrderInformationEntry entry)
		{
			return new AdditionalOrderInformationEntryViewModel(entry, SelectAdditionalOrderInfoCommand, AdditionalDataChangedCommand, true);
		}
		protected DateTimeViewModel getDateTimeViewModel(AdditionalOrderInformationEntry entry)
		{
			// Date and time entries validate chosen times through checkTimeValue and use
			// DefaultTime when no time is set.
			return new DateTimeViewModel(runtimeData, messageHandler, entry, SelectAdditionalOrderInfoCommand, AdditionalDataChangedCommand, DefaultTime,
											new Func<object, object>(checkTimeValue), true);
		}

		protected TimeViewModel getTimeViewModel(AdditionalOrderInformationEntry entry)
		{
			return new TimeViewModel(runtimeData, entry, SelectAdditionalOrderInfoCommand, AdditionalDataChangedCommand, new Func<object, object>(checkTimeValue), DefaultTime, true);
		}

		/// <summary>
		/// InformationUid becomes Uid, so saving the entry refers to the existing server record.
		/// </summary>
		protected AdditionalOrderInformationEntry getAddditionalOrderInformationFromViewModel(AdditionalOrderInformationEntryViewModel viewModel)
		{
			return new AdditionalOrderInformationEntry
			{
				IsMandatory = viewModel.IsMandatory,
				Name = viewModel.Name,
				Id = viewModel.Id,
				OrderUid = viewModel.OrderUid,
				Position = viewModel.Position,
				PossibleValues = viewModel.PossibleValues,
				SelectedValue = viewModel.SelectedValue,
				Type = viewModel.Type,
				Uid = viewModel.InformationUid
			};
		}

		/// <summary>
		/// For orders not in the cart, checking needs valid data, a running or done order upload
		/// and no file upload in progress, and submitting needs valid data, a finished order upload
		/// and no file upload in progress. Example: valid data with the upload still running
		/// enables checking and disables submitting. In the cart both follow dataIsValid alone;
		/// other states request nothing.
		/// </summary>
		protected virtual async Task setStepMenuOnValidation()
		{
			if (currentOrder.State == OrderState.NotInCart)
			{
				var dataIsValidUploading = dataIsValid && orderUploading && !additionalFilesUploading;
				var dataIsValidUploaded = dataIsValid && orderUploaded && !additionalFilesUploading;

				await requestStateMachineActionAsync(dataIsValidUploading ?
							StateMachineActionRequest.EnableCheckRestorationData :
							StateMachineActionRequest.DisableCheckRestorationData);

				await requestStateMachineActionAsync(dataIsValidUploaded ?
							StateMachineActionRequest.EnableSubmitOrder :
							StateMachineActionRequest.DisableSubmitOrder);
			}
			else if (currentOrder.State == OrderState.InCart)
			{
				await requestStateMachineActionAsync(dataIsValid ?
							StateMachineActionRequest.EnableCheckRestorationData :
							StateMachineActionRequest.DisableCheckRestorationData);

				await requestStateMachineActionAsync(dataIsValid ?
							StateMachineActionRequest.EnableSubmitOrder :
							StateMachineActionRequest.DisableSubmitOrder);
			}
			else if (currentOrder.State == OrderState.NotInCart)
			{
				await requestStateMachineActionAsync(dataIsValid ?
							StateMachineActionRequest.EnableCheckRestorationData :
							StateMachineActionRequest.DisableCheckRestorationData);
			}
		}

		/// <summary>
		/// value must be a TimeSpan or a boxed double of minutes, and the result has the same form.
		/// When the original order has a mandatory return time and the new date plus time is later,
		/// the user is asked; on "No" the time becomes the original time of day and a later date
		/// becomes the original date. Example: 960.0 minutes (16:00) against an original 14:00 on
		/// the same day returns 840.0 after "No".
		/// </summary>
		protected object checkTimeValue(object value)
		{
			var minute = false;
			TimeSpan time;

			if (value is TimeSpan)
			{
				time = (TimeSpan)value;
			}
			else
			{
				time = TimeSpan.FromMinutes((double)value);
				minute = true;
			}

			if (deliveryDateTimeViewModel.OriginalReturnDate != null && deliveryDateTimeViewModel.OriginalReturnTimeMandatory)
			{
				var tempDateTime = deliveryDateTimeViewModel.DeliveryDate?.Add(time);

				if (tempDateTime > deliveryDateTimeViewModel.OriginalReturnDate)
				{
					if (!messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_TITLE),
						string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ORDER_INVALID_DATE),
											  deliveryDateTimeViewModel.DeliveryDate?.Add(time), deliveryDateTimeViewModel.OriginalReturnDate)))
					{
						time = deliveryDateTimeViewModel.OriginalReturnDate.Value.TimeOfDay;

						if (deliveryDateTimeViewModel.DeliveryDate > deliveryDateTimeViewModel.OriginalReturnDate.Value.Date)
						{
							deliveryDateTimeViewModel.UpdateDateWithoutCheck(deliveryDateTimeViewModel.OriginalReturnDate.Value.Date);
						}
					}
				}
			}

			if (minute)
			{
				return time.TotalMinutes;
			}

			return time;
		}
		#endregion Private Methods

		#region Interface Methods



		/// <summary>
		/// Returns true only when there were changes, the user chose to save them and
		/// UpdateOrderAsync ran.
		/// </summary>
		public virtual async Task<bool> HandlePossibleChangesOnExitAsync()
		{
			var returnTrue = false;
			if (HasPendingChanges &&
					messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_TITLE),
						PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_DATA_CHANGED_ORDER)))
			{
				await UpdateOrderAsync();
				returnTrue = true;
			}

			return returnTrue;
		}

		/// <summary>
		/// Anything that is not a Company, null included, counts as selectable. A Company needs a
		/// valid connection, a Uid different from the original order's purchaser, and, if it has an
		/// external partner, that partner marked valid for the order.
		/// </summary>
		public virtual bool CanSelectFavoriteReceiver(object parameter)
		{
			var tmpCompany = parameter as Company;
			if (tmpCompany != null)
			{
				return tmpCompany.IsConnectionStatusValid &&
						tmpCompany.Uid != purchaserOfOriginalOrder?.Uid &&
						(tmpCompany.ExternalPartner == null || tmpCompany.ExternalPartner.ValidForOrder);
			}
			return true;
		}

		public bool CanDeleteAdditionalFile(object parameter)
		{
			// Deletion needs a file that is neither downloading nor uploading.
			return (parameter as AdditionalFileViewModel)?.File != null &&
					(((AdditionalFileViewModel)parameter).File.CurrentFileState != FileState.Downloading &&
					((AdditionalFileViewModel)parameter).File.CurrentFileState != FileState.Uploading);
		}

		public bool CanCancelFileDownload(object parameter)
		{
			var returnValue = false;
			if (parameter is File)
			{
				// Only a File that is currently downloading can have its download cancelled.
				returnValue = ((File)parameter).CurrentFileState == FileState.Downloading;
			}
			return returnValue;
		}
		public bool CanShowAdditionalFile(object parameter)
		{
			var returnValue = false;
			if (parameter is AdditionalFileViewModel)
			{
				// The file view model decides itself, receiving itself as the parameter.
				returnValue = ((AdditionalFileViewModel)parameter).CanShowAdditionalFile(parameter);
			}
			return returnValue;
		}


		/// <summary>
		/// Called when an entry's data changes. An entry turning invalid while the data counted as
		/// valid only lowers dataIsValid and updates the steps; one turning valid while the data
		/// was invalid runs a full validation. Afterwards the date and time view models are kept in
		/// step with deliveryDateTime.
		/// </summary>
		public virtual async Task AdditionalDataChangedAsync(object changedInfo)
		{
			var changedViewModel = changedInfo as AdditionalOrderInformationEntryViewModel;

			if (changedViewModel != null)
			{
				if (!changedViewModel.DataIsValid && dataIsValid)
				{
					dataIsValid = false;
					await setStepMenuOnValidation();
				}
				else if (changedViewModel.DataIsValid && !dataIsValid)
				{
					await ValidateOrderDataAsync();
				}

				var dateVm = changedViewModel as DateTimeViewModel;
				var timeVm = changedViewModel as TimeViewModel;

				if (dateVm != null)
				{
					if (dateVm.DeliveryDate != null)
					{
						// Date part of the chosen date plus the date view model's time; the time
						// view model is then updated without running checkTimeValue again.
						deliveryDateTime = dateVm.DeliveryDate?.Date.Add(dateVm.DeliveryTime);

						if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.MetroLight)
						{
							deliveryTimeViewModel.UpdateTimeWithoutCheck(deliveryDateTime == null ? DefaultTime : deliveryDateTime.Value.TimeOfDay);
						}
					}
					else
					{
						deliveryDateTime = null;
						// A cleared date empties deliveryDateTime and shows a single space as the
						// value.
						dateVm.SelectedValue = " ";
					}
				}
				else if (timeVm != null)
				{
					// Replaces only the time of day; with no date chosen deliveryDateTime stays
					// null and the date view model falls back to DefaultTime.
					deliveryDateTime = deliveryDateTime?.Date.Add(TimeSpan.FromMinutes(timeVm.DeliveryTimeMinutes));
					deliveryDateTimeViewModel.UpdateTimeWithoutCheck(deliveryDateTime == null ? DefaultTime : deliveryDateTime.Value.TimeOfDay);

					// Example: 420 minutes equals 07:00, so the return time is not mandatory; 480
					// minutes makes it mandatory.
					deliveryDateTimeViewModel.ReturnTimeMandatory = timeVm.DeliveryTimeMinutes.CompareTo(DefaultTime.TotalMinutes) != 0;
				}
			}
		}

		/// <summary>
		/// A receiver is valid when one is selected or the order has a contractor with a non-empty
		/// Uid. Gender and, when insurance is selectable, insurance are required except for
		/// redirects. An empty entry list counts as valid, and a pending patient id makes
		/// everything invalid. currentOrder must be set.
		/// </summary>
		public virtual async Task ValidateOrderDataAsync()
		{
			dataIsValid = false;

			var receiverSelectionIsValid = SelectedReceiver != null || (currentOrder.Contractor != null && currentOrder.Contractor.Uid != Guid.Empty);
			var patientIsValid = !SelectedGender.Equals(default(char)) || currentOrder.OriginalOrderUid != null;
			var isInsuranceValid = true;

			if (IsPatientInsuranceSelectable)
			{
				if (currentOrder.OriginalOrderUid == null)
				{
					isInsuranceValid = !string.IsNullOrWhiteSpace(SelectedInsuranceType);
				}
			}
			var isAdditionalInformationEntriesValid = true;
			if (CurrentAdditionalOrderInfoViewModels != null && CurrentAdditionalOrderInfoViewModels.Count > 0)
			{
				isAdditionalInformationEntriesValid = CurrentAdditionalOrderInfoViewModels.All(vm => vm.DataIsValid);
			}

			dataIsValid = receiverSelectionIsValid && patientIsValid && isInsuranceValid && isAdditionalInformationEntriesValid &&
						  PatientIdInputNeeded == false;
			await setStepMenuOnValidation();
		}

		/// <summary>
		/// Selects the SelectedItem in the LabList. If null is provided no item is selected.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public virtual async Task SelectReceiverAsync(object parameter)
		{
			Company receiver = parameter as Company;

			// It's null then deselect the Dropdown Values
			if (parameter == null || (receiver != null && !CanSelectFavoriteReceiver(receiver)))
			{
				SelectedReceiver = null;

				await setAdditionalInfoTemplateForLab(Guid.Empty);
			}
			else if (receiver != null)
			{
				SelectedReceiver = receiver;

				// Stored on the server only when it differs from the last selected lab, and copied
				// into runtime data only after the server reports success.
				if (receiver.Uid.Equals(runtimeData.User.LastSelectedFavoriteReceiverId) == false)
				{
					var setLabResult = new SetLastSelectedFavoriteLabResult();

					// set as last selected lab
					try
					{
						setLabResult = await userData.SetLastSelectedFavoriteReceiverAsync(receiver.Uid);
					}
					catch (Exception ex)
					{
						messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
										PortalClientResourceManager.SiEStringResource.ERROR_LASTSELECTEDLAB,
										PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
					}

					if (setLabResult.Status == SetLastSelectedFavoriteLabResultCode.SetLastSelectedFavoriteLabSuccesful)
					{
						runtimeData.User.LastSelectedFavoriteReceiverId = receiver.Uid;
					}
				}

				// Add the new template informations if no template yet, null if not in cache.
				await setAdditionalInfoTemplateForLab(SelectedReceiver.Uid);
			}
			else
			{
				// Any other non-null parameter type only logs a warning and changes nothing.
				messageHandler.LogWarn("Parameter not of expected Type Company. Was Type " + parameter.GetType());
			}
		}

		/// <summary>
		/// Copies the bound values into the order and saves it, then saves the lab-specific entries
		/// and reloads the order. Each save failure is reported and the next step still runs.
		/// </summary>
		public virtual async Task UpdateOrderAsync()
		{
			if (SelectedReceiver != null)
			{
				// The contractor changed. Delete the previous stored informations.
				if (currentOrder.Contractor != SelectedReceiver)
				{
					// On a change of contractor every entry the server holds for this order is
					// deleted one by one, since those entries come from the previous lab's
					// templates.
					Order persistedOrder = await getOrderAsync(currentOrder.Uid);

					if (persistedOrder?.AdditionalOrderInformationEntries != null)
					{
						foreach (AdditionalOrderInformationEntry entry in persistedOrder.AdditionalOrderInformationEntries)
						{
							await portalClientData.DeleteAdditionalOrderInformationEntryAsync(entry.Uid);
						}
					}
				}
				currentOrder.Contractor = SelectedReceiver;
			}

			// The time is kept only when the return time is mandatory; otherwise only the date is
			// stored. Example: 15:30 not mandatory stores midnight of that day.
			currentOrder.ReturnDate = deliveryDateTimeViewModel.ReturnTimeMandatory ? deliveryDateTime : deliveryDateTime?.Date;
			currentOrder.Patient.Gender = SelectedGender;
			currentOrder.Patient.Insurance = SelectedInsuranceType;
			currentOrder.Patient.PatientInternalId = PatientId;
			currentOrder.Patient.IsAnonymized = AnonymizeData;
			// Set after the patient fields above have been written.
			currentOrder.PatientName = currentOrder.Patient.GetName();
			currentOrder.ReturnTimeIsMandatory = deliveryDateTimeViewModel.ReturnTimeMandatory;
			currentOrder.Instruction = additionalInstructionsViewModel.SelectedValue;

			try
			{
				await portalClientData.UpdateOrderAsync(currentOrder);
			}
			catch (Exception ex)
			{
				messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE, PortalClientResourceManager.SiEStringResource.ERROR_UPDATEORDER,
								PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
			}

			// Save AdditionalInformations
			try
			{
				if (CurrentAdditionalOrderInfoViewModels.Count > 0)
				{
					// The three shared types are saved through the order fields above, so only the
					// lab-specific entries go to the entry service.
					List<AdditionalOrderInformationEntry> aoiEntryList = CurrentAdditionalOrderInfoViewModels.Where(viewModel =>
					viewModel.Type != AdditionalOrderInformationType.AdditionalInstructions &&
					viewModel.Type != AdditionalOrderInformationType.DeliveryDate &&
					viewModel.Type != AdditionalOrderInformationType.DeliveryTime).Select(viewModel =>
					getAddditionalOrderInformationFromViewModel(viewModel)).ToList();

					if (aoiEntryList.Count > 0)
					{
						await portalClientData.SaveAdditionalOrderInformationEntriesAsync(aoiEntryList);
					}
				}
			}

			catch (Exception ex)
			{
				messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE, PortalClientResourceManager.SiEStringResource.ERROR_AOIENTRIES_SAVE,
								PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
			}

			await SetCurrentOrderToNewestVersion();
		}

		/// <summary>
		/// Reloads the order; if the reload returns null the current one is kept. The loaded
		/// entries are copied into the runtime order and the visible list is rebuilt from them,
		/// with the shared view models reloaded from the order.
		/// </summary>
		public virtual async Task<Order> SetCurrentOrderToNewestVersion()
		{
			//update Order after AdditionalOrderInformationsChanged
			var newOrder = await getOrderAsync(currentOrder.Uid);
			if (newOrder != null)
			{
				currentOrder = newOrder;
				runtimeData.CurrentOrder.AdditionalOrderInformationEntries = currentOrder.AdditionalOrderInformationEntries;
			}

			await setCurrentAdditionalOrderInfos(currentOrder.AdditionalOrderInformationEntries);
			return currentOrder;
		} 
		#endregion

		#region ViewModel Commands
		/// <summary>
		/// Only asks the state machine to show the order list; nothing is saved here.
		/// </summary>
		public async Task CloseViewAsync(object obj = null)
		{
			// called via RelayCommand
			await requestStateMachineActionAsync(StateMachineActionRequest.OrderList);
		}

		/// <summary>
		/// Maps the radio button command parameter to the stored code. Any other value, null
		/// included, throws an ArgumentException.
		/// </summary>
		public void RadioButtonChanged(object obj = null)
		{
			string choice = obj as string;

			switch (choice)
			{
				case "Female":
					SelectedGender = 'F';
					break;
				case "Male":
					SelectedGender = 'M';
					break;
				case "PrivateInsurance":
					SelectedInsuranceType = "PKV";
					break;
				case "StatutoryInsurance":
					SelectedInsuranceType = "GKV";
					break;
				default:
					throw new ArgumentException("Value " + choice + " not supported");
			}
		}

		/// <summary>
		/// Accepts either a file view model or the list item wrapping one; anything else is
		/// ignored.
		/// </summary>
		public async Task ShowAdditionalFileAsync(object parameter)
		{
			var viewModel = parameter as AdditionalFileViewModel;
			if (viewModel == null)
			{
				viewModel = (parameter as AdditionalFileListViewModel)?.FileViewModel;
			}

			if (viewModel != null)
			{
				await viewModel.ShowAdditionalFileAsync(parameter);
			}
		}

		/// <summary>
		/// Toggles selection. A list item that is already selected is deselected; otherwise the
		/// previous item hides its buttons and the new one shows them. A bare file view model
		/// toggles its editor the same way. Setting AdditionalFilesListboxSelectedItem also sets
		/// SelectedAdditionalFile through that property's setter.
		/// </summary>
		public void AdditionalFilesListboxSelection(object parameter)
		{
			var viewModel = parameter as AdditionalFileListViewModel;

			if (viewModel != null)
			{
				// Update Buttons for the Currently Selected File
				SelectedAdditionalFile?.UpdateButtonVisibility(false);

				if (Equals(SelectedAdditionalFile, viewModel))
				{
					AdditionalFilesListboxSelectedItem = null;
					SelectedAdditionalFile = null;
				}
				else
				{
					viewModel.UpdateButtonVisibility(CanEditAdditionalFiles);

					AdditionalFilesListboxSelectedItem = viewModel.FileViewModel;
					SelectedAdditionalFile = viewModel;
				}
			}
			else
			{
				var fileViewModel = parameter as AdditionalFileViewModel;

				if (fileViewModel != null)
				{
					if (Equals(fileViewModel, AdditionalFilesListboxSelectedItem))
					{
						AdditionalFilesListboxSelectedItem.EditorCurrentlyVisible = false;
						AdditionalFilesListboxSelectedItem = null;
					}
					else
					{
						if (AdditionalFilesListboxSelectedItem != null)
						{
							AdditionalFilesListboxSelectedItem.EditorCurrentlyVisible = false;
						}
						fileViewModel.EditorCurrentlyVisible = CanEditAdditionalFiles;
						AdditionalFilesListboxSelectedItem = fileViewModel;
					}
				}
			}
		}

		public void CancelFileDownload(object parameter)
		{
			var file = parameter as File;
			if (file != null)
			{
				// Cancels through the file's own CancellationTokenSource; a non-File parameter is
				// ignored.
				file.CancellationTokenSource.Cancel();
			}
		}

		/// <summary>
		/// Disables the workflow steps while files are added and enables them again afterwards.
		/// Each file is registered and uploaded before the next one starts. The limit is checked
		/// per file against the files already shown. Example: limit 32 with 31 shown and three
		/// picked adds one, then shows the limit message and stops.
		/// </summary>
		public async Task AddAdditionalFileAsync(object parameter)
		{
			additionalFilesUploading = true;
			await setStepMenuOnValidation();

			var addedFiles = fileTransferData.CreateAdditionalFiles();
			int maxAdditionalFilesCount = runtimeData.MaxAdditionalFiles;

			if (addedFiles != null && addedFiles.Count > 0)
			{
				foreach (var file in addedFiles)
				{
					if (AdditionalFileViewModels.Count < maxAdditionalFilesCount)
					{
						var viewModel = getAdditionalFileViewModel(file);
						AdditionalFileViewModels.Add(viewModel);

						var listViewModel = getAdditionalFileListViewModel(viewModel);
						AdditionalFileListViewModels.Add(listViewModel);
						// Each new file becomes the selected item as soon as it is added.
						AdditionalFilesListboxSelection(listViewModel);

						await addAdditionalFileAsync(file);
					}
					else
					{
						messageHandler.LogWarn($"Adding more than {maxAdditionalFilesCount} additionalFiles to order (Nr. {currentOrder.OrderNumber}) is not allowed.");
						messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_TITLE),
												string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_MAX_ADD_FILES), maxAdditionalFilesCount));
						break;
					}
				}
			}
			additionalFilesUploading = false;
			await setStepMenuOnValidation();
		}

		/// <summary>
		/// The server removal comes first; the view models and the order's file list are changed
		/// only on success, otherwise the status is logged.
		/// </summary>
		public async Task DeleteAdditionalFileAsync(object parameter)
		{
			var fileViewModel = parameter as AdditionalFileViewModel;
			if (fileViewModel == null)
			{
				var viewModel = parameter as AdditionalFileListViewModel;
				fileViewModel = viewModel?.FileViewModel;
			}

			if (fileViewModel?.File != null)
			{
				var removeFileResult = new RemoveFileResult();

				try
				{
					removeFileResult = await orderData.RemoveAdditionalFileAsync(currentOrder.Uid, fileViewModel.File.Uid);
				}
				catch (Exception ex)
				{
					messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.INFO_TITLE,
							PortalClientResourceManager.SiEStringResource.ERROR_ADDITIONAL_FILE_DELETE,
							PortalClientResourceManager.SiEStringResource.ERROR_USERDATA_FUNKTION);
				}

				if (removeFileResult.Status == RemoveFileResultCode.RemoveFileSuccessful)
				{
					AdditionalFileViewModels.Remove(fileViewModel);
					AdditionalFileListViewModels.Remove(AdditionalFileListViewModels.FirstOrDefault(f => f.FileViewModel.Equals(fileViewModel)));
					currentOrder.AdditionalFiles.Remove(fileViewModel.File);
				}
				else
				{
					messageHandler.LogError($"Delete additional file not successful, server returned {removeFileResult.Status}");
				}
			}
		}

		/// <summary>
		/// Collapses all entries and expands the chosen one. The selection is set to null first
		/// because a dependency property raises no change when set to its current value, so
		/// choosing the same entry again still notifies.
		/// </summary>
		public void SelectAdditionalInfoEntry(object parameter)
		{
			var viewModel = parameter as AdditionalOrderInformationEntryViewModel;
			if (viewModel != null)
			{

				foreach (AdditionalOrderInformationEntryViewModel vm in CurrentAdditionalOrderInfoViewModels)
				{
					vm.IsExpanded = false;
				}
				AdditionalOrderInfoSelectedItem = null;
				AdditionalOrderInfoSelectedItem = viewModel;
				AdditionalOrderInfoSelectedItem.IsExpanded = true;
			}
		}
		#endregion

		#region ViewModelBase Methods
		/// <summary>
		/// Call this method when the user confirms a "save and exit" operation. 
		/// All order file downloads will be stopped
		/// Only called in Order Overview Stage
		/// </summary>
		public void CancelFileDownloads()
		{
			// A null order does nothing; only downloads in progress are cancelled.
			if (currentOrder != null)
			{
				foreach (var file in currentOrder.AdditionalFiles)
				{
					if (file.CurrentFileState == FileState.Downloading)
					{
						file.CancellationTokenSource.Cancel();
					}
				}
			}
		}

		public void AddReceiverToFavourites(object parameter)
		{
			// The favourites URL template takes the culture code as {0} and the session id as {1}
			// and is opened with Process.Start; a failure is only logged.
			var cultureCode = runtimeData.EnvironmentData.Culture;
			var favoriteLabsParam = string.Format(runtimeData.ServerUrlEditFavoriteLabs, cultureCode, runtimeData.SessionId);

			try
			{
				Process.Start(favoriteLabsParam);
			}
			catch
			{
				messageHandler.LogError($"Cannot open browser because of the parameter value of linkForEditingFavouriteReceiverList: {runtimeData.ServerUrlEditFavoriteLabs}");
			}
		}

		public virtual void ValidateConnection(object parameter)
		{
			// partner.ExternalPartner must be set: it is read while building the URL, before the
			// try block. The template's {2} takes the partner's internal name.
			var partner = parameter as Company;

			if (partner != null)
			{
				var cultureCode = runtimeData.EnvironmentData.Culture;
				var favoriteLabsParam = string.Format(runtimeData.ServerUrlEditExternalPartnerCredentials, cultureCode, runtimeData.SessionId, partner.ExternalPartner.InternalPartnerName);

				try
				{
					Process.Start(favoriteLabsParam);
				}
				catch
				{
					messageHandler.LogError($"Cannot open browser because of the parameter value of linkForEditingFavouriteReceiverList: {runtimeData.ServerUrlEditExternalPartnerCredentials}");
				}
			}
		}
		/// <summary>
		/// Initialize the properties of the view model.
		/// </summary>
		/// <returns></returns>

		public virtual async Task InitializePropertiesAsync()
		{
			#region WorkItemInitialization

			// A null order skips the whole initialization. Order of steps: upload flags,
			// anonymization and title, bound patient values, favourites and receiver, entries,
			// files, then validation.
			if (currentOrder != null)
			{
				if (currentOrder.OrderUploadInfo.UploadState == FileState.Uploading ||
						currentOrder.OrderUploadInfo.UploadState == FileState.UploadCompleted)
				{
					orderUploading = true;
				}

				// A redirect counts as uploaded even without its own case file upload.
				orderUploaded = (currentOrder.DentalCaseFile?.CurrentFileState == FileState.UploadCompleted ||
								 currentOrder.OriginalOrderUid != null);

				// Setting this runs anonymizeChanged when the value differs from the current one.
				AnonymizeData = currentOrder.Patient.IsAnonymized;

				// Redirected orders in an inLab product and inLab workflow take title, checkbox
				// state, purchaser and patient name from the original order.
				if (runtimeData.ControlData.ComProductInfo.Product.ToLower().Contains("inlab") &&
						(runtimeData.WorkflowType == WorkflowType.InLab &&
						currentOrder.OriginalOrderUid != null))
				{
					string baseTitle = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ANONYMIZE_REDIRECT_ORDER);

					var purchaserOriginalOrder = await getOrderAsync(currentOrder.OriginalOrderUid.Value);

					TitleText = baseTitle.Replace("{ORDERNUMBER}", purchaserOriginalOrder.OrderNumber.ToString(CultureInfo.InvariantCulture));
					AnonymizeCheckboxEnabled = !purchaserOriginalOrder.Patient.IsAnonymized;

					purchaserOfOriginalOrder = purchaserOriginalOrder.Purchaser;
					PatientName = AnonymizeData ? "-" : purchaserOriginalOrder.PatientName;
				}
				else
				{
					purchaserOfOriginalOrder = null;
					var authName = currentOrder.Patient.GetName(true);
					PatientName = currentOrder.Patient.GetName();
					// An anonymized patient with no stored name ("-, -") cannot be shown by name,
					// so the checkbox is disabled.
					if (currentOrder.Patient.IsAnonymized && authName == "-, -")
					{
						TitleText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ANONYMIZE_NO_ORDER);
						AnonymizeCheckboxEnabled = false;
					}
					else
					{
						var baseTitle = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_ANONYMIZE_ORDER);
						TitleText = baseTitle.Replace("{PATIENTNAME}", authName);
						AnonymizeCheckboxEnabled = true;
					}
				}
				// Set before the favourites load so headers and validation see the order's
				// contractor; showReceiverSelectList may then replace it.
				SelectedReceiver = currentOrder.Contractor;
				SelectedGender = currentOrder.Patient.Gender;
				SelectedInsuranceType = currentOrder.Patient.Insurance;

				// prefill 
				var baseName = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.INFO_LAB_PURCHASER_FILLIN_NAME);
				// Each placeholder is replaced with the user's value; Trim removes the spaces left
				// by empty parts.
				var purchaserName = baseName.Replace("{FIRSTNAME}", runtimeData.User.FirstName).Replace("{LASTNAME}", runtimeData.User.LastName).Replace("{TITLE}", runtimeData.User.Title);
				PurchaserName = purchaserName.Trim();

				PatientAge = currentOrder.Patient.GetPatientAge();

				PatientId = currentOrder.Patient.PatientInternalId;
				// Both flags are true only when the order is anonymized and has no patient id.
				PatientIdChangable = AnonymizeData && string.IsNullOrWhiteSpace(PatientId);
				PatientIdInputNeeded = AnonymizeData && string.IsNullOrWhiteSpace(PatientId);

				IsNotRedirected = (currentOrder.OriginalOrderUid == null);

				deliveryDateTime = currentOrder.ReturnDate;

				// Selecting a receiver here also loads that lab's templates through
				// SelectReceiverAsync, before the entries below are built.
				await initFavouriteReceiverListAsync();

				if (currentOrder.AdditionalOrderInformationEntries != null && currentOrder.AdditionalOrderInformationEntries.Any())
				{
					// Saved entries replace the template list and are cached for the selected lab.
					await setCurrentAdditionalOrderInfos(currentOrder.AdditionalOrderInformationEntries);
					if (SelectedReceiver != null)
					{
						updateLabsAdditionalInfos(SelectedReceiver.Uid);
					}
				}

				// If no template was set, create new DateTimeViewModel with current Order or new date+time
				// If no selected Lab, add instructions, because there is no additionalInformationEntries
				else
				{
					if (SelectedReceiver == null)
					{
						updateAdditionalInstructions(null, true);
						// The return date gets position 1, after the instructions entry at 0.
						await updateOrCreateDeliveryDateTimeViewModel(1, true);
					}
					else
					{
						// The lab cache usually holds this key after the lab was selected above; it
						// may be missing or null when a fetch failed.
						List<AdditionalOrderInformationEntryViewModel> cachedList;
						labsAdditionalInfos.TryGetValue(SelectedReceiver.Uid, out cachedList);

						updateAdditionalInstructions(cachedList, true);
						await updateOrCreateDeliveryDateTimeViewModel(cachedList?.Count ?? 0, true);
					}

				}


				// The file lists are rebuilt from the order, and a thumbnail preview is requested
				// for each file.
				AdditionalFileViewModels.Clear();
				AdditionalFileListViewModels.Clear();
				foreach (File file in currentOrder.AdditionalFiles)
				{
					AdditionalFileViewModel viewModel = getAdditionalFileViewModel(file);
					AdditionalFileViewModels.Add(viewModel);

					AdditionalFileListViewModels.Add(getAdditionalFileListViewModel(viewModel));

					fileTransferData.DownloadThumbnailPreview(file, thumbnailWidth, thumbnailHeight);
				}
				await ValidateOrderDataAsync();
			}
			#endregion WorkItemInitialization
		}

		#endregion

		#region IDataErrorInfo

		/// <summary>
		/// Always empty; errors are reported per column by the indexer.
		/// </summary>
		public new string Error
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// A non-empty result, here a single space, marks the bound field as invalid without
		/// showing a message text. Gender and insurance are not flagged for redirects, and
		/// insurance only when it is selectable.
		/// </summary>
		public new string this[string columnName]
		{
			get
			{
				string result = null;
				switch (columnName)
				{
					case "SelectedGender":
						if (SelectedGender.Equals(default(char)) && currentOrder.OriginalOrderUid == null)
						{
							result = " ";
						}
						break;
					case "PatientIdInputNeeded":
						if (PatientIdInputNeeded)
						{
							result = " ";
						}
						break;
					case "SelectedInsuranceType":
						if (IsPatientInsuranceSelectable && currentOrder.OriginalOrderUid == null && string.IsNullOrWhiteSpace(SelectedInsuranceType))
						{
							result = " ";
						}
						break;
					case "SelectedReceiver":
						if (SelectedReceiver == null)
						{
							result = " ";
						}
						break;
				}
				return result;
			}
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			// Releases the message center subscriptions and suppresses finalization.
			dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IOrderDataViewModel

		public bool AdditionalFilesUploading => additionalFilesUploading;

		/// <summary>
		/// The handler is removed from the old order's upload info before base.setOrder replaces
		/// currentOrder, so the old order no longer triggers validation. The cache, handler,
		/// mandatory flag and insurance check are renewed only when orderChanged reports a
		/// different order, but initialization always runs. currentOrder must be set afterwards for
		/// the final header update.
		/// </summary>
		public async Task SetOrderAsync(Order order)
		{
			if (currentOrder != null)
			{
				currentOrder.OrderUploadInfo.PropertyChanged -= order_PropertyChanged;
			}

			base.setOrder(order);

			isInitialized = false;
			tmpSelectedLab = Guid.Empty;

			if (currentOrder != null && orderChanged)
			{
				// Reset the cache between orders
				labsAdditionalInfos.Clear();
				currentOrder.OrderUploadInfo.PropertyChanged += order_PropertyChanged;

				// The null is cast so the view-model overload is chosen; an uncast null would
				// match both overloads.
				checkIfAdditionalInstructionsAreMandatory((List<AdditionalOrderInformationEntryViewModel>)null);
				await checkInsuranceOptionsAsync();
			}

			await InitializePropertiesAsync();

			isInitialized = true;

			updateHeaders(currentOrder.OriginalOrderUid.HasValue);
		}

		/// <summary>
		/// Records that the indicator is wanted and disables the controls while it shows.
		/// </summary>
		public override void ShowWaitingIndicator()
		{
			viewModelNeedsWaitingIndicatorVisible = true;
			ControlsEnabled = false;
			WaitingIndicatorVisible = true;
		}

		public override void HideWaitingIndicator(bool calledInternally = true)
		{
			// Only an internal call clears viewModelNeedsWaitingIndicatorVisible; an external call
			// re-enables the controls but keeps that flag.
			if (calledInternally)
			{
				viewModelNeedsWaitingIndicatorVisible = false;
			}
			ControlsEnabled = true;
			WaitingIndicatorVisible = false;
		}
	}
	#endregion
}
