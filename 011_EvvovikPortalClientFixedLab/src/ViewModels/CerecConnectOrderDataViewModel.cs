/*
 * Backs the page where the user edits an order's lab, patient gender, insurance, return date and
 * time, instructions and additional files. It copies an Order into WPF dependency properties,
 * tracks edits, checks that the required fields are filled and writes the values back to the
 * order. SetOrderAsync is the entry point. It clears the state and reloads everything with
 * IsInitialized false, so that loading doesn't count as an edit. It then fills the favourite lab
 * list, checks the insurance option and validates. After that, OnPropertyChanged marks pending
 * changes, recomputes the delivery date and time text and revalidates, which asks the state
 * machine to enable or disable order submission. UpdateOrderAsync copies the properties back into
 * the same current order and sends it, while the file commands register, upload, download, cancel
 * and delete that order's additional files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.FixedLab.Repository;
using Evvovik.PortalClient.NavigationService;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using File = Evvovik.PortalClient.Domain.Model.File;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;

namespace Evvovik.PortalClient.FixedLab.ViewModels
{
    /// <summary>
    /// Exported through MEF as ICerecConnectOrderDataViewModel. Views bind to its dependency
    /// properties and commands, and its IDataErrorInfo indexer flags required fields that are
    /// empty. Dispose detaches it from the message center's favourite-lab event.
    /// </summary>
    [Export(typeof(ICerecConnectOrderDataViewModel))]
    public class CerecConnectOrderDataViewModel : ViewModelBase, ICerecConnectOrderDataViewModel, IDisposable, IDataErrorInfo
    {
        /// <summary>
        /// Function name passed to FunctionEnabledAsync in checkInsuranceOptionsAsync; the answer
        /// becomes IsPatientInsuranceSelectable, which decides whether an insurance type is
        /// required.
        /// </summary>
        private const string insuranceFunctionName = "GermanInsuranceSelect";
        /// <summary>
        /// Compared with the lowercased material class Name and BaseName of each restoration; a
        /// single match makes the additional instructions mandatory.
        /// </summary>
        private const string allMaterialsClass = "all materials";
        /// <summary>
        /// Serves as the "no time chosen" time of day. A DeliveryTime of 420 or less shows the
        /// localized "now" text, and UpdateOrderAsync marks the return time as mandatory only above
        /// 470 (this value plus 50).
        /// </summary>
        private const double returnTimeNaN = 420; //7:00h in minutes
        /// <summary>
        /// Width and height, together with the next constant, passed to DownloadThumbnailPreview
        /// for each additional file loaded in InitializePropertiesAsync.
        /// </summary>
        private const int thumbnailWidth = 44;
        private const int thumbnailHeight = 44;
        /// <summary>
        /// Limit on the local AdditionalFiles collection, enforced in AddAdditionalFileAsync; each
        /// picked file beyond it is refused separately.
        /// </summary>
        private const int maximumNumberOfAdditionalFiles = 32;
        private readonly IUserData userData;
        private readonly IPortalClientData portalClientData;
        private readonly IMessageCenter messageCenter;
        private readonly ICustomerData customerData;
        /// <summary>
        /// Registers added files with the order, creates file entries and loads thumbnail previews;
        /// the streaming service on the next line does the actual upload and download.
        /// </summary>
        private readonly IFileTransferData fileTransferData;
        private readonly IStreamingFileTransferData streamingFileTransferData;
        private ICommand addLabToFavouritsCommand;
        private ICommand selectLabCommand;
        private ICommand showAdditionalFileCommand;
        private ICommand cancelFileDownloadCommand;
        private ICommand addAdditionalFileCommand;
        private ICommand deleteAdditionalFileCommand;
        private ICommand setAdditionalFilesListboxSelectionCommand;

        /// <summary>
        /// Set by any tracked property change after initialization; cleared by clearProperties and
        /// after UpdateOrderAsync succeeds.
        /// </summary>
        private bool hasPendingChanges;
        /// <summary>
        /// True while the order's upload state is Pending or Uploading; ValidateOrderDataAsync
        /// requires it before submission can be enabled for orders in state None.
        /// </summary>
        private bool orderUploading;
        /// <summary>
        /// Set by checkIfAdditionalInstructionsAreMandatory and read by ValidateOrderDataAsync and
        /// the error indexer.
        /// </summary>
        private bool additionalInstructionsAreMandatory;
        /// <summary>
        /// Checksum that the listbox selection command compares against to toggle the selection.
        /// Null means nothing is remembered; an empty string is stored when a file is added or
        /// deleted while no item is selected.
        /// </summary>
        protected string lastSelectedAdditionalFileChecksum;
        /// <summary>
        /// Replaced in the constructor by a CerecConnectOrderData instance;
        /// initFavouriteLabListAsync casts it to that concrete type, so it must stay that type.
        /// </summary>
        protected ICerecConnectOrderData cerecConnectOrderData;

        /// <summary>
        /// False while SetOrderAsync loads an order; OnPropertyChanged tracks changes and runs the
        /// delivery-time logic only while it is true.
        /// </summary>
        public static readonly DependencyProperty IsInitializedProperty = DependencyProperty.Register("IsInitialized", typeof(bool), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty PatientNameProperty = DependencyProperty.Register("PatientName", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty DentistNameProperty = DependencyProperty.Register("DentistName", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty PatientAgeProperty = DependencyProperty.Register("PatientAge", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty FavouriteLabListProperty = DependencyProperty.Register("FavouriteLabList", typeof(ObservableCollection<Lab>), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedLabProperty = DependencyProperty.Register("SelectedLab", typeof(Lab), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedGenderProperty = DependencyProperty.Register("SelectedGender", typeof(char), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata('\0'));
        public static readonly DependencyProperty SelectedInsuranceTypeProperty = DependencyProperty.Register("SelectedInsuranceType", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty DeliveryDateProperty = DependencyProperty.Register("DeliveryDate", typeof(DateTime?), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to returnTimeNaN, so a fresh instance starts with no time chosen.
        /// </summary>
        public static readonly DependencyProperty DeliveryTimeProperty = DependencyProperty.Register("DeliveryTime", typeof(double), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(returnTimeNaN));
        /// <summary>
        /// Either a culture-formatted short time, the localized "now" text, or empty when the
        /// loaded order's return time isn't mandatory.
        /// </summary>
        public static readonly DependencyProperty ShownDeliveryTimeProperty = DependencyProperty.Register("ShownDeliveryTime", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty AdditionalFilesProperty = DependencyProperty.Register("AdditionalFiles", typeof(ObservableCollection<File>), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty AdditionalInstructionsProperty = DependencyProperty.Register("AdditionalInstructions", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty IsPatientInsuranceSelectableProperty = DependencyProperty.Register("IsPatientInsuranceSelectable", typeof(bool), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(false));
        /// <summary>
        /// The default metadata is built once when the type's statics are initialized, so this
        /// default is the date of that moment; clearProperties resets it to the current date.
        /// </summary>
        public static readonly DependencyProperty BlackoutDateProperty = DependencyProperty.Register("BlackoutDate", typeof(DateTime), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(DateTime.Now.Date));
        /// <summary>
        /// Excluded from pending-change tracking in OnPropertyChanged, so selecting a file in the
        /// list never marks the order as changed.
        /// </summary>
        public static readonly DependencyProperty AdditionalFilesListboxSelectedItemProperty = DependencyProperty.Register("AdditionalFilesListboxSelectedItem", typeof(File), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata((object)null));
        public static readonly DependencyProperty AdditionalInstructionsHeaderProperty = DependencyProperty.Register("AdditionalInstructionsHeader", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty GenderHeaderProperty = DependencyProperty.Register("GenderHeader", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty InsuranceTypeHeaderProperty = DependencyProperty.Register("InsuranceTypeHeader", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty LabHeaderProperty = DependencyProperty.Register("LabHeader", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));
        /// <summary>
        /// Defaults to true and isn't assigned anywhere in this class.
        /// </summary>
        public static readonly DependencyProperty LabLockProperty = DependencyProperty.Register("LabLock", typeof(bool), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(true));
        public static readonly DependencyProperty ReturnDateHeaderProperty = DependencyProperty.Register("ReturnDateHeader", typeof(string), typeof(CerecConnectOrderDataViewModel), new PropertyMetadata(""));

        public bool IsInitialized
        {
            get { return (bool)GetValue(IsInitializedProperty); }
            set { SetValue(IsInitializedProperty, value); }
        }

        public string PatientName
        {
            get { return (string)GetValue(PatientNameProperty); }
            set { SetValue(PatientNameProperty, value); }
        }

        public string DentistName
        {
            get { return (string)GetValue(DentistNameProperty); }
            set { SetValue(DentistNameProperty, value); }
        }

        public string PatientAge
        {
            get { return (string)GetValue(PatientAgeProperty); }
            set { SetValue(PatientAgeProperty, value); }
        }

        public ObservableCollection<Lab> FavouriteLabList
        {
            get { return (ObservableCollection<Lab>)GetValue(FavouriteLabListProperty); }
            set { SetValue(FavouriteLabListProperty, value); }
        }

        public Lab SelectedLab
        {
            get { return (Lab)GetValue(SelectedLabProperty); }
            set { SetValue(SelectedLabProperty, value); }
        }

        public char SelectedGender
        {
            get { return (char)GetValue(SelectedGenderProperty); }
            set { SetValue(SelectedGenderProperty, value); }
        }

        public string SelectedInsuranceType
        {
            get { return (string)GetValue(SelectedInsuranceTypeProperty); }
            set { SetValue(SelectedInsuranceTypeProperty, value); }
        }

        public DateTime? DeliveryDate
        {
            get { return (DateTime?)GetValue(DeliveryDateProperty); }
            set { SetValue(DeliveryDateProperty, value); }
        }

        public double DeliveryTime
        {
            get { return (double)GetValue(DeliveryTimeProperty); }
            set { SetValue(DeliveryTimeProperty, value); }
        }

        public string ShownDeliveryTime
        {
            get { return (string)GetValue(ShownDeliveryTimeProperty); }
            set { SetValue(ShownDeliveryTimeProperty, value); }
        }

        public ObservableCollection<File> AdditionalFiles
        {
            get { return (ObservableCollection<File>)GetValue(AdditionalFilesProperty); }
            set { SetValue(AdditionalFilesProperty, value); }
        }

        public string AdditionalInstructions
        {
            get { return (string)GetValue(AdditionalInstructionsProperty); }
            set { SetValue(AdditionalInstructionsProperty, value); }
        }

        public bool IsPatientInsuranceSelectable
        {
            get { return (bool)GetValue(IsPatientInsuranceSelectableProperty); }
            set { SetValue(IsPatientInsuranceSelectableProperty, value); }
        }

        public DateTime BlackoutDate
        {
            get { return (DateTime)GetValue(BlackoutDateProperty); }
            set { SetValue(BlackoutDateProperty, value); }
        }

        public File AdditionalFilesListboxSelectedItem
        {
            get { return (File)GetValue(AdditionalFilesListboxSelectedItemProperty); }
            set { SetValue(AdditionalFilesListboxSelectedItemProperty, value); }
        }

        public string AdditionalInstructionsHeader
        {
            get { return (string)GetValue(AdditionalInstructionsHeaderProperty); }
            set { SetValue(AdditionalInstructionsHeaderProperty, value); }
        }

        public string GenderHeader
        {
            get { return (string)GetValue(GenderHeaderProperty); }
            set { SetValue(GenderHeaderProperty, value); }
        }

        public string InsuranceTypeHeader
        {
            get { return (string)GetValue(InsuranceTypeHeaderProperty); }
            set { SetValue(InsuranceTypeHeaderProperty, value); }
        }

        public string LabHeader
        {
            get { return (string)GetValue(LabHeaderProperty); }
            set { SetValue(LabHeaderProperty, value); }
        }

        public bool LabLock
        {
            get { return (bool)GetValue(LabLockProperty); }
            set { SetValue(LabLockProperty, value); }
        }

        public string ReturnDateHeader
        {
            get { return (string)GetValue(ReturnDateHeaderProperty); }
            set { SetValue(ReturnDateHeaderProperty, value); }
        }

        /// <summary>
        /// Backed by a plain field rather than a dependency property, so bindings get no change
        /// notification when it flips.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                return hasPendingChanges;
            }
        }

        /// <summary>
        /// Always true here.
        /// </summary>
        public bool CanEditAdditionalFiles => true;

        /// <summary>
        /// Each command is created on first read and cached in its field, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand AdditionalFilesListboxSelectionCommand => setAdditionalFilesListboxSelectionCommand ?? (setAdditionalFilesListboxSelectionCommand = new RelayCommand(AdditionalFilesListboxSelection));

        public ICommand AddLabToFavouritsCommand => addLabToFavouritsCommand ?? (addLabToFavouritsCommand = new RelayCommand(AddLabToFavourits));

        public ICommand SelectLabCommand => selectLabCommand ?? (selectLabCommand = new AsyncRelayCommand(SelectLabAsync));

        /// <summary>
        /// Paired with CanShowAdditionalFile; the cancel command below is paired with
        /// CanCancelFileDownload, and both are rechecked when invalidateRequeryInDispatcher runs.
        /// </summary>
        public ICommand ShowAdditionalFileCommand => showAdditionalFileCommand ?? (showAdditionalFileCommand = new AsyncRelayCommand(ShowAdditionalFileAsync, CanShowAdditionalFile));

        public ICommand CancelFileDownloadCommand => cancelFileDownloadCommand ?? (cancelFileDownloadCommand = new RelayCommand(CancelFileDownload, CanCancelFileDownload));

        public ICommand AddAdditionalFileCommand => addAdditionalFileCommand ?? (addAdditionalFileCommand = new AsyncRelayCommand(AddAdditionalFileAsync));

        public ICommand DeleteAdditionalFileCommand => deleteAdditionalFileCommand ?? (deleteAdditionalFileCommand = new AsyncRelayCommand(DeleteAdditionalFileAsync));
        
        public string Product
        {
            get
            {
                var fileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
                string[] productInfoArray = fileName.Split('.')[1].Split('@');
                return $"CEREC Ortho@{productInfoArray[1]}";
            }
        }

        [ImportingConstructor]
        public CerecConnectOrderDataViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUserData userData,
            ICerecConnectOrderData cerecConnectOrderData, IPortalClientData portalClientData, IFileTransferData fileTransferData, IStreamingFileTransferData streamingFileTransferData,
            ICustomerData customerData, IMessageCenter messageCenter) : base(runtimeData, messageHandler)
        {
            // The collections are created once here and afterwards only cleared and refilled, so
            // bound views keep the same instances.
            SetValue(AdditionalFilesProperty, new ObservableCollection<File>());
            SetValue(FavouriteLabListProperty, new ObservableCollection<Lab>());
            ShownDeliveryTime = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_Now);
            this.userData = userData;
            // The order-data service used by every server call in this class is built here, on a
            // repository over a client from ClientFactory.
            this.cerecConnectOrderData = new CerecConnectOrderData(new CerecConnectOrderRepository(ClientFactory.GetCerecConnectOrderClient(runtimeData, messageHandler), messageHandler), runtimeData);
            this.portalClientData = portalClientData;
            this.fileTransferData = fileTransferData;
            this.streamingFileTransferData = streamingFileTransferData;
            this.customerData = customerData;
            this.messageCenter = messageCenter;

            // Removed again in dispose(true); as long as the handler is attached, the message
            // center holds a reference to this instance.
            this.messageCenter.FavoriteLabsListUpdated += onFavoriteLabsChanged;
        }

        /// <summary>
        /// The save button for an order in state None depends on orderUploading, so every upload-state
        /// change recomputes it and revalidates.
        /// </summary>
        private void orderUploadInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the upload info recomputes the flag. Validation is queued on
            // the application dispatcher because it reads and writes dependency properties, which
            // belong to the UI thread.
            orderUploading = currentOrder.OrderUploadInfo.UploadState == FileState.Pending || currentOrder.OrderUploadInfo.UploadState == FileState.Uploading;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Func<Task>(ValidateOrderDataAsync));
        }

        private void setLabIcon(Guid labId, BitmapImage labImage, bool saveImage, string saveFileName = null)
        {
            // Every lab in the list with a matching Uid gets the image. If no lab matches, for
            // example because the list was cleared while the icon was loading, nothing is set and
            // nothing is saved.
            foreach (Lab lab in FavouriteLabList)
            {
                if (lab.Uid == labId)
                {
                    lab.CompanyImage = labImage;

                    if (saveImage)
                    {
                        //Save new LabImage
                        using (FileStream stream = new FileStream(saveFileName, FileMode.Create))
                        {
                            PngBitmapEncoder encoder = new PngBitmapEncoder { Interlace = PngInterlaceOption.On };
                            encoder.Frames.Add(BitmapFrame.Create(labImage));
                            encoder.Save(stream);
                        }
                    }
                }
            }
        }

        private void checkIfAdditionalInstructionsAreMandatory()
        {
            // Reset first, so an order without an "all materials" restoration ends up not
            // mandatory, with the normal header text.
            additionalInstructionsAreMandatory = false;
            AdditionalInstructionsHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_AdditionalInstructions);

            bool allMaterialInOrder = false;

            foreach (Restoration restoration in currentOrder.Restorations)
            {
                // Checks Name first and then BaseName. ToLower makes a value such as "All
                // Materials" match, and the first match stops the loop. An order with no
                // restorations leaves the instructions optional.
                if (!string.IsNullOrWhiteSpace(restoration.MaterialClass.Name) && restoration.MaterialClass.Name.ToLower().Equals(allMaterialsClass))
                {
                    allMaterialInOrder = true;
                    break;
                }

                if (!string.IsNullOrWhiteSpace(restoration.MaterialClass.BaseName) && restoration.MaterialClass.BaseName.ToLower().Equals(allMaterialsClass))
                {
                    allMaterialInOrder = true;
                    break;
                }
            }

            if (allMaterialInOrder)
            {
                additionalInstructionsAreMandatory = true;
                AdditionalInstructionsHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_AdditionalInstructions_Mandatory);
            }
        }

        /// <summary>
        /// Resets every editable property between orders. DeliveryDate is set to the current date
        /// and time rather than null, and InitializePropertiesAsync overwrites it only when the
        /// order has a return date.
        /// </summary>
        private void clearProperties()
        {
            FavouriteLabList.Clear();
            PatientName = "";
            DentistName = "";
            PatientAge = "";
            SelectedLab = null;
            SelectedGender = '\0';
            SelectedInsuranceType = "";
            DeliveryDate = DateTime.Now;
            DeliveryTime = returnTimeNaN;
            AdditionalFiles.Clear();
            AdditionalInstructions = "";
            BlackoutDate = DateTime.Now.Date;
            AdditionalFilesListboxSelectedItem = null;
            hasPendingChanges = false;
        }

        private void updateDeliveryDateWithDeliveryTime(DateTime selectedCalendarDate, double minutes)
        {
            // Drops the time part and adds the minutes. For example, a date at 14:30 with 480
            // minutes becomes 08:00 on the same day.
            DateTime calendarDate = selectedCalendarDate.Date;
            DeliveryDate = calendarDate.AddMinutes(minutes);//minutes to time
        }

        /// <summary>
        /// Chooses each header's text from whether its field is filled. It runs after every
        /// property change and at the end of SetOrderAsync. Setting a header to the text it already
        /// has raises no further change.
        /// </summary>
        protected void updateHeaders()
        {
            if (SelectedGender.Equals('\0'))
            {
                GenderHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_GenderNotSelected);
            }
            else
            {
                GenderHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_Gender);
            }

            if (string.IsNullOrWhiteSpace(SelectedInsuranceType))
            {
                InsuranceTypeHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelections_InsuranceNotSelected);
            }
            else
            {
                InsuranceTypeHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_Insurance);
            }

            LabHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_VitaOrder_Laboratory);

            if (!DeliveryDate.HasValue)
            {
                ReturnDateHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_ReturnDateNotSelected);
            }
            else
            {
                ReturnDateHeader = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_ReturnDate);
            }
        }

        /// <summary>
        /// Returns void and doesn't wait for the download. The continuation uses
        /// TaskScheduler.FromCurrentSynchronizationContext, so this method has to be called on a
        /// thread that has a synchronization context, such as the UI thread.
        /// </summary>
        protected virtual void getSpecialLabIconAsync(Guid labId)
        {
            BitmapImage defaultLabImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalChat_AvatarCompany);
            DirectoryHelper.CheckPortalClientTempDirectory(runtimeData);
            string directory = DirectoryHelper.GetPortalClientTempDirectory(runtimeData);
            // The cache file is named after the lab id, inside the portal client temp directory,
            // which is checked first.
            string fileName = Path.Combine(directory, $"{labId}.png");

            //Image schon im Temp Ordner vorhanden? dann nehme das.
            if (System.IO.File.Exists(fileName))
            {
                BitmapImage labImage = new BitmapImage(new Uri(fileName));
                setLabIcon(labId, labImage, false, null);
                return;
            }

            GetLabIconResult getLabIconResult = new GetLabIconResult();
            // Fetches the icon off the calling thread. If the fetch throws, the error is reported
            // and getLabIconResult keeps its freshly constructed value.
            Task.Run(async () =>
            {
                try
                {
                    getLabIconResult = await cerecConnectOrderData.GetLabIconAsync(labId);
                }
                catch (Exception e)
                {
                    messageHandler.HandleException(e, false, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.Details_ErrorInternetConnectionLabIconGet, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", false, false, "", "getSpecialLabIconAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 905);
                    //The icon couldn't be loaded, because of IO or WebException. Maybe there is no internet connection.
                }
            }).ContinueWith(assignThumbnailPreview =>
            {
                // Runs on the captured context, so setLabIcon changes the Lab objects on that
                // thread. Any status other than success falls back to the default company avatar.
                if (getLabIconResult.Status == GetLabIconResultCode.GetLabIconSuccessful)
                {
                    using (MemoryStream stream = new MemoryStream(getLabIconResult.Icon))
                    {
                        BitmapImage labImage = new BitmapImage();
                        labImage.BeginInit();
                        // OnLoad reads the whole stream during EndInit, so the MemoryStream can be
                        // disposed when the using block ends. Freeze makes the image immutable so
                        // it can be used across threads.
                        labImage.CacheOption = BitmapCacheOption.OnLoad;
                        labImage.StreamSource = stream;
                        labImage.EndInit();
                        labImage.Freeze();

                        setLabIcon(labId, labImage, true, fileName);
                    }
                }
                else
                {
                    // Kein Bild bzw. fehlerhaftes Bild? dann nimm das DefaultLabBild 
                    setLabIcon(labId, defaultLabImage, false, null);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Registers the file with the order through fileTransferData and uploads it only if
        /// registration succeeded. The caller has already put the file into AdditionalFiles, so
        /// this method either keeps it or removes it again.
        /// </summary>
        protected virtual async Task addAdditionalFileAsync(File file)
        {
            AddFileResult addFileResult = new AddFileResult();

            try
            {
                addFileResult = await fileTransferData.AddAdditionalFileAsync(currentOrder, file);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.PortalClient_Msg_InvalidFilePath, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "addAdditionalFileAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 946);
            }

            if (addFileResult.Status == AddFileResultCode.AddFileSuccessful)
            {
                try
                {
                    await streamingFileTransferData.UploadFileAsync(file, currentOrder, System.Threading.CancellationToken.None);
                    // Added to the order's own list only after the upload call returns without
                    // throwing.
                    currentOrder.AdditionalFiles.Add(file);
                    // Remembers the checksum of the current selection, which
                    // AddAdditionalFileAsync set to the new file, so that the listbox toggle logic
                    // knows which file is selected.
                    if (AdditionalFilesListboxSelectedItem != null)
                    {
                        lastSelectedAdditionalFileChecksum = AdditionalFilesListboxSelectedItem.Checksum;
                    }
                    else
                    {
                        lastSelectedAdditionalFileChecksum = string.Empty;
                    }

                    // Lets the command manager recheck CanShowAdditionalFile and
                    // CanCancelFileDownload for the new file.
                    await invalidateRequeryInDispatcher();

                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_AddFileFailed, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "addAdditionalFileAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 970);
                }
                return;
            }
            // Reached when registration returned another status or threw; the entry that
            // AddAdditionalFileAsync added is taken out of the view again.
            if (AdditionalFiles.Contains(file))
            {
                AdditionalFiles.Remove(file);
            }
        }

        /// <summary>
        /// Standard dispose pattern; only the managed path detaches the favourite-labs event
        /// handler.
        /// </summary>
        protected virtual void dispose(bool disposing)
        {
            if (disposing)
            {
                messageCenter.FavoriteLabsListUpdated -= onFavoriteLabsChanged;
            }
        }

        protected virtual async Task invalidateRequeryInDispatcher()
        {
            // Posts InvalidateRequerySuggested to the UI dispatcher; awaiting the
            // DispatcherOperation waits until it has run.
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(CommandManager.InvalidateRequerySuggested));
        }

        protected virtual async Task checkInsuranceOptionsAsync()
        {
            try
            {
                bool insuranceSelectEnabled = await portalClientData.FunctionEnabledAsync(insuranceFunctionName);
                // If FunctionEnabledAsync throws, the property keeps its previous value, because
                // clearProperties doesn't reset it.
                IsPatientInsuranceSelectable = insuranceSelectEnabled;
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_ExceptionWhileUpdating, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "checkInsuranceOptionsAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1007);
            }
        }

        protected virtual async Task initFavouriteLabListAsync(List<Guid> addedLabIds = null)
        {
            GetFavoriteLabsSelectListResult result = new GetFavoriteLabsSelectListResult();

            try
            {
                // Passes the part after the first '@' of the product string; for "X@Y" the
                // argument is "Y".
                result = await ((CerecConnectOrderData)cerecConnectOrderData).GetOrthoLabsSelectListAsync(runtimeData.ControlData.ComProductInfo.Product.Split('@')[1]);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_LabSelectListUpdate, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "initFavouriteLabListAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1027);
            }

            // For any other status, including one left by a caught exception, the current list and
            // selection stay as they are.
            if (result.Status == GetFavoriteLabsResultCode.Success)
            {
                FavouriteLabList.Clear();
                // With no current order the list is only cleared.
                if (currentOrder != null)
                {
                    await showLabSelectList(result, addedLabIds);
                }

                // This runs after showLabSelectList; the first entry of the server list is selected
                // only when no lab of the shown list is selected yet.
                if (result.LabList.Count > 0 && !FavouriteLabList.Contains(SelectedLab))
                {
                    await SelectLabAsync(result.LabList.First<Lab>());
                }
            }
        }

        /// <summary>
        /// Async void because it handles the message center event. The ids of newly added labs are
        /// passed on, so the last of them becomes the preferred selection.
        /// </summary>
        protected virtual async void onFavoriteLabsChanged(List<Guid> addedLabIds)
        {
            await initFavouriteLabListAsync(addedLabIds);
        }

        protected virtual async Task showLabSelectList(GetFavoriteLabsSelectListResult result, List<Guid> addedLabIds)
        {
            // Chooses the preferred lab id in this order: the last newly added lab, then the
            // order's contractor, then the user's last selected favourite. It stays Guid.Empty
            // when none of these exists.
            Guid labIdToSelected = Guid.Empty;

            if (addedLabIds != null && addedLabIds.Any())
            {
                labIdToSelected = addedLabIds.Last();
            }
            else if (currentOrder.Contractor != null)
            {
                labIdToSelected = currentOrder.Contractor.Uid;
            }
            else if (runtimeData.User.LastSelectedFavoriteReceiverId.HasValue && runtimeData.User.LastSelectedFavoriteReceiverId != Guid.Empty)
            {
                labIdToSelected = runtimeData.User.LastSelectedFavoriteReceiverId.Value;
            }

            // When the order already has a contractor, that lab goes first in the list. It is
            // taken from the server list if present; otherwise the lab with labIdToSelected is
            // fetched on its own.
            if (currentOrder.Contractor != null)
            {
                Lab lab = result.LabList.Find((Lab l) => l.Uid.Equals(currentOrder.Contractor.Uid));
                if (lab != null)
                {
                    FavouriteLabList.Add(lab);
                    await SelectLabAsync(lab);
                }
                else
                {
                    GetLabResult getLabResult = new GetLabResult();
                    try
                    {
                        // On an exception or a failed status, nothing is added here and the
                        // contractor isn't selected in this step.
                        getLabResult = await customerData.GetLabByIdAsync(labIdToSelected);
                    }
                    catch (Exception ex)
                    {
                        messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorLabelGet, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "showLabSelectList", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1109);
                    }

                    if (getLabResult.Status == GetLabResultCode.GetLabSuccessful)
                    {
                        FavouriteLabList.Add(getLabResult.Lab);
                        await SelectLabAsync(getLabResult.Lab);
                    }
                }
            }
            else if (labIdToSelected != Guid.Empty)
            {
                Lab labToSelect = result.LabList.Find((Lab l) => l.Uid.Equals(labIdToSelected));
                if (labToSelect != null)
                {
                    FavouriteLabList.Add(labToSelect);
                    await SelectLabAsync(labToSelect);
                }
            }

            // The remaining labs follow, sorted by CompanyName, skipping labIdToSelected. For
            // example, with preferred lab L2 "Gamma" and server labs "Beta", "Alpha", L2, the list
            // becomes Gamma, Alpha, Beta.
            foreach (Lab item in result.LabList.OrderBy((Lab l) => l.CompanyName))
            {
                Guid uid = item.Uid;
                if (!uid.Equals(labIdToSelected))
                {
                    FavouriteLabList.Add(item);
                }
            }

            // Starts an icon load for every lab now in the list; each load fills in its image
            // later on the UI context.
            foreach (Lab favouriteLab in FavouriteLabList)
            {
                getSpecialLabIconAsync(favouriteLab.Uid);
            }
        }

        /// <summary>
        /// Async void override of the dependency-property change hook. Changes are tracked only
        /// after SetOrderAsync has finished loading, and the listbox selection and IsInitialized
        /// itself are excluded.
        /// </summary>
        protected override async void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (IsInitialized && !e.Property.Name.Equals("AdditionalFilesListboxSelectedItem") && !e.Property.Name.Equals("IsInitialized"))
            {
                hasPendingChanges = true;

                //delivery-time-workflow
                if (e.Property.Name.Equals(DeliveryTimeProperty.Name) || e.Property.Name.Equals(DeliveryDateProperty.Name))
                {
                    // If DeliveryTime is 420 or more, DeliveryDate becomes its date plus that many
                    // minutes; for example, 480 gives 08:00. Below 420, it becomes midnight.
                    // Setting DeliveryDate here runs this handler again, but the second pass
                    // computes the same value, so no further change is raised.
                    if (DeliveryDate.HasValue)
                    {
                        if (DeliveryTime >= returnTimeNaN)
                        {
                            updateDeliveryDateWithDeliveryTime(DeliveryDate.Value, DeliveryTime);
                        }
                        else
                        {
                            updateDeliveryDateWithDeliveryTime(DeliveryDate.Value, 0);
                        }
                    }

                    // Exactly 420 still shows the "now" text; only later times are shown as a
                    // clock time.
                    if (DeliveryTime > returnTimeNaN)
                    {
                        DateTime time = new DateTime();
                        // Adds the minutes to DateTime.MinValue at midnight to get just a time of
                        // day; for example, 510 is formatted as 08:30 in the current culture's
                        // short time pattern.
                        time = time.AddMinutes(DeliveryTime);
                        ShownDeliveryTime = time.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                    }
                    else
                    {
                        ShownDeliveryTime = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_Now);
                    }
                }

                // Only these edits can change whether submission is allowed, so only they trigger
                // a revalidation.
                if (e.Property.Name.Equals(DeliveryDateProperty.Name) || e.Property.Name.Equals(SelectedGenderProperty.Name) || e.Property.Name.Equals(SelectedInsuranceTypeProperty.Name) || e.Property.Name.Equals(SelectedLabProperty.Name)
                    || e.Property.Name.Equals(DeliveryTimeProperty.Name) || e.Property.Name.Equals(AdditionalInstructionsProperty.Name))
                {
                    await ValidateOrderDataAsync();
                }
            }
            // Runs for every change, including changes made while IsInitialized is false.
            updateHeaders();
        }

        /// <summary>
        /// Only a file that is currently Downloading can be cancelled; any other parameter type
        /// gives false.
        /// </summary>
        public bool CanCancelFileDownload(object parameter)
        {
            var result = false;

            if (parameter is File fileToCancel)
            {
                result = fileToCancel.CurrentFileState == FileState.Downloading;
            }

            return result;
        }

        public bool CanShowAdditionalFile(object parameter)
        {
            var result = false;

            if (parameter is File file)
            {
                // None and Uploading are allowed as well as UploadCompleted. The user must also have
                // the Dentist_Order_AdditionalFiles_Show workflow.
                result = file.CurrentFileState == FileState.None 
                         || file.CurrentFileState == FileState.UploadCompleted 
                         || file.CurrentFileState == FileState.Uploading;

                result = result && runtimeData.UserWorkflows.Contains(Workflows.Dentist_Order_AdditionalFiles_Show.ToString());
            }

            return result;
        }

        /// <summary>
        /// Counts an insurance type as selected when insurance isn't selectable, and the
        /// instructions as valid when they aren't mandatory. These are the same rules the error
        /// indexer uses to mark fields.
        /// </summary>
        public virtual async Task ValidateOrderDataAsync()
        {
            bool enableSave = false;
            bool labSelected = SelectedLab != null;
            bool genderSelected = !SelectedGender.Equals('\0');
            bool insuranceSelected = true;

            if (IsPatientInsuranceSelectable)
            {
                insuranceSelected = !string.IsNullOrWhiteSpace(SelectedInsuranceType);
            }

            bool deliveryDateSelected = DeliveryDate.HasValue;
            bool additionalInstructionsValid = true;

            if (additionalInstructionsAreMandatory)
            {
                additionalInstructionsValid = !string.IsNullOrWhiteSpace(AdditionalInstructions);
            }

            // Only None and NotInCart orders request a state-machine action; any other state
            // leaves the save actions as they are. For None orders, saving as new
            // additionally needs orderUploading.
            if (currentOrder.State == OrderState.None)
            {
                enableSave = labSelected && genderSelected && insuranceSelected && deliveryDateSelected && orderUploading && additionalInstructionsValid;
                await requestStateMachineActionAsync(enableSave ? StateMachineActionRequest.EnableSubmitOrder : StateMachineActionRequest.DisableSubmitOrder, null);
            }
            else if (currentOrder.State == OrderState.NotInCart)
            {
                //You can only change the data if the order isn't already sent
                enableSave = labSelected && genderSelected && insuranceSelected && deliveryDateSelected && additionalInstructionsValid;
                await requestStateMachineActionAsync(enableSave ? StateMachineActionRequest.EnableSubmitOrder : StateMachineActionRequest.DisableSubmitOrder, null);
            }
        }

        /// <summary>
        /// SetOrderAsync calls this while IsInitialized is false, so these assignments neither mark
        /// pending changes nor run the delivery-time logic in OnPropertyChanged. With a null order
        /// it does nothing.
        /// </summary>
        public virtual async Task InitializePropertiesAsync()
        {
            if (currentOrder != null)
            {
                // Pending and Uploading both count as uploading, the same rule as
                // orderUploadInfo_PropertyChanged.
                if (currentOrder.OrderUploadInfo.UploadState == FileState.Pending || currentOrder.OrderUploadInfo.UploadState == FileState.Uploading)
                {
                    orderUploading = true;
                }

                PatientName = currentOrder.PatientName;
                string patientstringfull = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_LabSelection_Header);
                // The header resource holds a {PATIENTNAME} placeholder that is replaced with the
                // patient's name.
                TitleText = patientstringfull.Replace("{PATIENTNAME}", PatientName);
                // A new Lab holding only Uid and CompanyName. It isn't an element of
                // FavouriteLabList until initFavouriteLabListAsync selects the matching list
                // entry.
                SelectedLab = currentOrder.Contractor == null ? null : new Lab { Uid = currentOrder.Contractor.Uid, CompanyName = currentOrder.Contractor.Name };
                SelectedGender = currentOrder.Patient.Gender;
                SelectedInsuranceType = currentOrder.Patient.Insurance;
                DentistName = currentOrder.Purchaser.Name;
                AdditionalInstructions = currentOrder.Instruction;
                PatientAge = currentOrder.Patient.GetPatientAge();
                await initFavouriteLabListAsync();
                if (currentOrder.ReturnDate.HasValue)
                {
                    DeliveryDate = currentOrder.ReturnDate;
                    // The time of day is taken from ReturnDate only when the time is mandatory and
                    // more than 0.01 minutes past midnight; otherwise it stays at 420.
                    if (currentOrder.ReturnDate.Value.TimeOfDay.TotalMinutes > 0.01 && currentOrder.ReturnTimeIsMandatory)
                    {
                        DeliveryTime = currentOrder.ReturnDate.Value.TimeOfDay.TotalMinutes;
                    }
                    else
                    {
                        DeliveryTime = returnTimeNaN;
                    }
                }
                if (currentOrder.ReturnTimeIsMandatory)
                {
                    // Converts the minutes to ticks and then to a time of day; for example, 480 is
                    // shown as 08:00. If the order has no ReturnDate, DeliveryTime keeps 420 from
                    // clearProperties, which is shown as 07:00.
                    DateTime time = new DateTime(Math.Abs(TimeSpan.FromMinutes(DeliveryTime).Ticks));
                    ShownDeliveryTime = time.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                }
                else
                {
                    ShownDeliveryTime = string.Empty;
                }

                AdditionalFiles.Clear();
                foreach (File file in currentOrder.AdditionalFiles)
                {
                    AdditionalFiles.Add(file);
                    // Starts a preview load for each file at the thumbnail size; the call isn't
                    // awaited.
                    fileTransferData.DownloadThumbnailPreview(file, thumbnailWidth, thumbnailHeight);
                }

                if (AdditionalFiles.Count > 0)
                {
                    // Remembers the first file's checksum, so the first selection call for that
                    // file goes down the deselect path in AdditionalFilesListboxSelection.
                    lastSelectedAdditionalFileChecksum = AdditionalFiles.First<File>().Checksum;
                }
            }
        }

        public async Task ShowAdditionalFileAsync(object parameter)
        {
            if (parameter is File file)
            {
                // Allows only one download at a time across the order's files; a second request is
                // ignored while any file is Downloading.
                if (currentOrder.AdditionalFiles.Where((File additionalFile) => additionalFile.CurrentFileState == FileState.Downloading).Any())
                {
                    return;
                }

                try
                {
                    await streamingFileTransferData.DownloadFileAsync(file);
                }
                catch (Exception ex)
                {
                    // Do not handle exception which is triggered by cancellation, otherwise message box would be shown.
                    if (ex.GetType() != typeof(TaskCanceledException))
                    {
                        messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_GetFileFailed, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "ShowAdditionalFileAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1371);
                    }
                }

                // The file is opened only if the download left it DownloadCompleted; a cancelled or failed
                // download shows nothing.
                if (file.CurrentFileState == FileState.DownloadCompleted)
                {
                    showFile(file);
                }
            }
        }

        /// <summary>
        /// Toggles the selection by checksum. Selecting file A stores A's checksum; selecting A
        /// again clears both the checksum and the selected item; selecting another file B switches
        /// to B.
        /// </summary>
        public void AdditionalFilesListboxSelection(object parameter)
        {
            if (parameter is File file)
            {
                if (lastSelectedAdditionalFileChecksum != null && lastSelectedAdditionalFileChecksum == file.Checksum)
                {
                    lastSelectedAdditionalFileChecksum = null;
                    AdditionalFilesListboxSelectedItem = null;
                    return;
                }
                lastSelectedAdditionalFileChecksum = file.Checksum;
                AdditionalFilesListboxSelectedItem = file;
            }
        }

        public void CancelFileDownload(object parameter)
        {
            if (parameter is File fileToCancel)
            {
                // Cancels through the file's own token source; CanCancelFileDownload limits this
                // to files in state Downloading.
                fileToCancel.CancellationTokenSource.Cancel();
            }
        }

        public async Task AddAdditionalFileAsync(object parameter)
        {
            // A null or empty list does nothing.
            List<File> filesList = fileTransferData.CreateAdditionalFiles();

            if (filesList != null && filesList.Count > 0)
            {
                foreach (File file in filesList)
                {
                    // Checks the limit once per file. For example, with 30 files present and 4
                    // picked, 2 are added and the other 2 each produce a warning log and an info
                    // box.
                    if (AdditionalFiles.Count < maximumNumberOfAdditionalFiles)
                    {
                        AdditionalFiles.Add(file);
                        // The new file is selected before registration starts; files are processed
                        // one at a time, each awaited before the next.
                        AdditionalFilesListboxSelectedItem = AdditionalFiles.Last();
                        await addAdditionalFileAsync(file);
                    }
                    else
                    {
                        messageHandler.LogWarn(
                            $"Adding more than {maximumNumberOfAdditionalFiles} additionalFiles to order (Nr. {currentOrder.OrderNumber}) is not allowed.",
                            null, "AddAdditionalFileAsync",
                            "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs",
                            1444);

                        messageHandler.ShowInfoMessageBox(
                            PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ProductName),
                            string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_AddingMoreThanOneAdditionalFile), maximumNumberOfAdditionalFiles));
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the file on the server first. The local collections change only when the server
        /// reports success; any other status is logged and the file stays in both lists.
        /// </summary>
        public async Task DeleteAdditionalFileAsync(object parameter)
        {
            if (parameter is File file)
            {
                RemoveFileResult removeFileResult = new RemoveFileResult();

                try
                {
                    removeFileResult = await cerecConnectOrderData.RemoveAdditionalFileAsync(currentOrder.Uid, file.Uid);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_DeleteFileFailed, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "DeleteAdditionalFileAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1470);
                }

                if (removeFileResult.Status == RemoveFileResultCode.RemoveFileSuccessful)
                {
                    AdditionalFiles.Remove(file);
                    currentOrder.AdditionalFiles.Remove(file);
                    // Uses the checksum of whatever is still selected, or an empty string when
                    // nothing is selected.
                    lastSelectedAdditionalFileChecksum = (AdditionalFilesListboxSelectedItem != null) ? AdditionalFilesListboxSelectedItem.Checksum : string.Empty;
                }
                else
                {
                    messageHandler.LogError(string.Format("Delete additional file not successful, server returned {0}", removeFileResult.Status), null, "DeleteAdditionalFileAsync",
                        "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1481);
                }
            }
        }

        /// <summary>
        /// Cancels every download of the current order that is still running; with no order it does
        /// nothing.
        /// </summary>
        public void CancelFileDownloads()
        {
            if (currentOrder != null)
            {
                foreach (File additionalFile in currentOrder.AdditionalFiles)
                {
                    if (additionalFile.CurrentFileState == FileState.Downloading)
                    {
                        additionalFile.CancellationTokenSource.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the current order from the server; the order held stays when the reload fails.
        /// </summary>
        public async Task<Order> SetCurrentOrderToNewestVersion()
        {
            // Reads currentOrder.Uid, so an order must already be set. Only the field is replaced;
            // the bound properties and the upload-info handler attached in SetOrderAsync are left
            // as they are.
            return currentOrder = await getOrderAsync(currentOrder.Uid) ?? currentOrder;
        }

        public void AddLabToFavourits(object parameter)
        {
            string culture = runtimeData.EnvironmentData.Culture;
            // ServerUrlEditFavoriteLabs is a format string whose {0} takes the culture and {1}
            // takes the session id.
            string linkToOrderOverview = string.Format(runtimeData.ServerUrlEditFavoriteLabs, culture, runtimeData.SessionId);

            try
            {
                // Process.Start with a URL opens it through the shell's default handler. Any
                // failure is logged together with the URL template and isn't shown to the user.
                Process.Start( linkToOrderOverview);
            }
            catch
            {
                messageHandler.LogError(string.Format("Cannot open browser because of the parameter value of linkForEditingFavouriteLabList: {0}", runtimeData.ServerUrlEditFavoriteLabs), null, "AddLabToFavourits", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1519);
            }
        }

        /// <summary>
        /// Sets SelectedLab, which triggers revalidation through OnPropertyChanged once the page is
        /// initialized. The choice is stored on the server only when it differs from the user's
        /// stored last selection.
        /// </summary>
        public virtual async Task SelectLabAsync(object parameter)
        {
            if (parameter is Lab lab)
            {
                SelectedLab = lab;
                // Compares with a nullable Guid, so a stored null never matches and the server
                // call is made.
                if (!lab.Uid.Equals(runtimeData.User.LastSelectedFavoriteReceiverId))
                {
                    SetLastSelectedFavoriteLabResult setLabResult = new SetLastSelectedFavoriteLabResult();

                    try
                    {
                        setLabResult = await userData.SetLastSelectedFavoriteReceiverAsync(lab.Uid);
                    }
                    catch (Exception ex)
                    {
                        messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_SelectLabFailed, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "SelectLabAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1547);
                    }

                    if (setLabResult.Status == SetLastSelectedFavoriteLabResultCode.SetLastSelectedFavoriteLabSuccesful)
                    {
                        // The local copy changes only after the server reports success, so a
                        // failed attempt is retried the next time the same lab is selected.
                        runtimeData.User.LastSelectedFavoriteReceiverId = new Guid?(lab.Uid);
                    }
                }
            }
        }

        public async Task UpdateOrderAsync()
        {
            // Below 470 minutes (420 + 50), DeliveryDate is first set to its date part; for
            // example, 450 leads to a date with no time.
            if (DeliveryTime < returnTimeNaN + 50)
            {
                if (DeliveryDate.HasValue)
                {
                    DeliveryDate = DeliveryDate.Value.Date;
                }
            }
            currentOrder.ReturnDate = DeliveryDate;
            // The contractor is rebuilt from the selected lab's Uid and CompanyName, or cleared
            // when no lab is selected.
            currentOrder.Contractor = SelectedLab == null ? null : new Company { Uid = SelectedLab.Uid, Name = SelectedLab.CompanyName };
            currentOrder.Patient.Gender = SelectedGender;
            currentOrder.Patient.Insurance = SelectedInsuranceType;
            // Mandatory only above 470 minutes; for example, 480 (08:00) sets it to true and 460
            // sets it to false.
            currentOrder.ReturnTimeIsMandatory = (DeliveryTime > returnTimeNaN + 50);
            currentOrder.Instruction = AdditionalInstructions;

            try
            {
                await cerecConnectOrderData.UpdateOrderAsync(currentOrder);
                // Pending changes are cleared only after a successful update; after an exception
                // they stay set.
                hasPendingChanges = false;
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, PortalClientResourceManager.SiEStringResource.ProductName, PortalClientResourceManager.SiEStringResource.CerecConnect_ErrorMessage_ExceptionWhileUpdating, PortalClientResourceManager.SiEStringResource.CerecConnect_Msg_OK, true, true, LogType.Error, "", null, false, "", "UpdateOrderAsync", "F:\\BuildAgent\\work\\a10ca86d82c6e878\\Plugins\\Evvovik.PortalClient@FixedLab\\ViewModels\\CerecConnectOrderDataViewModel.cs", 1586);
            }
        }

        /// <summary>
        /// Runs the managed dispose path and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches from the old order's upload info before the base class replaces the order, so
        /// its events no longer reach this instance.
        /// </summary>
        public async Task SetOrderAsync(Order order)
        {
            if (currentOrder != null)
            {
                currentOrder.OrderUploadInfo.PropertyChanged -= orderUploadInfo_PropertyChanged;
            }
            base.setOrder(order);
            // orderChanged is set by the base class; when it is false the properties are kept and
            // only the headers are refreshed.
            if (currentOrder != null && orderChanged)
            {
                IsInitialized = false;
                clearProperties();
                currentOrder.OrderUploadInfo.PropertyChanged += orderUploadInfo_PropertyChanged;
                if (currentOrder.ReturnDate.HasValue)
                {
                    // A return date earlier than today moves BlackoutDate back to that date;
                    // otherwise it keeps today's date from clearProperties.
                    if (currentOrder.ReturnDate.Value.Date < DateTime.Now.Date)
                    {
                        BlackoutDate = currentOrder.ReturnDate.Value;
                    }
                }
                // The order of steps matters: the mandatory-instructions flag and the insurance
                // option must be set before ValidateOrderDataAsync reads them, and IsInitialized
                // is set to true only afterwards, so loading isn't counted as an edit.
                checkIfAdditionalInstructionsAreMandatory();
                await InitializePropertiesAsync();
                await checkInsuranceOptionsAsync();
                await ValidateOrderDataAsync();
                IsInitialized = true;
            }
            updateHeaders();
        }

        /// <summary>
        /// No object-level error; only single fields are reported, through the indexer.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Returns a single space for a required field that is empty. A non-empty string marks the
        /// binding invalid without showing any text; null means valid, and every other property
        /// name returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                switch (columnName)
                {
                    case "SelectedGender":
                        if (SelectedGender.Equals('\0'))
                        {
                            result = " ";
                        }
                        break;

                    case "SelectedInsuranceType":
                        if (IsPatientInsuranceSelectable && string.IsNullOrWhiteSpace(SelectedInsuranceType))
                        {
                            result = " ";
                        }
                        break;

                    case "AdditionalInstructions":
                        if (additionalInstructionsAreMandatory && string.IsNullOrWhiteSpace(AdditionalInstructions))
                        {
                            result = " ";
                        }
                        break;

                    case "SelectedLab":
                        if (SelectedLab == null)
                        {
                            result = " ";
                        }
                        break;
                }
                return result;
            }
        }
    }
}
