using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The Viewmodel for the CheckOrderView
    /// </summary>
    public class CheckOrderViewModel : ToothSelectorViewModelBase, ICheckOrderViewModel
    {
        #region Fields

        /// <summary>
        /// A file transfer data object for transferring files between the local FileSystem and the server
        /// </summary>
        private readonly IFileTransferData fileTransferData;

        ///<summary>
        /// A streaming file transfer data object for streaming files between the local Filesystem and the server
        /// </summary>
        private readonly IStreamingFileTransferData streamingFileTransferData;

        /// <summary>
        /// A portal client data object for loading order data
        /// </summary>
        private readonly IPortalClientData portalClientData;

        /// <summary>
        /// A company data object for loading company data
        /// </summary>
        private readonly ICompanyData _companyData;

        /// <summary>
        /// The command that is executed when this viewmodel requests to show an additional file.
        /// </summary>
        private ICommand showAdditionalFileCommand;

        /// <summary>
        /// The command that is executed when an additional file is selected in the listbox.
        /// </summary>
        private ICommand setAdditionalFilesListboxSelectionCommand;

        /// <summary>
        /// The delegate function that is called to open a ortal additional order info entry.
        /// </summary>
        private ICommand selectAdditionalOrderInfoCommand;

        private ICommand cancelFileDownloadCommand;

        private ICommand exitCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new CheckOrderViewModel with the given services and the runtime data collection
        /// </summary>
        /// <param name="runtimeData">The object containing service and runtime data</param>
        /// <param name="messageHandler">The IMessageHandler instance to use</param>
        /// <param name="portalClientData">The object containing data for portal client use</param>
        /// <param name="fileTransferData">Der IFileTransferData-Datenservice.</param>
        /// <param name="streamingFileTransferData">A File streaming object for transfering files</param>
        /// <param name="_companyData">Der ICompanyData-IDatenservice</param>
        /// <param name="toothHelper">Der IToothHelper-Service</param>
        /// <param name="unityContainer">Der UnityContainer fuer das Aufloesen von Abhaengigkeiten</param>
        public CheckOrderViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler,
                                   IPortalClientData portalClientData, IFileTransferData fileTransferData, IStreamingFileTransferData streamingFileTransferData,
                                   ICompanyData _companyData, IToothHelper toothHelper, IUnityContainer unityContainer) : base(runtimeData, messageHandler, toothHelper, unityContainer)
        {
            // The collections are created once here and later only cleared and refilled, so view
            // bindings to them stay attached across orders.
            SetValue(AdditionalFileViewModelsProperty, new ObservableCollection<AdditionalFileViewModel>());
            SetValue(AdditionalFileListViewModelsProperty, new ObservableCollection<AdditionalFileListViewModel>());
            SetValue(CurrentAdditionalOrderInfoViewModelsProperty, new ObservableCollection<AdditionalOrderInformationEntryViewModel>());

            this.fileTransferData = fileTransferData;
            this.streamingFileTransferData = streamingFileTransferData;
            this.portalClientData = portalClientData;
            this._companyData = _companyData;
        }

        #endregion

        #region ICommands
        /// <summary>
        /// Button callback for showing an additional file
        /// </summary>
        [SuppressMessage("Microsoft.CodeQuality", "CA1822:MarkMembersAsStatic")]
        public ICommand ShowAdditionalFileCommand
        {
            get
            {
                // Commands are created lazily and cached, so every binding shares one instance and
                // its can-execute state.
                return showAdditionalFileCommand ?? (showAdditionalFileCommand = new AsyncRelayCommand(ShowAdditionalFileAsync, CanShowAdditionalFile));
            }
        }

        /// <summary>
        /// Callback for selecting an additional file in the listbox
        /// </summary>
        [SuppressMessage("Microsoft.CodeQuality", "CA1822:MarkMembersAsStatic")]
        public ICommand AdditionalFilesListboxSelectionCommand
        {
            get
            {
                return setAdditionalFilesListboxSelectionCommand ?? (setAdditionalFilesListboxSelectionCommand = new RelayCommand(AdditionalFilesListboxSelection));
            }
        }

        /// <summary>
        /// Button callback for selecting an additional order info entry
        /// </summary>
        [SuppressMessage("Microsoft.CodeQuality", "CA1822:MarkMembersAsStatic")]
        public ICommand SelectAdditionalOrderInfoCommand
        {
            get
            {
                return selectAdditionalOrderInfoCommand ?? (selectAdditionalOrderInfoCommand = new RelayCommand(SelectAdditionalInfoEntry));
            }
        }

        public ICommand CancelFileDownloadCommand
        {
            get
            {
                return cancelFileDownloadCommand ?? (cancelFileDownloadCommand = new RelayCommand(CancelFileDownload, canCancelFileDownload));
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                return exitCommand ?? (exitCommand = new AsyncRelayCommand(CloseViewAsync));
            }
        }

        /// <summary>
        /// Cancel is allowed only for a File whose download is currently active. Any other
        /// parameter disables the command.
        /// </summary>
        private bool canCancelFileDownload(object parameter)
        {
            var canCancel = false;
            var file = parameter as File;
            if (file != null)
            {
                canCancel = file.CurrentFileState == FileState.Downloading;
            }
            return canCancel;
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The DependencyProperty of the OrderDate.
        /// </summary>
        public string OrderDate
        {
            get { return (string)GetValue(OrderDateProperty); }
            set { SetValue(OrderDateProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the RecipientName.
        /// </summary>        
        public string RecipientName
        {
            get { return (string)GetValue(RecipientNameProperty); }
            set { SetValue(RecipientNameProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the PurchaserCompanyName.
        /// </summary>        
        public string PurchaserCompanyName
        {
            get { return (string)GetValue(PurchaserCompanyNameProperty); }
            set { SetValue(PurchaserCompanyNameProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the PurchaserPhone.
        /// </summary>        
        public string PurchaserPhone
        {
            get { return (string)GetValue(PurchaserPhoneProperty); }
            set { SetValue(PurchaserPhoneProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the RecipientPhone.
        /// </summary>        
        public string RecipientPhone
        {
            get { return (string)GetValue(RecipientPhoneProperty); }
            set { SetValue(RecipientPhoneProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the PatientName.
        /// </summary>        
        public string PatientName
        {
            get { return (string)GetValue(PatientNameProperty); }
            set { SetValue(PatientNameProperty, value); }
        }

        public string PatientIdString
        {
            get { return (string)GetValue(PatientIdStringProperty); }
            set { SetValue(PatientIdStringProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the PurchaserName.
        /// </summary>        
        public string PurchaserName
        {
            get { return (string)GetValue(PurchaserNameProperty); }
            set { SetValue(PurchaserNameProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the PatientAge.
        /// </summary>        
        public string PatientAge
        {
            get { return (string)GetValue(PatientAgeProperty); }
            set { SetValue(PatientAgeProperty, value); }
        }

        public string PatientAgeString
        {
            get { return (string)GetValue(PatientAgeStringProperty); }
            set { SetValue(PatientAgeStringProperty, value); }
        }

        public string Gender
        {
            get { return (string)GetValue(GenderProperty); }
            set { SetValue(GenderProperty, value); }
        }
        public string GenderString
        {
            get { return (string)GetValue(GenderStringProperty); }
            set { SetValue(GenderStringProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the Insurance.
        /// </summary>        
        public string Insurance
        {
            get { return (string)GetValue(InsuranceProperty); }
            set { SetValue(InsuranceProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the ReturnDate.
        /// </summary>        
        public string ReturnDate
        {
            get { return (string)GetValue(ReturnDateProperty); }
            set { SetValue(ReturnDateProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the RemainingTime.
        /// </summary>        
        public string RemainingTime
        {
            get { return (string)GetValue(RemainingTimeProperty); }
            set { SetValue(RemainingTimeProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the CommentOfPurchaser.
        /// </summary>
        public string CommentOfPurchaser
        {
            get { return (string)GetValue(CommentOfPurchaserProperty); }
            set
            {
                SetValue(CommentOfPurchaserProperty, value);
                // The visibility is recomputed on every set, so a null, empty or whitespace-only
                // comment hides the purchaser comment section.
                SetValue(CommentOfPurchaserVisibilityProperty, !string.IsNullOrWhiteSpace(value) ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        /// <summary>
        /// The DependencyProperty of the CommentOfPurchaserVisibility.
        /// </summary>
        public Visibility CommentOfPurchaserVisibility
        {
            // This getter recomputes visibility from the comment text instead of reading
            // CommentOfPurchaserVisibilityProperty. For that reason, binding through the CLR
            // property and binding to the dependency property give the same result.
            get
            {
                if (string.IsNullOrWhiteSpace(CommentOfPurchaser))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The DependencyProperty of the CommentOfReceiver.
        /// </summary>
        public string CommentOfReceiver
        {
            get { return (string)GetValue(CommentOfReceiverProperty); }
            set { SetValue(CommentOfReceiverProperty, value); }
        }

        /// <summary>
        /// The comment change callback action
        /// </summary>
        public Action<string> CommentChanged { get; set; }

        /// <summary>
        /// The dependency property of the comment of receiver visibility.
        /// </summary>
        public Visibility CommentOfReceiverInputVisibility
        {
            get { return (Visibility)GetValue(CommentOfReceiverInputVisibilityProperty); }
        }

        /// <summary>
        /// The dependency property of the comment of receiver visibility.
        /// </summary>
        public Visibility CommentOfReceiverViewVisibility
        {
            get { return (Visibility)GetValue(CommentOfReceiverViewVisibilityProperty); }
        }

        /// <summary>
        /// The dependency property of the comments header text
        /// </summary>
        public string CommentsHeader
        {
            get { return (string)GetValue(CommentsHeaderProperty); }
            set { SetValue(CommentsHeaderProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the AddtionalFIles.
        /// </summary>        
        public ObservableCollection<AdditionalFileViewModel> AdditionalFileViewModels
        {
            get { return (ObservableCollection<AdditionalFileViewModel>)GetValue(AdditionalFileViewModelsProperty); }
            set { SetValue(AdditionalFileViewModelsProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the ItemsSource of the additional files listbox.
        /// </summary>        
        public ObservableCollection<AdditionalFileListViewModel> AdditionalFileListViewModels
        {
            get { return (ObservableCollection<AdditionalFileListViewModel>)GetValue(AdditionalFileListViewModelsProperty); }
            set { SetValue(AdditionalFileListViewModelsProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the additional files listbox.
        /// </summary>        
        public bool CanEditAdditionalFiles
        {
            get { return (bool)GetValue(CanEditAdditionalFilesProperty); }
            set { SetValue(CanEditAdditionalFilesProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the AddtionalFIles.
        /// </summary>        
        public AdditionalFileViewModel AdditionalFilesListboxSelectedItem
        {
            get { return (AdditionalFileViewModel)GetValue(AdditionalFilesListboxSelectedItemProperty); }
            set
            {
                // SelectedAdditionalFile is set before the selected item so that the list entry
                // matching the file view model is in place first. Setting null uses the list
                // entry's Equals with null, which selects nothing.
                SetValue(
                    SelectedAdditionalFileProperty,
                    AdditionalFileListViewModels.FirstOrDefault(f => f.FileViewModel.Equals(value)));
                SetValue(AdditionalFilesListboxSelectedItemProperty, value);
            }
        }

        /// <summary>
        /// The dependency property of the comment info entry that is selected.
        /// </summary>
        public AdditionalOrderInformationEntryViewModel AdditionalInfosListboxSelectedItem
        {
            get
            {
                return (AdditionalOrderInformationEntryViewModel)GetValue(AdditionalInfosListboxSelectedItemProperty);
            }
            set
            {
                SetValue(AdditionalInfosListboxSelectedItemProperty, value);
            }
        }

        /// <summary>
        /// The DependencyProperty of the SelectedAdditionalFile.
        /// </summary>        
        public AdditionalFileListViewModel SelectedAdditionalFile
        {
            get { return (AdditionalFileListViewModel)GetValue(SelectedAdditionalFileProperty); }
            set { SetValue(SelectedAdditionalFileProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the AdditionalInformation.
        /// </summary>        
        public List<AdditionalOrderInformationEntryViewModel> AdditionalOrderInfos
        {
            get { return (List<AdditionalOrderInformationEntryViewModel>)GetValue(AdditionalOrderInfosProperty); }
            set
            {
                SetValue(AdditionalOrderInfosProperty, value);
            }
        }
        /// <summary>
        /// The DependencyProperty of the ItemsSource of the additional order info listbox.
        /// </summary>        
        public ObservableCollection<AdditionalOrderInformationEntryViewModel> CurrentAdditionalOrderInfoViewModels
        {
            get { return (ObservableCollection<AdditionalOrderInformationEntryViewModel>)GetValue(CurrentAdditionalOrderInfoViewModelsProperty); }
            set { SetValue(CurrentAdditionalOrderInfoViewModelsProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the additional order infos with long text where we want to position it in a separate listview.
        /// </summary>        
        public List<AdditionalOrderInformationEntryViewModel> AdditionalOrderInfosLongText
        {
            get { return (List<AdditionalOrderInformationEntryViewModel>)GetValue(AdditionalOrderInfosLongTextProperty); }
            set
            {
                SetValue(AdditionalOrderInfosLongTextProperty, value);
                // Both a null list and an empty list hide the long-text section.
                if (value != null && value.Count > 0)
                {
                    SetValue(AdditionalOrderInformationLongTextVisibilityProperty, Visibility.Visible);
                }
                else
                {
                    SetValue(AdditionalOrderInformationLongTextVisibilityProperty, Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// The DependencyProperty of the Visibility for additional information
        /// </summary>
        public Visibility AdditionalOrderInformationLongTextVisibility
        {
            get { return (Visibility)GetValue(AdditionalOrderInformationLongTextVisibilityProperty); }
            set { SetValue(AdditionalOrderInformationLongTextVisibilityProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the PurchaserAddress.
        /// </summary>
        public string PurchaserAddress
        {
            get { return (string)GetValue(PurchaserAddressProperty); }
            set { SetValue(PurchaserAddressProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the RecipientAddress.
        /// </summary>
        public string RecipientAddress
        {
            get { return (string)GetValue(RecipientAddressProperty); }
            set { SetValue(RecipientAddressProperty, value); }
        }

        /// <summary>
        /// Boolean flag if the waiting indicator is visible right now
        /// </summary>
        public bool WaitingIndicatorVisible
        {
            get { return (bool)GetValue(WaitingIndicatorVisibleProperty); }
            set { SetValue(WaitingIndicatorVisibleProperty, value); }
        }

        public bool ControlsEnabled
        {
            get { return (bool)GetValue(ControlsEnabledProperty); }
            set { SetValue(ControlsEnabledProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty of the OrderDate.
        /// </summary>        
        public static readonly DependencyProperty OrderDateProperty =
            DependencyProperty.Register("OrderDate", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the RecipientName.
        /// </summary>        
        public static readonly DependencyProperty RecipientNameProperty =
            DependencyProperty.Register("RecipientName", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the PurchaserCompanyName.
        /// </summary>        
        public static readonly DependencyProperty PurchaserCompanyNameProperty =
            DependencyProperty.Register("PurchaserCompanyName", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the PurchaserPhone.
        /// </summary>        
        public static readonly DependencyProperty PurchaserPhoneProperty =
            DependencyProperty.Register("PurchaserPhone", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the RecipientPhone.
        /// </summary>        
        public static readonly DependencyProperty RecipientPhoneProperty =
            DependencyProperty.Register("RecipientPhone", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the PatientName.
        /// </summary>        
        public static readonly DependencyProperty PatientNameProperty =
            DependencyProperty.Register("PatientName", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        public static readonly DependencyProperty PatientIdStringProperty =
            DependencyProperty.Register("PatientIdString", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the PurchaserName.
        /// </summary>        
        public static readonly DependencyProperty PurchaserNameProperty =
            DependencyProperty.Register("PurchaserName", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the PatientAge.
        /// </summary>        
        public static readonly DependencyProperty PatientAgeProperty =
            DependencyProperty.Register("PatientAge", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        public static readonly DependencyProperty PatientAgeStringProperty =
            DependencyProperty.Register("PatientAgeString", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        public static readonly DependencyProperty GenderProperty =
            DependencyProperty.Register("Gender", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        public static readonly DependencyProperty GenderStringProperty =
            DependencyProperty.Register("GenderString", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the Insurance.
        /// </summary>        
        public static readonly DependencyProperty InsuranceProperty =
            DependencyProperty.Register("Insurance", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the ReturnDate.
        /// </summary>        
        public static readonly DependencyProperty ReturnDateProperty =
            DependencyProperty.Register("ReturnDate", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the RemainingTime.
        /// </summary>        
        public static readonly DependencyProperty RemainingTimeProperty =
            DependencyProperty.Register("RemainingTime", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The dependency property of the comment of purchaser.
        /// </summary>
        public static readonly DependencyProperty CommentOfPurchaserProperty =
            DependencyProperty.Register("CommentOfPurchaser", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The dependency property of the comment of purchaser visibility.
        /// </summary>
        public static readonly DependencyProperty CommentOfPurchaserVisibilityProperty =
            DependencyProperty.Register("CommentOfPurchaserVisibility", typeof(Visibility), typeof(CheckOrderViewModel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The dependency property of the comment of receiver.
        /// </summary>
        public static readonly DependencyProperty CommentOfReceiverProperty =
            DependencyProperty.Register("CommentOfReceiver", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata("", commentChangedCallback));

        /// <summary>
        /// The dependency property of the comment of receiver.
        /// </summary>
        public static readonly DependencyProperty CommentOfReceiverInputVisibilityProperty =
            DependencyProperty.Register("CommentOfReceiverInputVisibility", typeof(Visibility), typeof(CheckOrderViewModel), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The dependency property of the comment of receiver.
        /// </summary>
        public static readonly DependencyProperty CommentOfReceiverViewVisibilityProperty =
            DependencyProperty.Register("CommentOfReceiverViewVisibility", typeof(Visibility), typeof(CheckOrderViewModel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The dependency property of the comments header text
        /// </summary>
        public static readonly DependencyProperty CommentsHeaderProperty =
            DependencyProperty.Register("CommentsHeader", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the AddtionalFIles.
        /// </summary>        
        public static readonly DependencyProperty AdditionalFileViewModelsProperty =
            DependencyProperty.Register("AdditionalFileViewModels", typeof(ObservableCollection<AdditionalFileViewModel>), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the AddtionalFIles.
        /// </summary>        
        public static readonly DependencyProperty AdditionalFileListViewModelsProperty =
            DependencyProperty.Register("AdditionalFileListViewModels", typeof(ObservableCollection<AdditionalFileListViewModel>), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the CanEditAdditonalFiles.
        /// </summary>        
        public static readonly DependencyProperty CanEditAdditionalFilesProperty =
            DependencyProperty.Register("CanEditAdditionalFiles", typeof(bool), typeof(CheckOrderViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The DependencyProperty of the AddtionalFIles.
        /// </summary>        
        public static readonly DependencyProperty AdditionalFilesListboxSelectedItemProperty =
            DependencyProperty.Register("AdditionalFilesListboxSelectedItem", typeof(AdditionalFileViewModel), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the AddtionalInfosListboxSelectedItem.
        /// </summary>        
        public static readonly DependencyProperty AdditionalInfosListboxSelectedItemProperty =
            DependencyProperty.Register("AdditionalInfosListboxSelectedItem", typeof(AdditionalOrderInformationEntryViewModel), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the SelectedAdditionalFile.
        /// </summary>        
        public static readonly DependencyProperty SelectedAdditionalFileProperty =
            DependencyProperty.Register("SelectedAdditionalFile", typeof(AdditionalFileListViewModel), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the AdditionalOrderInfos.
        /// </summary>        
        public static readonly DependencyProperty AdditionalOrderInfosProperty =
            DependencyProperty.Register("AdditionalOrderInfos", typeof(List<AdditionalOrderInformationEntryViewModel>), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the CurrentAdditionalOrderInfo.
        /// </summary>        
        public static readonly DependencyProperty CurrentAdditionalOrderInfoViewModelsProperty =
            DependencyProperty.Register("CurrentAdditionalOrderInfoViewModels", typeof(ObservableCollection<AdditionalOrderInformationEntryViewModel>), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty of the AdditionalOrderInfosLongText.
        /// </summary>        
        public static readonly DependencyProperty AdditionalOrderInfosLongTextProperty =
            DependencyProperty.Register("AdditionalOrderInfosLongText", typeof(List<AdditionalOrderInformationEntryViewModel>), typeof(CheckOrderViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The dependency property of the additional order information for long texts.
        /// </summary>
        public static readonly DependencyProperty AdditionalOrderInformationLongTextVisibilityProperty =
            DependencyProperty.Register("AdditionalOrderInformationLongTextVisibility", typeof(Visibility), typeof(CheckOrderViewModel), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The DependencyProperty of the PurchaserAddress.
        /// </summary>
        public static readonly DependencyProperty PurchaserAddressProperty =
            DependencyProperty.Register("PurchaserAddress", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the RecipientAddress.
        /// </summary>
        public static readonly DependencyProperty RecipientAddressProperty =
            DependencyProperty.Register("RecipientAddress", typeof(string), typeof(CheckOrderViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The DependencyProperty of the WaitingIndicatorVisible.
        /// </summary>
        public static readonly DependencyProperty WaitingIndicatorVisibleProperty =
            DependencyProperty.Register("WaitingIndicatorVisible", typeof(bool), typeof(CheckOrderViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The DependencyProperty of the ControlsEnabled.
        /// </summary>
        public static readonly DependencyProperty ControlsEnabledProperty =
            DependencyProperty.Register("ControlsEnabled", typeof(bool), typeof(CheckOrderViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The callback where the comment is changed to update the databinding
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="e"></param>
        private static void commentChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Forwards every change of the lab comment to CommentChanged, including changes made
            // from code. The new value is passed as a string, or null.
            if (dependencyObject is CheckOrderViewModel viewModel)
            {
                viewModel.CommentChanged?.Invoke(e.NewValue as string);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The width and height of the thumbnails
        /// </summary>
        private const int thumbnailWidth = 50;
        private const int thumbnailHeight = 50;

        /// <summary>
        /// Loads the thumbnails of the additional files
        /// </summary>
        private async void getThumbnailsAsync()
        {
            // Thumbnails are fetched one at a time in list order, each awaited before the next
            // starts. The loop runs over a snapshot, so SetOrder may clear the collection while
            // this loop is suspended.
            foreach (var viewModel in AdditionalFileViewModels.ToList())
            {
                // Every thumbnail is requested at 50 by 50 regardless of the original file size.
                var bitmapImage = await fileTransferData.DownloadThumbnailPreviewAsync(viewModel.File, thumbnailWidth, thumbnailHeight);

                viewModel.File.Thumbnail = bitmapImage;
            }
        }

        /// <summary>
        /// Set visibility of the comment of the lab (=comment of receiver)
        /// </summary>
        private void setLabCommentVisibility()
        {
            // The editable lab-comment box is shown only to a dentist client acting as recipient
            // on an order in treatment; everyone else gets the read-only text. Exactly one of the
            // two visibilities is Visible at any time. This check reads PortalClientType, while
            // SetOrder reads runtimeData.ClientType.
            if ((PortalClientType == PortalClientType.CerecConnectOrder) &&
                (currentOrder.State == OrderState.Processing && runtimeData.UserRoleFilter == UserRole.Contractor))
            {
                SetValue(CommentOfReceiverViewVisibilityProperty, Visibility.Collapsed);
                SetValue(CommentOfReceiverInputVisibilityProperty, Visibility.Visible);
            }
            else
            {
                SetValue(CommentOfReceiverViewVisibilityProperty, Visibility.Visible);
                SetValue(CommentOfReceiverInputVisibilityProperty, Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Returns a view model for an additional file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        protected AdditionalFileViewModel GetAdditionalFileViewModel(File file)
        {
            var viewModel = new AdditionalFileViewModel(runtimeData, messageHandler, streamingFileTransferData)
            {
                File = file,
                OpenFileRequested = OpenFileRequested
            };
            return viewModel;
        }

        /// <summary>
        /// Returns a list view model for an additional file view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        protected AdditionalFileListViewModel GetAdditionalFileListViewModel(AdditionalFileViewModel viewModel)
        {
            var model = new AdditionalFileListViewModel(viewModel,
                                                        AdditionalFilesListboxSelectionCommand,
                                                        ShowAdditionalFileCommand, null);
            return model;
        }

        /// <summary>
        /// Returns a view model for an additional order information entry
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        protected AdditionalOrderInformationEntryViewModel GetAdditionalOrderInformationEntryViewModel(AdditionalOrderInformationEntry entry)
        {
            var viewModel = new AdditionalOrderInformationEntryViewModel(entry, SelectAdditionalOrderInfoCommand, null, false);
            return viewModel;
        }

        /// <summary>
        /// Delegate function that is called when the ShowAdditionalFileCommand is executed.
        /// </summary>
        /// <param name="parameter">The parameter for this command.</param>
        public async Task ShowAdditionalFileAsync(object parameter)
        {
            // The command may be invoked with either the file view model or its list wrapper, so
            // both are unwrapped. The original parameter is passed on unchanged.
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
        /// Delegate function that is called when the user clicks on an additional file in the listbox.
        /// </summary>
        /// <param name="parameter">The parameter for this command.</param>
        public void AdditionalFilesListboxSelection(object parameter)
        {
            var viewModel = parameter as AdditionalFileListViewModel;
            if (viewModel != null)
            {
                // Clicking the already selected entry toggles it off and hides its buttons.
                // Clicking another entry shows the new entry's buttons and hides the old one's, so
                // at most one entry has its buttons visible.
                if (Equals(SelectedAdditionalFile, viewModel))
                {
                    SelectedAdditionalFile.UpdateButtonVisibility(false);
                    SelectedAdditionalFile = null;
                    AdditionalFilesListboxSelectedItem = null;
                }
                else
                {
                    viewModel.UpdateButtonVisibility(true);
                    SelectedAdditionalFile?.UpdateButtonVisibility(false);
                    SelectedAdditionalFile = viewModel;
                    AdditionalFilesListboxSelectedItem = viewModel.FileViewModel;
                }
            }
        }

        /// <summary>
        /// Delegate function that is called when the user clicks on an additional order info entry in the detail view
        /// </summary>
        /// <param name="parameter">The parameter for this command.</param>
        public void SelectAdditionalInfoEntry(object parameter)
        {
            var entry = parameter as AdditionalOrderInformationEntryViewModel;
            if (entry != null)
            {
                AdditionalInfosListboxSelectedItem = CurrentAdditionalOrderInfoViewModels.FirstOrDefault(vm => vm.Equals(entry));
            }
        }

        /// <summary>
        /// Cancels the download of a file
        /// </summary>
        /// <param name="parameter"></param>
        public void CancelFileDownload(object parameter)
        {
            var file = parameter as File;
            if (file != null)
            {
                // Cancels through the file's own token source, which the streaming download
                // observes.
                file.CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// The command for closing the view
        /// </summary>
        /// <param name="obj"></param>
        [SuppressMessage("Microsoft.CodeQuality", "CA1822:MarkMembersAsStatic")]
        public async Task CloseViewAsync(object obj = null)
        {
            await requestStateMachineActionAsync(StateMachineActionRequest.OrderList);
        }

        /// <summary>
        /// Cancels the token of every attached file of the current order, whether or not that file
        /// is downloading. Does nothing when no order is set.
        /// </summary>
        public void CancelFileDownloads()
        {
            if (currentOrder != null)
            {
                foreach (var file in currentOrder.AdditionalFiles)
                {
                    file.CancellationTokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Sets the current order and loads the additional files.
        /// </summary>
        /// <param name="order">The order to check.</param>
        public async Task SetOrder(Order order)
        {
            setOrder(order);

            if (currentOrder != null)
            {
                string titleTextTemplate = string.Empty;
                // A dentist client viewing as recipient always gets the lab-treatment title, even
                // for related orders. Every other combination gets the same related-or-plain
                // choice as non-dentist clients.
                if (runtimeData.ClientType == PortalClientType.CerecConnectOrder)
                {
                    if (runtimeData.UserRoleFilter == UserRole.Contractor)
                    {
                        titleTextTemplate = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitleLabTreatment);
                    }
                    else
                    {
                        // A related order shows the title with suborder information that includes
                        // the original order's number. This needs an extra awaited load of the
                        // original order before the title is set.
                        titleTextTemplate = currentOrder.OriginalOrderUid != null ?
                              PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitleRelatedOrder).Replace("{SUBORDERINFORMATION}",
                                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitleRelatedOrderSuborderInformation)
                                            .Replace("{ORDERNUMBER}", (await this.getOrderAsync(currentOrder.OriginalOrderUid.GetValueOrDefault())).OrderNumber.ToString(CultureInfo.InvariantCulture)))
                            : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitle);
                    }
                }
                else
                {
                    titleTextTemplate = currentOrder.OriginalOrderUid != null ?
                              PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitleRelatedOrder).Replace("{SUBORDERINFORMATION}",
                                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitleRelatedOrderSuborderInformation)
                                            .Replace("{ORDERNUMBER}", (await this.getOrderAsync(currentOrder.OriginalOrderUid.GetValueOrDefault())).OrderNumber.ToString(CultureInfo.InvariantCulture)))
                            : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTitle);
                }
                // The title templates contain {ORDERNUMBER}, which is replaced here with the
                // current order number. In the related-order case, that placeholder in the
                // suborder text has already been filled with the original number.
                TitleText = titleTextTemplate.Replace("{ORDERNUMBER}", currentOrder.OrderNumber.ToString(CultureInfo.InvariantCulture));

                // Also refresh the receiver data
                var getReceiverResult = new GetCompanyResult();
                try
                {
                    // The contractor is re-read by Uid so that the name, phone and address shown
                    // below come from the server rather than from the order snapshot.
                    getReceiverResult = await _companyData.GetCompanyByIdAsync(currentOrder.Contractor.Uid);
                }
                catch (Exception e)
                {
                    messageHandler.HandleException(e, true);
                }

                // On any status other than Ok, the contractor already stored on the order is kept
                // and displayed.
                if (getReceiverResult.Status == GetCompanyResultCode.GetCompanySuccessful)
                {
                    currentOrder.Contractor = getReceiverResult.Company;
                }

                // Formatting the timestamp of order date in culture specific manner
                var culture = new CultureInfo(runtimeData.EnvironmentData.Culture);
                // A missing order date is shown as DateTime's default value rather than left
                // empty.
                OrderDate = currentOrder.OrderDate.GetValueOrDefault().ToString("g", culture.DateTimeFormat);

                PatientName = currentOrder.Patient.GetName(false);
                PatientIdString = currentOrder.Patient.GetPatientIdString();
                PatientAge = currentOrder.Patient.GetPatientAge();
                PatientAgeString = currentOrder.Patient.GetPatientAgeString();
                Gender = currentOrder.Patient.GetPatientGender();
                GenderString = currentOrder.Patient.GetPatientGenderString();

                PurchaserCompanyName = currentOrder.Purchaser.Name;
                RecipientName = currentOrder.Contractor.Name;
                // Placeholders are replaced in the resource template. A missing name part leaves
                // surrounding spaces, which the Trim below removes only at the ends.
                string creatingUserInfo = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewCreatingUserInformationFormat)
                    .Replace("{FIRSTNAME}", currentOrder.CreatingUserFirstName)
                    .Replace("{LASTNAME}", currentOrder.CreatingUserLastName)
                    .Replace("{TITLE}", currentOrder.CreatingUserTitle);
                PurchaserName = creatingUserInfo.Trim();

                PurchaserPhone = currentOrder.Purchaser.PhoneNumber;

                RecipientPhone = currentOrder.Contractor.PhoneNumber;

                PurchaserAddress = currentOrder.Purchaser.GetAddressString();
                RecipientAddress = currentOrder.Contractor.GetAddressString();
                Insurance = currentOrder.Patient.Insurance;
                // When the order has no return date, ReturnDate is cleared.
                if (currentOrder.ReturnDate != null)
                {
                    // With a mandatory return time, the general "g" pattern shows date and time;
                    // otherwise only the culture's short date is shown.
                    ReturnDate = currentOrder.ReturnDate.Value.ToString(currentOrder.ReturnTimeIsMandatory ? "g" : culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat);
                }
                else
                {
                    ReturnDate = string.Empty;
                }
                RemainingTime = currentOrder.CreateRemainingTime();
                CommentOfPurchaser = currentOrder.Instruction;

                // This is cleared before the null check so that entries from a previously shown
                // order never remain. AdditionalOrderInfos and AdditionalOrderInfosLongText are
                // reset to null when the new order has no entries list.
                CurrentAdditionalOrderInfoViewModels.Clear();
                if (currentOrder.AdditionalOrderInformationEntries != null)
                {
                    var additionalEntries = new List<AdditionalOrderInformationEntryViewModel>();
                    var additionalEntriesLongText = new List<AdditionalOrderInformationEntryViewModel>();
                    foreach (var entry in currentOrder.AdditionalOrderInformationEntries)
                    {
                        if (!string.IsNullOrWhiteSpace(entry.SelectedValue))
                        {
                            // Values of up to 100 characters go to the short list and longer ones
                            // to the long-text list. For example, 100 characters stays short and
                            // 101 goes to the long list. Blank or whitespace-only values are
                            // skipped entirely.
                            if (entry.SelectedValue.Length <= 100)
                            {
                                additionalEntries.Add(GetAdditionalOrderInformationEntryViewModel(entry));
                            }
                            else
                            {
                                additionalEntriesLongText.Add(GetAdditionalOrderInformationEntryViewModel(entry));
                            }

                            // An entry is added to this collection in addition to one of the two
                            // sorted lists, so every entry with a value appears here once. The
                            // view model built here is a separate instance from the one placed in
                            // the sorted list.
                            CurrentAdditionalOrderInfoViewModels.Add(GetAdditionalOrderInformationEntryViewModel(entry));
                        }

                    }

                    // Both lists are sorted by Position after being split, so the relative order
                    // within each list follows Position rather than the order of the entries on
                    // the order.
                    AdditionalOrderInfos = additionalEntries.OrderBy(i => i.Position).ToList();
                    AdditionalOrderInfosLongText = additionalEntriesLongText.OrderBy(i => i.Position).ToList();

                    // The AdditionalOrderInfosLongText setter already sets this visibility, so
                    // this only repeats the Visible case. If the order has no entries list at all,
                    // the long-text section is hidden.
                    if (AdditionalOrderInfosLongText.Count > 0)
                    {
                        AdditionalOrderInformationLongTextVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    AdditionalOrderInfos = null;
                    AdditionalOrderInfosLongText = null;
                }

                setLabCommentVisibility();

                // Files can be edited only while the order is still being created by a dentist or
                // a specialist.
                CanEditAdditionalFiles = currentOrder.State == OrderState.NotInCart;

                // A dentist client viewing as recipient sees the treating-recommendation header;
                // all others see the purchaser-comment header. This matches the title choice
                // above.
                CommentsHeader = (runtimeData.ClientType == PortalClientType.CerecConnectOrder) && runtimeData.UserRoleFilter == UserRole.Contractor
                    ? PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewTreatingRecommendationSectionHeader)
                    : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ResPortalCheckOrderViewCommentOfPurchaserHeader);

                // Both file collections are cleared and refilled together, so the Nth list entry
                // always wraps the Nth file view model.
                AdditionalFileViewModels.Clear();
                AdditionalFileListViewModels.Clear();
                foreach (var file in currentOrder.AdditionalFiles)
                {
                    var viewModel = GetAdditionalFileViewModel(file);
                    AdditionalFileViewModels.Add(viewModel);
                    AdditionalFileListViewModels.Add(GetAdditionalFileListViewModel(viewModel));
                }

                // Fire-and-forget call: SetOrder returns before any thumbnail is loaded, and an
                // exception thrown inside the async void loader is not observed by SetOrder's
                // caller.
                getThumbnailsAsync();
            }
        }

        /// <summary>
        /// A Predicate to determine the can execute state for the ShowAdditionalFileCommand
        /// </summary>
        public bool CanShowAdditionalFile(object parameter)
        {
            var canShowAdditionalFile = false;
            // Only a bare AdditionalFileViewModel can enable the command. A list wrapper as the
            // parameter yields false here, although ShowAdditionalFileAsync would accept it.
            var viewModel = parameter as AdditionalFileViewModel;
            if (viewModel != null)
            {
                canShowAdditionalFile = viewModel.CanShowAdditionalFile(parameter);
            }

            return canShowAdditionalFile;
        }

        /// <summary>
        /// Blocks the input of the interface and shows a waiting indicator
        /// </summary>
        public override void ShowWaitingIndicator()
        {
            // The flag records that this view model itself asked for the indicator. An external
            // hide (calledInternally false) clears the indicator but leaves the flag set.
            viewModelNeedsWaitingIndicatorVisible = true;
            ControlsEnabled = false;
            WaitingIndicatorVisible = true;
        }

        /// <summary>
        /// Hides the waiting indicator and allows input
        /// </summary>
        public override void HideWaitingIndicator(bool calledInternally = true)
        {
            if (calledInternally)
            {
                viewModelNeedsWaitingIndicatorVisible = false;
            }

            // Re-enables input together with hiding the indicator. The two are always switched as
            // a pair.
            ControlsEnabled = true;
            WaitingIndicatorVisible = false;
        }

        #endregion
    }
}
