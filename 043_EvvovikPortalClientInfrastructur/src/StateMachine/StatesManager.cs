/*
 * Runs the portal client's screen flow as a state machine in a WPF client. There is one State
 * object per States value, a Transitions table that derived classes fill and an ActiveState. Each
 * public GoToState method funnels into changeStateAsync, which looks up the transition for the
 * active state and the event, moves ActiveState, raises StateChanged and runs the transition,
 * leave, entry and automatic-follow-up actions. Around that flow it handles workstation and user
 * login and logout, copies server settings and translation lists into the shared IRuntimeData,
 * stages software updates through log files and an allowedUpdates.txt list, and shows files in
 * modal windows. View models resolved from the Unity container call back into this manager through
 * the delegates that getViewModel sets.
 */
using Unity;
using Microsoft.Win32;
using SiCommonPortalInterface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.Domain.StateMachine.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{
    /// <summary>
    ///  This class takes care of switching the Application's state.
    /// </summary>
    public abstract class StatesManager : IStateManager
    {
        #region private/readonly fields

        /// <summary>
        /// Keyed by the active state plus the requested event; changeStateAsync looks transitions
        /// up here and CheckState tests for them. The constructor leaves it empty, and derived
        /// classes reach it through the Transitions property.
        /// </summary>
        private readonly Transitions transitions;

        /// <summary>
        /// Prefix of the error text that doDoUserLogin-style failures send to the hub, for example
        /// "Error during login: unknown"; OnLogInStateChanged rebuilds the same text to recognise
        /// that one case, so both places must keep this exact wording.
        /// </summary>
        private const string loginError = "Error during login:";

        /// <summary>
        /// Null after construction. changeStateAsync calls ToString on it before its try block, so
        /// something must assign it (DoUserLoginAsync sets it to StartState) before the first
        /// transition.
        /// </summary>
        private State activeState;
        /// <summary>
        /// Every state below is named with the matching States member's ToString, and
        /// GetCurrentState relies on that to parse the active state's name back into the enum.
        /// </summary>
        private readonly State initializedState;
        private readonly State contractorOrderListState;
        private readonly State loginState;
        private readonly State editRestorationDataState;
        private readonly State createRestorationDataState;
        private readonly State addToCartState;
        private readonly State submitCartState;
        private readonly State exitState;
        private readonly State acceptOrderState;
        private readonly State orderModelState; // the order-model purchase, from StatesManager.2.cs
        private readonly State checkImpressionState;
        private readonly State chatOverviewState;
        private readonly State checkOrderState;
        private readonly State editOrderDataState;
        private readonly State createOrderDataState;
        private readonly State orderListState;
        private readonly State viewWorkTicketState;
        private readonly State openDentalCaseFileState;

        #endregion private/readonly fields

        #region private methods

        /// <summary>
        /// Subscribed in createMessageCenter and removed again in prepareClosingAsync. It ignores
        /// the message, user, order and file it receives and only reloads the unread count for the
        /// chat badge.
        /// </summary>
        private async Task messageReceived(ChatMessage receivedMessage, MessagingUser user, Order order, bool hasImageAttached, File chatFile)
        {
            await getChatBadgeValueAsync();
        }

        /// <summary>
        /// Chooses how to show a file by testing the extension lists in a fixed order: image, then
        /// video, then download or not openable (save dialog), and only otherwise hands the path to
        /// a new process. Because the image test runs first, an extension present in both the image
        /// list and the download list opens in the image viewer. An extension found in none of the
        /// lists fails isOpenableFile, so the user gets a save dialog instead of a launched
        /// program.
        /// </summary>
        protected void openFile(File file)
        {
            if (isImageFile(file))
            {
                // The image path reuses the shared modalWindow field, so the view model is filled
                // before the window is created and shown fullscreen.
                IShowImageViewModel currentViewModel = Container.Resolve<IShowImageViewModel>();

                // The single-argument Uri constructor expects an absolute path here; a relative
                // LocalFileName makes it throw UriFormatException.
                Uri source = new Uri(file.LocalFileName);

                // BeginInit and EndInit bracket the property change so the bitmap loads from
                // UriSource once, when EndInit runs.
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.UriSource = source;
                bi.EndInit();

                currentViewModel.Image = bi;
                currentViewModel.TitleText = file.FileName;

                // Assigning the field replaces any earlier window reference;
                // onOrderListFromWorkticket later closes whatever window this field holds.
                modalWindow = new ModalWindow
                {
                    Fullscreen = true,
                    ViewModel = currentViewModel
                };
                modalWindow.Show();
            }
            else if (isVideoFile(file))
            {
                // Videos get their own view model, which receives the local path as an absolute
                // Uri rather than a loaded image.
                IShowVideoViewModel currentViewModel = Container.Resolve<IShowVideoViewModel>();

                currentViewModel.FileName = new Uri(@file.LocalFileName, UriKind.Absolute);
                currentViewModel.TitleText = file.FileName;

                modalWindow = new ModalWindow
                {
                    Fullscreen = true,
                    ViewModel = currentViewModel
                };
                modalWindow.Show();
            }
            else if (isDownloadFile(file) || !isOpenableFile(file))
            {
                // The filter comes from getFilterForFile and the suggested name is the display
                // name, not the local path.
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = getFilterForFile(file),
                    FileName = file.FileName
                };

                // ShowDialog returns a nullable bool: null or false when the user cancels, and
                // only true leads to a copy.
                bool? save = saveFileDialog.ShowDialog();

                if (save == true)
                {
                    string targetFile = saveFileDialog.FileName;

                    // A blank target name is skipped even after the user confirmed the dialog.
                    if (!string.IsNullOrWhiteSpace(targetFile))
                    {
                        // The third argument allows overwriting, so picking an existing file
                        // replaces it without another question.
                        System.IO.File.Copy(file.LocalFileName, targetFile, true);
                    }
                }
            }
            else
            {
                // Only reached for extensions listed as openable that are not image, video or
                // download types; the local path becomes the start target of the process.
                Process process = new Process();

                ProcessStartInfo processStartInfo = new ProcessStartInfo(file.LocalFileName);

                process.StartInfo = processStartInfo;
                process.Start();
            }
        }

        /// <summary>
        /// Returns true only when the file, its local name, its extension and the configured list
        /// are all non-blank and the lowered list text contains the lowered extension. The test is
        /// a substring search over the whole list string, so the list's separators do not matter.
        /// Example: with a list ".JPG;.PNG" and a file "scan.png", the lowered ".png" is found in
        /// ".jpg;.png" and the result is true. A file without an extension, or an empty list,
        /// always gives false.
        /// </summary>
        private bool isImageFile(File file)
        {
            bool retVal = false;

            if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                string extension = Path.GetExtension(file.LocalFileName);

                if (!string.IsNullOrWhiteSpace(extension))
                {
                    if (!string.IsNullOrWhiteSpace(RuntimeData.ImageFileExtensions))
                    {
                        retVal = RuntimeData.ImageFileExtensions.ToLower().Contains(extension.ToLower());
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same checks and substring matching as isImageFile, tested against VideoFileExtensions; a
        /// blank list makes every file a non-video.
        /// </summary>
        private bool isVideoFile(File file)
        {
            bool retVal = false;

            if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                string extension = Path.GetExtension(file.LocalFileName);

                if (!string.IsNullOrWhiteSpace(extension))
                {
                    if (!string.IsNullOrWhiteSpace(RuntimeData.VideoFileExtensions))
                    {
                        retVal = RuntimeData.VideoFileExtensions.ToLower().Contains(extension.ToLower());
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same checks as isImageFile, against DownloadFileExtensions. openFile sends any match to
        /// the save dialog even if the extension is also listed as openable.
        /// </summary>
        private bool isDownloadFile(File file)
        {
            bool retVal = false;

            if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                string extension = Path.GetExtension(file.LocalFileName);

                if (!string.IsNullOrWhiteSpace(extension))
                {
                    if (!string.IsNullOrWhiteSpace(RuntimeData.DownloadFileExtensions))
                    {
                        retVal = RuntimeData.DownloadFileExtensions.ToLower().Contains(extension.ToLower());
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// An extension counts as openable when it occurs in either the allowed additional-file
        /// list or the chat file list; the lists are tried in that order and either match is
        /// enough. Null file, blank name or missing extension give false.
        /// </summary>
        private bool isOpenableFile(File file)
        {
            bool retVal = false;

            if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                string extension = Path.GetExtension(file.LocalFileName);

                if (!string.IsNullOrWhiteSpace(extension))
                {
                    string lowerExtension = extension.ToLower();

                    if (!string.IsNullOrWhiteSpace(RuntimeData.AllowedAdditionalFileExtensions)
                        && RuntimeData.AllowedAdditionalFileExtensions.ToLower().Contains(lowerExtension))
                    {
                        retVal = true;
                    }
                    else if (!string.IsNullOrWhiteSpace(RuntimeData.ChatAdditionalFileExtensions)
                        && RuntimeData.ChatAdditionalFileExtensions.ToLower().Contains(lowerExtension))
                    {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds a save dialog filter in WPF's "text|pattern" form. Example: LocalFileName
        /// "report.pdf" gives extension ".pdf" and the filter "*.pdf|.pdf"; a blank LocalFileName
        /// keeps the default "*.*|*.*". The file itself is dereferenced, so it must not be null
        /// here.
        /// </summary>
        private string getFilterForFile(File file)
        {
            string retVal = "*.*|*.*";

            if (!string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                string extension = Path.GetExtension(file.LocalFileName);
                retVal = string.Format("*{0}|{0}", extension);
            }

            return retVal;
        }
        #endregion

        #region public properties

        /// <summary>
        /// Shared settings and session store. mapServerSettingsToRuntimeData,
        /// loadTranslationListsAsync and the login code all write into it, and the file-type checks
        /// read from it.
        /// </summary>
        public IRuntimeData RuntimeData { get; set; }

        public IMessageHandler MessageHandler { get; set; }

        /// <summary>
        /// Set true by a successful automatic login in onStartAsync or by doUserLogin, and back to
        /// false only after a successful server logout in DoUserLogoutAsync.
        /// </summary>
        public virtual bool IsUserLoggedIn { get; set; }

        public IUnityContainer Container { get; set; }

        public Transitions Transitions => transitions;

        public State InitializedState => initializedState;

        /// <summary>
        /// The only state with a setter, so a derived class can replace the start state;
        /// DoUserLoginAsync assigns it straight to ActiveState.
        /// </summary>
        public State StartState { get; set; }

        public State LoginState => loginState;

        public State ContractorOrderListState => contractorOrderListState;

        public State EditRestorationDataState => editRestorationDataState;

        public State CreateRestorationDataState => createRestorationDataState;

        public State CheckOrderState => checkOrderState;

        public State OpenDentalCaseFileState => openDentalCaseFileState;

        public State ViewWorkTicketState => viewWorkTicketState;

        public State EditOrderDataState => editOrderDataState;

        public State CreateOrderDataState => createOrderDataState;

        public State AddToCartState => addToCartState;

        public State OrderListState => orderListState;

        public State SubmitCartState => submitCartState;

        public State ExitState => exitState;

        /// <summary>
        /// The setter stores only a different reference and raises nothing itself; StateChanged is
        /// raised by changeStateAsync.
        /// </summary>
        public State ActiveState
        {
            get =>
                activeState;
            set
            {
                if (activeState != value)
                {
                    activeState = value;
                }
            }
        }

        public State AcceptOrderState => acceptOrderState;

        public State OrderModelState => orderModelState;

        public State CheckImpressionState => checkImpressionState;

        public State ChatOverviewState => chatOverviewState;

        /// <summary>
        /// Backed by currentVisibilityMode, which SetVisibilityMode changes and
        /// getCurrentVisibility passes on to view models.
        /// </summary>
        public virtual VisibilityMode CurrentVisibilityMode => currentVisibilityMode;

        public virtual IEnumerable<SiEPortalClientType> ClientTypes => clientTypes;

        /// <summary>
        /// Walks RuntimeData.ControlData.ComProductInfo, so every link in that chain must be set
        /// before the property is read.
        /// </summary>
        public virtual string Product => RuntimeData.ControlData.ComProductInfo.Product;
        #endregion public properties

        #region public events

        /// <summary>
        /// Raised after ActiveState has moved to the transition's final state but before the
        /// transition action and the leave and entry actions run. If one of those throws,
        /// changeStateAsync puts ActiveState back even though listeners have already been told
        /// about the change.
        /// </summary>
        public event Action<object, StateEventArgs> StateChanged;

        #endregion

        #region protected fields

        /// <summary>
        /// Guards doUserLogin against overlapping manual logins. OnLogInStateChanged also sets and
        /// clears it from outside notifications.
        /// </summary>
        protected bool loggingIn;

        /// <summary>
        /// Set in onStartAsync when the role in the supplied login data fails
        /// checkLoggedInUserRole; initializeLoginViewModel passes it to the login view model.
        /// </summary>
        private bool userChangeRequired;
        protected bool isPortalInBackground;
        /// <summary>
        /// Null until a chat user logs in. It is then read from the user-scope chat status setting,
        /// which defaults to Online, and createMessageCenter opens the message center with it.
        /// </summary>
        protected OnlineStates? onlineState;

        /// <summary>
        /// Starts true and reaches view models only through getCurrentShowOrderEnabledFlag.
        /// </summary>
        protected bool currentShowOrderEnabledFlag = true;

        protected bool openedRemotely;

        protected ILoginViewModel loginViewModel;

        protected IPortalClientData portalClientData;

        protected IMessageCenter messageCenter;

        /// <summary>
        /// Holds the most recently opened modal window, whether login, file viewer or work ticket;
        /// every new modal overwrites it.
        /// </summary>
        protected ModalWindow modalWindow;

        protected IAuthenticationData authenticationData;

        protected IStreamingFileTransferData streamingFileTransferData;
        /// <summary>
        /// Session id of the last workstation that logged out successfully. DoWorkstationLogout
        /// compares it with RuntimeData.SessionId so the same session is not logged out a second
        /// time.
        /// </summary>
        protected Guid lastLoggedOutWorkstation = Guid.Empty;
        /// <summary>
        /// Replaced with a new source at each GoToStateLoginAsync, and cancelled when the login
        /// window closes without finished input; the login paths check it between awaited steps.
        /// </summary>
        protected CancellationTokenSource loginCancellationSource = new CancellationTokenSource();

        /// <summary>
        /// Cleared by prepareClosingAsync after the portal has been asked to close.
        /// </summary>
        protected bool started;
        protected VisibilityMode currentVisibilityMode;
        protected AssemblyFile currentUpdateFile;

        protected readonly IPortalManagerHub portalManagerHub;
        /// <summary>
        /// Both panels are taken from runtime data in the constructor. The chat one is cast with
        /// 'as', so it is null when the runtime object is not a Panel.
        /// </summary>
        protected readonly Panel guiContainerClient;
        protected readonly Panel guiContainerChat;
        /// <summary>
        /// Starts with the client type only; derived classes may extend it, and ClientTypes exposes
        /// it.
        /// </summary>
        protected List<SiEPortalClientType> clientTypes;

        /// <summary>
        /// checkUpdateAsync skips the update check entirely while this is true.
        /// </summary>
        private static readonly bool isUpdateForbidden = false;
        #endregion protected fields

        #region ctor

        /// <summary>
        /// Creates every State object first, then stores the services, so the state properties are
        /// usable as soon as a derived constructor runs. The transitions table is still empty
        /// afterwards and ActiveState is null.
        /// </summary>
        protected StatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
        {
            transitions = new Transitions();
            ActiveState = null;
            initializedState = new State(States.Initialized.ToString());
            StartState = new State(States.Start.ToString());
            loginState = new State(States.Login.ToString());
            editRestorationDataState = new State(States.EditRestorationData.ToString());
            createRestorationDataState = new State(States.CreateRestorationData.ToString());
            addToCartState = new State(States.AddToCart.ToString());
            orderListState = new State(States.OrderList.ToString());
            contractorOrderListState = new State(States.ContractorOrderList.ToString());
            checkOrderState = new State(States.CheckOrder.ToString());
            editOrderDataState = new State(States.EditOrderData.ToString());
            createOrderDataState = new State(States.CreateOrderData.ToString());
            submitCartState = new State(States.SubmitCart.ToString());
            exitState = new State(States.Exit.ToString());
            acceptOrderState = new State(States.AcceptOrder.ToString());
            orderModelState = new State(States.OrderModel.ToString());
            checkImpressionState = new State(States.CheckImpression.ToString());
            chatOverviewState = new State(States.ChatOverview.ToString());
            viewWorkTicketState = new State(States.ViewWorkTicket.ToString());
            openDentalCaseFileState = new State(States.OpenDentalCaseFile.ToString());

            RuntimeData = runtimeData;
            MessageHandler = messageHandler;
            // Hooks the message handler so the visible view model is told when a message box opens
            // and closes (see messageBoxShowing and messageBoxClosed).
            messageHandler.OnMessageBoxShowing = messageBoxShowing;
            messageHandler.OnMessageBoxClosed = messageBoxClosed;
            this.portalManagerHub = portalManagerHub;

            this.portalClientData = portalClientData;
            guiContainerClient = runtimeData.GuiControlClient;
            // guiContainerClient keeps the panel's static type; only the chat control needs the
            // cast.
            guiContainerChat = runtimeData.GuiControlChat as Panel;
            Container = container;

            // The list begins with the client type alone.
            clientTypes = new List<SiEPortalClientType>() {SiEPortalClientType.SiEPortalClientTypeClient};

            // Gives the static resource manager the same handler, so its own messages go through
            // this manager's handler.
            PortalClientResourceManager.SetMessageHandler(MessageHandler);
        }
        #endregion ctor

        #region protected methods

        /// <summary>
        /// Runs the temporary-file clean-up on the thread pool with the configured expiration
        /// duration. The task is not awaited, so the method returns at once and exceptions inside
        /// the task do not reach the caller.
        /// </summary>
        protected virtual void cleanUpTemporaryFiles()
        {
            IFileTransferData fileTransferData = Container.Resolve<IFileTransferData>();
            var task = Task.Factory.StartNew(() => { fileTransferData.CleanUpTemporaryFiles(RuntimeData.AdditionalFilesExpirationDuration); });
        }

        /// <summary>
        /// Does nothing unless a user is set and that user is a chat user. A throwing call is
        /// reported through HandleException, and resultCount keeps its freshly constructed value;
        /// the badge is updated only when Status is the success code.
        /// </summary>
        protected virtual async Task getChatBadgeValueAsync()
        {
            if (RuntimeData.User != null
                && RuntimeData.User.IsChatUser()) {
                var runtimeMessageData = Container.Resolve<IMessageData>();
                GetUnreadMessagesResult resultCount = new GetUnreadMessagesResult();
                try
                {
                    resultCount = await runtimeMessageData.GetUnreadMessagesAsync(true);
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                        SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorWhileLoadingChatData);
                }

                if (resultCount.Status == GetUnreadMessagesResultCode.GetUnreadMessagesSuccessful)
                {
                    updateNovaChatBadgeValue(resultCount.Count);
                }
            }
        }

        /// <summary>
        /// Resolves portalClientData lazily on first use. It returns the order only when the server
        /// reports success, and null on a failure status or after a reported exception, so callers
        /// must accept null.
        /// </summary>
        protected virtual async Task<Order> getOrderAsync(Guid orderId)
        {
            Order retVal = null;

            GetOrderResult getOrderResult = new GetOrderResult();

            try
            {
                if (portalClientData == null)
                {
                    portalClientData = Container.Resolve<IPortalClientData>();
                }
                getOrderResult = await portalClientData.GetOrderAsync(orderId);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorWhileGettingTheOrder);
            }

            if (getOrderResult.Status == GetOrderResultCode.GetOrderSuccessful)
            {
                retVal = getOrderResult.Order;
            }

            return retVal;
        }

        /// <summary>
        /// Handed to view models through GetCurrentVisibilityRequested; derived classes may
        /// override it to report another mode.
        /// </summary>
        protected virtual VisibilityMode getCurrentVisibility()
        {
            return currentVisibilityMode;
        }

        protected virtual bool getCurrentShowOrderEnabledFlag()
        {
            return currentShowOrderEnabledFlag;
        }

        /// <summary>
        /// Resolves the view model and plugs this manager's callbacks into it: state-machine
        /// requests, step menu updates, opening files, loading orders and reading visibility and
        /// show-order flag. The delegates are assigned with '=', so any delegate already set on a
        /// reused instance is replaced, unlike the '+=' used for the login view model.
        /// </summary>
        protected virtual T getViewModel<T>() where T : IViewModelBase
        {
            T retVal = Container.Resolve<T>();

            if (retVal != null)
            {
                retVal.StateMachineActionRequested = HandleStateMachineActionRequestAsync;
                retVal.UpdateStepMenuItemActionRequested = updateStepMenuItem;
                retVal.OpenFileRequested = openFile;
                retVal.GetOrderAsyncRequested = getOrderAsync;
                retVal.GetCurrentVisibilityRequested = getCurrentVisibility;
                retVal.GetCurrentShowOrderEnabledFlagRequested = getCurrentShowOrderEnabledFlag;
            }

            return retVal;
        }

        /// <summary>
        /// A null override restores the normal cursor. Setting the state that is already set only
        /// logs a debug line.
        /// </summary>
        // From StatesManager.2.cs (CerecOrderStatesManager calls them).
        protected virtual void showWaitingIndicator()
        {
            // Mouse.OverrideCursor applies to the whole application until it is reset to null.
            Mouse.OverrideCursor = Cursors.Wait;
            isWaitingIndicatorVisible = true;
        }

        protected virtual void hideWaitingIndicator()
        {
            // Clears the override and the flag together, so isWaitingIndicatorVisible mirrors the
            // last show or hide call.
            Mouse.OverrideCursor = null;
            isWaitingIndicatorVisible = false;
        }

        /// <summary>
        /// Only the two methods above change it; overrideCursor changes the cursor without touching
        /// it.
        /// </summary>
        protected virtual bool isWaitingIndicatorVisible { get; set; }

        protected virtual void overrideCursor(bool waiting)
        {
            // A true argument asks for the wait cursor.
            Cursor cursor = waiting ? Cursors.Wait : null;

            if (Mouse.OverrideCursor != cursor)
            {
                Mouse.OverrideCursor = cursor;
            }
            else
            {
                MessageHandler.LogDebug("Trying to set cursor with the already set state.");
            }
        }

        /// <summary>
        /// Resolves a message center, opens it with the current onlineState, which may still be
        /// null, registers its callbacks and subscribes messageReceived. setOnlineState and
        /// DoWorkstationLogout depend on the messageCenter field this sets.
        /// </summary>
        protected virtual void createMessageCenter(Guid userGuid, Guid sessionGuid)
        {
            messageCenter = Container.Resolve<IMessageCenter>();
            messageCenter.Open(onlineState);
            messageCenter.InitializeCerecOrderCallbacks();
            messageCenter.MessageReceived += messageReceived;
        }

        /// <summary>
        /// Converts the domain step-menu function to the portal's enum through the shared
        /// AutoMapper wrapper and forwards all flags to the hub.
        /// </summary>
        protected void updateStepMenuItem(StepMenuItemFunction stepMenuItemFunction, bool isEnabled, bool isVisible, bool isSelected, bool isConfirmVisible, bool isConfirmOkEnabled, bool isConfirmCancelEnabled)
        {
            var portalStepMenuItemFunction = AutoMapperWrapper.Mapper.Map<SiEPortalStepMenuItemFunction>(stepMenuItemFunction);

            portalManagerHub.UpdateStepMenuItem(portalStepMenuItemFunction, isEnabled, isSelected, isVisible, isConfirmVisible, isConfirmOkEnabled, isConfirmCancelEnabled);
        }

        /// <summary>
        /// Resolves portalClientData lazily. It copies settings into runtime data only when the key
        /// list call reports success, so after an exception or a failure status the earlier values
        /// remain.
        /// </summary>
        protected virtual async Task getServerSettingsAsync()
        {
            GetUrlResult result = new GetUrlResult();
            {
                try
                {
                    if (portalClientData == null)
                    {
                        portalClientData = Container.Resolve<IPortalClientData>();
                    }
                    result = await portalClientData.GetKeyListAsync();
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                        SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorWhileLoadingServerSetting);
                }
            }
            if (result.Status == GetUrlResultCode.GetUrlSuccessful)
            {
                mapServerSettingsToRuntimeData(result);
            }
        }

        /// <summary>
        /// Copies each recognised key of the server list into runtime data; unknown keys fall
        /// through the switch and are ignored. For numeric keys a failed parse hits 'continue',
        /// which moves to the next key and leaves the old value untouched. Example: MinChunkSize
        /// "abc" keeps the existing MinChunkSize, while "4096" stores 4096. When a key occurs
        /// twice, the later entry wins.
        /// </summary>
        protected virtual void mapServerSettingsToRuntimeData(GetUrlResult result)
        {
            foreach (KeyValueContainer keyvaluecontainer in result.KeyList)
            {
                switch (keyvaluecontainer.Key)
                {
                    // Plain text keys like this one are stored as given, including empty values.
                    case "EditYourFavoriteLabsAddress":
                        RuntimeData.ServerUrlEditFavoriteLabs = keyvaluecontainer.Value;
                        break;

                    case "EditExternalPartnerCredentials":
                        RuntimeData.ServerUrlEditExternalPartnerCredentials = keyvaluecontainer.Value;
                        break;

                    case "ForgotPassword":
                        RuntimeData.ServerUrlForgotPassword = keyvaluecontainer.Value;
                        break;

                    case "GetAccountAddress":
                        RuntimeData.ServerUrlCreateDentistAccount = keyvaluecontainer.Value;
                        break;

                    case "GetLabAccountAddress":
                        RuntimeData.ServerUrlCreateLabAccount = keyvaluecontainer.Value;
                        break;

                    case "DnsEndpointIdentity":
                        RuntimeData.DnsEndpointIdentity = keyvaluecontainer.Value;
                        break;

                    case "ImagePreviewFilter":
                        RuntimeData.ImagePreviewFilter = keyvaluecontainer.Value;
                        break;

                    // int.TryParse accepts a negative number, so a value such as "-1" is stored as
                    // it is.
                    case "AdditionalFilesMaxFileSize":
                        int maxFileSize;
                        if (!int.TryParse(keyvaluecontainer.Value, out maxFileSize))
                        {
                            continue;
                        }

                        RuntimeData.AdditionalFilesMaxFileSize = maxFileSize;
                        break;

                    case "MinChunkSize":
                        int minChunkSize;
                        if (!int.TryParse(keyvaluecontainer.Value, out minChunkSize))
                        {
                            continue;
                        }
                        RuntimeData.MinChunkSize = minChunkSize;
                        break;

                    case "MaxChunkSize":
                        int maxChunkSize;
                        if (!int.TryParse(keyvaluecontainer.Value, out maxChunkSize))
                        {
                            continue;
                        }
                        RuntimeData.MaxChunkSize = maxChunkSize;
                        break;

                    case "MaxAdditionalFiles":
                        int maxAdditionalFiles;
                        if (!int.TryParse(keyvaluecontainer.Value, out maxAdditionalFiles))
                        {
                            continue;
                        }
                        RuntimeData.MaxAdditionalFiles = maxAdditionalFiles;
                        break;

                    // Parsed as uint, so a negative or non-numeric value leaves the current limit
                    // unchanged.
                    case "MaxDentalCaseFileSize":
                        uint maxDentalCaseFileSize;
                        if (!uint.TryParse(keyvaluecontainer.Value, out maxDentalCaseFileSize))
                        {
                            continue;
                        }

                        RuntimeData.MaxDentalCaseFileSize = maxDentalCaseFileSize;
                        break;

                    // Read later by isOpenableFile as one string that is searched for a file's
                    // extension.
                    case "AllowedAdditionalFileExtensions":
                        RuntimeData.AllowedAdditionalFileExtensions = keyvaluecontainer.Value;
                        break;

                    case "AdditionalFilesExpirationDuration":
                        int expirationDuration;
                        if (!int.TryParse(keyvaluecontainer.Value, out expirationDuration))
                        {
                            continue;
                        }

                        RuntimeData.AdditionalFilesExpirationDuration = expirationDuration;
                        break;

                    case "OrderPerRequest":
                        int ordersperrequest;
                        if (!int.TryParse(keyvaluecontainer.Value, out ordersperrequest))
                        {
                            continue;
                        }
                        RuntimeData.OrdersPerRequest = ordersperrequest;
                        break;

                    case "ChatMaxFileSize":
                        int chatMaxFileSize;
                        if (!int.TryParse(keyvaluecontainer.Value, out chatMaxFileSize))
                        {
                            continue;
                        }

                        RuntimeData.ChatMaxFileSize = chatMaxFileSize;
                        break;

                    // Stored under the chat list name that isOpenableFile checks second.
                    case "ChatFileFilter":
                        RuntimeData.ChatAdditionalFileExtensions = keyvaluecontainer.Value;
                        break;

                    // Blank values are skipped here, unlike the plain text keys above, so an empty
                    // server entry cannot erase the existing extension list.
                    case "ImageFileExtensions":
                        if (string.IsNullOrWhiteSpace(keyvaluecontainer.Value))
                        {
                            continue;
                        }

                        RuntimeData.ImageFileExtensions = keyvaluecontainer.Value;
                        break;

                    case "VideoFileExtensions":
                        if (string.IsNullOrWhiteSpace(keyvaluecontainer.Value))
                        {
                            continue;
                        }

                        RuntimeData.VideoFileExtensions = keyvaluecontainer.Value;
                        break;

                    case "DownloadFileExtensions":
                        if (string.IsNullOrWhiteSpace(keyvaluecontainer.Value))
                        {
                            continue;
                        }

                        RuntimeData.DownloadFileExtensions = keyvaluecontainer.Value;
                        break;

                    case "PrepareDownloadSendTimeout":
                        int prepareDownloadSendTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out prepareDownloadSendTimeout))
                        {
                            continue;
                        }

                        RuntimeData.PrepareDownloadSendTimeout = prepareDownloadSendTimeout;
                        break;

                    case "FileTransferSendTimeout":
                        int fileTransferSendTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out fileTransferSendTimeout))
                        {
                            continue;
                        }

                        RuntimeData.FileTransferSendTimeout = fileTransferSendTimeout;
                        break;

                    case "FileTransferReceiveTimeout":
                        int fileTransferReceiveTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out fileTransferReceiveTimeout))
                        {
                            continue;
                        }

                        RuntimeData.FileTransferReceiveTimeout = fileTransferReceiveTimeout;
                        break;

                    case "ReceiveTimeout":
                        int receiveTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out receiveTimeout))
                        {
                            continue;
                        }

                        RuntimeData.ReceiveTimeout = receiveTimeout;
                        break;

                    case "SendTimeout":
                        int sendTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out sendTimeout))
                        {
                            continue;
                        }

                        RuntimeData.SendTimeout = sendTimeout;
                        break;

                    case "OpenTimeout":
                        int openTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out openTimeout))
                        {
                            continue;
                        }

                        RuntimeData.OpenTimeout = openTimeout;
                        break;

                    case "CloseTimeout":
                        int closeTimeout;

                        if (!int.TryParse(keyvaluecontainer.Value, out closeTimeout))
                        {
                            continue;
                        }

                        RuntimeData.CloseTimeout = closeTimeout;
                        break;

                    // Both analytics keys also ignore blank values and keep any earlier setting.
                    case "AnalyticsId":
                        if (string.IsNullOrWhiteSpace(keyvaluecontainer.Value))
                            continue;

                        RuntimeData.AnalyticsId = keyvaluecontainer.Value;
                        break;

                    case "AnalyticsWebsiteUrl":
                        if (string.IsNullOrWhiteSpace(keyvaluecontainer.Value))
                            continue;

                        RuntimeData.AnalyticsWebsiteUrl = keyvaluecontainer.Value;
                        break;

                    // Written without 'continue', but the effect is the same as the other numeric
                    // keys: an unparsable value changes nothing.
                    case "UploadRetries":
                        int uploadRetries;

                        if (int.TryParse(keyvaluecontainer.Value, out uploadRetries))
                        {
                            RuntimeData.UploadRetries = uploadRetries;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns without a call when the token is already cancelled. It resolves its own
        /// authentication service rather than the shared field, and reports any exception instead
        /// of rethrowing it.
        /// </summary>
        protected virtual async Task setSessionCultureAsync(string culture, CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return;
            }

            var authenticationData = Container.Resolve<IAuthenticationData>();

            try
            {
                await authenticationData.SetSessionCultureAsync(culture, ct);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorWhileSettingCulture);
            }
        }

        /// <summary>
        /// Loads design modes, material classes and restoration types one after another; each call
        /// has its own try and success check, so one failing list does not stop the others. A
        /// failed list stays an empty TranslationList and is still written to runtime data.
        /// Example: if only the material class call throws, runtime data gets the two server lists
        /// plus an empty material list that replaces the previous one. Cancellation is tested once
        /// at the start; an exception a call raises for a cancelled token goes through the same
        /// catch.
        /// </summary>
        protected virtual async Task loadTranslationListsAsync(IRuntimeData runtimeData, CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return;
            }

            var translationData = Container.Resolve<ITranslationData>();
            var restorationTypesTranslationList = new TranslationList();
            var materialClassesTranslationList = new TranslationList();
            var designModelsTranslationList = new TranslationList();

            #region Design models
            GetTranslationListResult designModesResult = new GetTranslationListResult();
            try
            {
                designModesResult = await translationData.GetTranslationListAsync(TranslationListType.designModes, ct);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorDuringLoadTranslationListsAsync);
            }

            if (designModesResult.Status == GetTranslationListResultCode.GetTranslationListSuccessful)
            {
                designModelsTranslationList = designModesResult.TranslationList;
            }

            #endregion

            #region Material classes
            GetTranslationListResult materialClassesResult = new GetTranslationListResult();
            try
            {
                materialClassesResult = await translationData.GetTranslationListAsync(TranslationListType.materialClasses, ct);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorDuringLoadTranslationListsAsync);
            }

            if (materialClassesResult.Status == GetTranslationListResultCode.GetTranslationListSuccessful)
            {
                materialClassesTranslationList = materialClassesResult.TranslationList;
            }
            #endregion

            #region Restoration types
            GetTranslationListResult restorationTypesResult = new GetTranslationListResult();
            try
            {
                restorationTypesResult = await translationData.GetTranslationListAsync(TranslationListType.restorationTypes, ct);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorDuringLoadTranslationListsAsync);
            }

            if (restorationTypesResult.Status == GetTranslationListResultCode.GetTranslationListSuccessful)
            {
                restorationTypesTranslationList = restorationTypesResult.TranslationList;
            }
            #endregion

            // All three lists are written unconditionally at the end, so callers always see a set
            // of three, some perhaps empty.
            runtimeData.DesignModesTranslationList = designModelsTranslationList;
            runtimeData.MaterialClassesTranslationList = materialClassesTranslationList;
            runtimeData.RestorationTypesTranslationList = restorationTypesTranslationList;
        }

        /// <summary>
        /// Core transition routine. The requested id is parsed into a States name and compared with
        /// the active state's name, and an equal pair is logged and ignored. Otherwise the
        /// transition is looked up and ActiveState moves to its final state; StateChanged fires,
        /// then the async or synchronous action, then the initial state's leave action and the
        /// final state's entry action. An enabled auto transition then recurses from its own
        /// initial state. Any exception inside the try restores the previous ActiveState and is
        /// reported, not thrown.
        /// </summary>
        protected async Task changeStateAsync(object sender, StateEventArgs eventArgs)
        {
            // ActiveState must be non-null; it is dereferenced here, outside the try, so a null
            // state throws straight to the caller.
            State currentState = ActiveState;
            string currentActiveState = currentState.ToString();
            // Id holds the integer value of a States member. Parsing its invariant string form
            // gives the member, for example 3 becomes the member with value 3; an unparsable id
            // leaves the enum's default value.
            Enum.TryParse(eventArgs.Id.ToString(CultureInfo.InvariantCulture), out States transitionState);
            string transitionToState = transitionState.ToString();
            if (currentActiveState.Equals(transitionToState))
            {
                MessageHandler.LogInfo($"Transition in same State ignored. State: {currentActiveState}");
                return;
            }
            try
            {
                // A missing entry for this state and event raises inside the try, so the catch
                // below restores the state and reports the failed transition.
                Transition transition = transitions[ActiveState, eventArgs];

                // Records the state being left so that listeners and actions can see where the
                // transition started.
                eventArgs.LastState = currentState;
                ActiveState = transition.FinalState;
                StateChanged?.Invoke(sender, eventArgs);
                // Async transitions run AsyncAction and are awaited; any other transition runs its
                // synchronous Action. The two are never both run.
                if (transition is AsyncTransition)
                {
                    AsyncTransition asyncTransition = transition as AsyncTransition;
                    if (asyncTransition.AsyncAction != null)
                    {
                        await asyncTransition.AsyncAction(sender, eventArgs);
                    }
                }
                else
                {
                    transition.Action?.Invoke(sender, eventArgs);
                }
                // The leave action of the old state runs after the transition action, not before
                // it.
                transition.InitialState.LeaveAction?.Invoke(sender, eventArgs);
                transition.FinalState.EntryAction?.Invoke(sender, eventArgs);
                // The follow-up is chained by setting ActiveState to the auto transition's initial
                // state and calling this method again, so the nested call does its own lookup,
                // same-state check and error recovery.
                if (transition.AutoMode && transition.AutoTransition != null)
                {
                    ActiveState = transition.AutoTransition.InitialState;
                    await changeStateAsync(sender, transition.AutoTransition.EventArgs);
                }
            }
            catch (Exception e)
            {
                // Restoring happens before the reason text is built, so the log shows the original
                // state as the starting point.
                ActiveState = currentState;
                string reason =
                    $"cannot transition from {ActiveState} to {transitionState}";
                MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation,
                    SiEStringResource.MessageErrorWhileChangingState, logText: reason);
            }
        }

        /// <summary>
        /// TryFindResource returns null rather than throwing when the key is missing, so a missing
        /// resource gives null without a warning; a resource that is not an ImageBrush also becomes
        /// null through the 'as' cast.
        /// </summary>
        protected ImageBrush getImageBrushByName(string name)
        {
            ImageBrush imageBrush = null;
            try
            {
                imageBrush = Application.Current.TryFindResource(name) as ImageBrush;
            }
            catch (Exception)
            {
                MessageHandler.LogWarn($"No Resource with name {name} found");
            }

            return imageBrush;
        }

        /// <summary>
        /// For each entry it cancels the case-file upload of every entry in the list that has one,
        /// then cancels the entry's own additional-file tokens. With two entries that both carry a
        /// case file, each case-file token is therefore cancelled twice;
        /// CancellationTokenSource.Cancel has no further effect after the first call. Afterwards
        /// the streaming connections are closed if a transfer service is set.
        /// </summary>
        protected virtual void cancelUploads(List<OrderUploadInfo> orderUploadInfoList)
        {
            foreach (var orderUploadInfo in orderUploadInfoList)
            {
                foreach (var orderUploadInfoItem in orderUploadInfoList.Where(x => x.DentalCaseFileUploadInfo != null))
                {
                    cancelCaseFileUpload(orderUploadInfoItem.DentalCaseFileUploadInfo);
                }
                
                foreach (var file in orderUploadInfo.AdditionalFileUploadInfoList)
                {
                    file.CancellationTokenSource.Cancel();
                }
            }

            if (streamingFileTransferData != null)
            {
                streamingFileTransferData.CloseConnections();
            }
        }

        /// <summary>
        /// Virtual so derived managers can add their own work when a case-file upload is cancelled.
        /// </summary>
        protected virtual void cancelCaseFileUpload(UploadInfo uploadInfo)
        {
            uploadInfo.CancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Wraps the enum value and optional argument in StateEventArgs, with this manager as
        /// sender. All public GoToState methods go through here.
        /// </summary>
        protected virtual async Task changeStateAsync(States state, Object arg = null)
        {
            StateEventArgs eventArgs = new StateEventArgs((int) state, arg);
            await changeStateAsync(this, eventArgs);
        }

        /// <summary>
        /// Closes the current modal if it is visible. It expects a modal window to have been
        /// created before this transition runs.
        /// </summary>
        protected virtual void onOrderListFromWorkticket(object sender, StateEventArgs eventArgs)
        {
            if (modalWindow.IsVisible)
            {
                modalWindow.Close();
            }
        }

        /// <summary>
        /// Start sequence. It logs the workstation in, loads server settings, hides the hub's
        /// waiting indicator and checks for updates. When the event carries LoginData it tries an
        /// automatic login unless the role check fails. Still not logged in means the login window
        /// is shown, and closing it without finished input cancels the login, closes the portal and
        /// goes to the exit state. Temporary files are cleaned up only after a successful
        /// workstation login; a failed one just hides the indicator.
        /// </summary>
        protected virtual async Task onStartAsync(object sender, StateEventArgs eventArgs)
        {
            WorkstationLoginResult wsLoginResult = new WorkstationLoginResult();

            try
            {
                if (authenticationData == null)
                {
                    authenticationData = Container.Resolve<IAuthenticationData>();
                }

                wsLoginResult = await authenticationData.WorkstationLoginPortalClientAsync(true);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                    SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorDuringLoginWorkStation);
            }

            if (wsLoginResult.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
            {
                MessageHandler.LogDebugFormat("Workstation login successful, session id: {0}, client type: {1}",
                    LogHelper.Args(RuntimeData.SessionId, RuntimeData.ClientType));

                // Server settings are in runtime data before the update check and any user login
                // run.
                await getServerSettingsAsync();

                portalManagerHub.HideWaitingIndicator();

                await updateClientAsync();

                // Reset on every start so an earlier role mismatch does not carry over into a new
                // attempt.
                userChangeRequired = false;

                LoginData currentLoginData;
                if ((currentLoginData = eventArgs.Parameter as LoginData) != null)
                {
                    // A role this manager rejects skips the automatic login and marks that the
                    // login window must ask for a different user.
                    if (!checkLoggedInUserRole(currentLoginData.UserRole))
                    {
                        userChangeRequired = true;
                    }
                    else
                    {
                        UserLoginResult userLoginResult = new UserLoginResult();

                        try
                        {
                            if (authenticationData == null)
                            {
                                authenticationData = Container.Resolve<IAuthenticationData>();
                            }

                            userLoginResult = await authenticationData.CryptedUserLoginAsync(currentLoginData.Username, currentLoginData.PasswordHash, RuntimeData.ClientType, false,
                                loginCancellationSource.Token);
                        }
                        catch (Exception ex)
                        {
                            MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconInformationOk,
                                SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorWhileUserLogin);
                        }

                        // Success alone is not enough: a login cancelled in the meantime is
                        // treated as not logged in.
                        if (userLoginResult.Status == UserLoginResultCode.UserAuthenticationSuccessful && !loginCancellationSource.IsCancellationRequested)
                        {
                            IsUserLoggedIn = true;

                            RuntimeData.UserPasswordHash = currentLoginData.PasswordHash;
                            RuntimeData.AnalyticsEnabled = userLoginResult.User.Company.AnalyticsEnabled;

                            // has user chat permission?
                            if (RuntimeData.User.IsChatUser())
                            {
                                // Reads the user's saved chat status from the runtime
                                // configuration manager, defaulting to Online, and casts the
                                // integer to OnlineStates before applying it.
                                onlineState = (OnlineStates) RuntimeData.NovaConfigurationManager.CallGetPortalConfigInt(
                                    ConfigScope.User, PortalClientConstants.ChatStatusKey, (int) OnlineStates.Online);
                                // set user online.
                                await setOnlineState(onlineState.Value);
                                // messages
                                await getChatBadgeValueAsync();
                            }

                            // Checked again because the online-state and badge calls above are
                            // awaited and the login may have been cancelled while they ran.
                            if (!loginCancellationSource.IsCancellationRequested)
                            {
                                await goToFirstStateAfterLoginAsync();
                            }
                        }
                    }
                }

                // Covers a start without login data, a failed role check and a failed automatic
                // login alike.
                if (!IsUserLoggedIn)
                {
                    // The client panel is emptied so nothing from an earlier screen stays behind
                    // the login window.
                    RuntimeData.GuiControlClient.Children.Clear();
                    modalWindow = new ModalWindow
                    {
                        ViewModel = initializeLoginViewModel()
                    };
                    modalWindow.Show();

                    modalWindow.Closed += async (s, e) =>
                    {
                        // InputFinished false means the window was closed without completing the
                        // login, which counts as leaving the application.
                        if (!modalWindow.ViewModel.InputFinished)
                        {
                            loginCancellationSource.Cancel();

                            // The null-conditional chain stops on a missing runtime data, order or
                            // case file; the token source of an existing case file is used
                            // directly.
                            RuntimeData?.CurrentOrder?.DentalCaseFile?.CancellationTokenSource.Cancel();

                            await closePortalClientAsync();
                            await GoToStateExitAsync();
                        }
                    };
                }

                cleanUpTemporaryFiles();
            }
            else
            {
                portalManagerHub.HideWaitingIndicator();
            }
        }

        /// <summary>
        /// Reads the system-scope setting InstallUpdatesIfNeeded, default "true", and compares it
        /// case-insensitively. Only "true" lets the update manager run; any other value, or
        /// isUpdateForbidden, returns a freshly constructed result. Exceptions are reported and
        /// also yield that default result.
        /// </summary>
        protected virtual async Task<UpdatePortalClientResult> checkUpdateAsync(bool updateMain = false, int updateMainVersion = 0)
        {
            var retVal = new UpdatePortalClientResult();
            var softwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();
            string createUpdateFolder = portalManagerHub.CallGetPortalConfigString(
                ConfigScope.System, "InstallUpdatesIfNeeded", "true");

            if (!isUpdateForbidden && !string.IsNullOrWhiteSpace(createUpdateFolder) && createUpdateFolder.ToLower().Equals("true"))
            {
                try
                {
                    retVal = await softwareUpdateManager.DoCheckForSoftwareUpdateAsync(updateMain, updateMainVersion);
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(ex, false, PortalMessageBoxType.eMBT_IconInformationOk,
                        SiEStringResource.CaptionErrorDuringOperation, SiEStringResource.MessageErrorWhileChangingState);
                }
            }

            return retVal;
        }

        protected virtual async Task<bool> updateClientAsync()
        {
            var retVal = false;
            // Falls back to the entry assembly's folder when no download folder is configured; all
            // update folders and allowedUpdates.txt live under this path.
            string assemblyPath = RuntimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly ?? Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            var softwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();
            UpdatePortalClientResult updateResult = await checkUpdateAsync();
            if (updateResult.Status == UpdatePortalClientResultCode.UpdateNeeded)
            {
                string[] assemblySplit = updateResult.PortalClientAssemblyFile.FileName.Split('@');
                string[] labSplit = null;
                if (assemblySplit.Count() > 1)
                {
                    labSplit = assemblySplit[1].Split('.');
                }
                UpdatePortalClientResult mainUpdateResult = null;
                var updateMainSilent = true;
                var updateMainFoundOrNotNeeded = true;
                // A non-critical update is handled silently; a critical one needs the user's
                // approval.
                var silentPluginUpdate = !updateResult.UpdateIsCritical;
                if (updateResult.NeedsMainAssemblyUpdate)
                {
                    string[] versionSection = updateResult.PortalClientAssemblyFile.Version.Split('.');
                    // The result is null when updateMainClientAsync already queued a silent main
                    // download or found nothing to do.
                    mainUpdateResult = await updateMainClientAsync(silentPluginUpdate, int.Parse(versionSection[1]));
                    if (mainUpdateResult != null)
                    {
                        updateMainSilent = !mainUpdateResult.UpdateIsCritical;
                        // The variable is true when no main result came back, or when the main
                        // result says an update is needed. A main result reporting
                        // LatestVersionInstalled sets it to false, and then none of the branches
                        // below runs and the method returns false.
                        updateMainFoundOrNotNeeded = mainUpdateResult.Status == UpdatePortalClientResultCode.UpdateNeeded;
                    }
                }
                // Branch one: plugin not yet downloaded and any main update non-critical. A
                // critical plugin update goes through the approval dialog, while a silent one is
                // written straight into an approved log and the allowed list. The plugin download
                // is started in either case.
                if (!softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile) && updateMainSilent && updateMainFoundOrNotNeeded)
                {
                    if (!silentPluginUpdate)
                    {
                        if (mainUpdateResult != null)
                        {
                            reactToNotSilentUpdate(softwareUpdateManager, assemblyPath, new List<UpdatePortalClientResult>() {updateResult, mainUpdateResult});
                            // The returned download task is not awaited; the wrapping Task only
                            // starts it, so the method continues while the download runs.
                            Task updateTask = new Task(() => { softwareUpdateManager.DownloadAssemblyAsync(mainUpdateResult.PortalClientAssemblyFile); });
                            updateTask.Start();
                        }
                        else
                        {
                            reactToNotSilentUpdate(softwareUpdateManager, assemblyPath, new List<UpdatePortalClientResult>() {updateResult});
                        }
                    }
                    else
                    {
                        UpdateLogFileData userLogFileData = new UpdateLogFileData()
                        {
                            UpdateApproved = true
                        };
                        if (assemblySplit.Count() > 1)
                        {
                            // The approved log goes into the lab-specific Rev folder, and
                            // writeUpdateLogIfNeeded adds that folder to allowedUpdates.txt.
                            softwareUpdateManager.SaveUserLogFile(userLogFileData, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version + "@" + labSplit[0]));
                            writeUpdateLogIfNeeded(assemblyPath, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version + "@" + labSplit[0]));
                        }
                        else
                        {
                            softwareUpdateManager.SaveUserLogFile(userLogFileData, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
                            writeUpdateLogIfNeeded(assemblyPath, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
                        }
                    }
                    Task downloadTask = new Task(() => { softwareUpdateManager.DownloadAssemblyAsync(updateResult.PortalClientAssemblyFile); });
                    downloadTask.Start();
                    retVal = true;
                }
                else if (!softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile) && !updateMainSilent && updateMainFoundOrNotNeeded)
                {
                    reactToNotSilentUpdate(softwareUpdateManager, assemblyPath, new List<UpdatePortalClientResult>() {updateResult, mainUpdateResult});
                    Task updateMainTask = new Task(() => { softwareUpdateManager.DownloadAssemblyAsync(mainUpdateResult.PortalClientAssemblyFile); });
                    updateMainTask.Start();
                    Task updateTask = new Task(() => { softwareUpdateManager.DownloadAssemblyAsync(updateResult.PortalClientAssemblyFile); });
                    updateTask.Start();
                    retVal = true;
                }
                else if (softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile) && updateMainFoundOrNotNeeded)
                {
                    if ((mainUpdateResult == null || softwareUpdateManager.UpdateHasBeenDownloaded(mainUpdateResult.PortalClientAssemblyFile)) && labSplit != null)
                    {
                        reactToDownloadedUpdate(softwareUpdateManager, assemblyPath, labSplit[0], updateMainSilent, silentPluginUpdate);
                    }
                    else if (mainUpdateResult == null)
                    {
                        // This call uses the plugin's silence flag as the main-client flag.
                        reactToDownloadedUpdate(softwareUpdateManager, assemblyPath, updateMainSilent: silentPluginUpdate);
                    }
                    else
                    {
                        Task updateMainTask = new Task(() => { softwareUpdateManager.DownloadAssemblyAsync(mainUpdateResult.PortalClientAssemblyFile); });
                        updateMainTask.Start();
                        if (Directory.Exists(assemblyPath))
                        {
                            var pluginDirectories = new List<string>(Directory.GetDirectories(assemblyPath));
                            var updateFolder = softwareUpdateManager.GetUpdateFolder(pluginDirectories);
                            string updateKeyValue = updateFolder.FullName;
                            var userLogFileData = softwareUpdateManager.ReadUserLogFile(updateKeyValue);
                            // Stamps the current time as the last decline on the folder
                            // GetUpdateFolder picks, then repeats the lookup and stamps again.
                            userLogFileData.TimeOfLastDecline = DateTime.Now;
                            softwareUpdateManager.SaveUserLogFile(userLogFileData, updateKeyValue);
                            updateFolder = softwareUpdateManager.GetUpdateFolder(pluginDirectories);
                            updateKeyValue = updateFolder.FullName;
                            var userLogFileData2 = softwareUpdateManager.ReadUserLogFile(updateKeyValue);
                            userLogFileData2.TimeOfLastDecline = DateTime.Now;
                            softwareUpdateManager.SaveUserLogFile(userLogFileData2, updateKeyValue);
                        }
                    }

                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks only the main assembly. A non-critical update with silent install allowed is
        /// approved, listed and downloaded, and null is returned. A critical or non-silent one is
        /// returned to the caller. An update already downloaded is released when silent and
        /// returned either way. With a requested version and nothing needed, the result is returned
        /// relabelled LatestVersionInstalled; with version 0 and nothing needed the method returns
        /// null.
        /// </summary>
        protected virtual async Task<UpdatePortalClientResult> updateMainClientAsync(bool installDirectlyIfSilent, int updateMainVersion = 0)
        {
            string assemblyPath = RuntimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly ?? Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            var softwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();
            var updateResult = await checkUpdateAsync(true, updateMainVersion);
            UpdatePortalClientResult returnValue = null;
            if (updateResult.Status == UpdatePortalClientResultCode.UpdateNeeded && !softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile))
            {
                if (!updateResult.UpdateIsCritical && installDirectlyIfSilent)
                {
                    var userLogFileData = new UpdateLogFileData()
                    {
                        UpdateApproved = true
                    };
                    // The main client's folder key never carries a lab suffix.
                    softwareUpdateManager.SaveUserLogFile(userLogFileData, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
                    writeUpdateLogIfNeeded(assemblyPath, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
                    Task downloadTask = new Task(() => { softwareUpdateManager.DownloadAssemblyAsync(updateResult.PortalClientAssemblyFile); });
                    downloadTask.Start();
                }
                else
                {
                    returnValue = updateResult;
                }
            }
            else if (updateResult.Status == UpdatePortalClientResultCode.UpdateNeeded && softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile))
            {
                if (!updateResult.UpdateIsCritical && installDirectlyIfSilent)
                {
                    string updateKeyValue = Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version);
                    var readUserLogFileData = softwareUpdateManager.ReadUserLogFile(updateKeyValue);
                    if (readUserLogFileData != null)
                    {
                        // Deleting the user log and listing the folder is how a downloaded update
                        // is marked for installation.
                        softwareUpdateManager.DeleteUserLogFile(updateKeyValue);
                        writeUpdateLogIfNeeded(assemblyPath, updateKeyValue);
                    }
                }
                returnValue = updateResult;
            }
            else if (updateMainVersion != 0 && updateResult.Status != UpdatePortalClientResultCode.UpdateNeeded)
            {
                returnValue = updateResult;
                returnValue.Status = UpdatePortalClientResultCode.LatestVersionInstalled;
            }

            return returnValue;
        }

        /// <summary>
        /// Asks the user about a critical update and records the answer in log files under
        /// "Rev{version}" folders. The first entry is the plugin or client update and the optional
        /// second one the main update. An update never asked about prompts immediately; a declined
        /// one prompts again once UpdateWaitingPeriod hours have passed since TimeOfLastDecline.
        /// Example: declined at 10:00 with a period of 24 asks again from 10:00 the next day. A Yes
        /// answer marks the logs approved and adds the folders to allowedUpdates.txt.
        /// </summary>
        protected virtual void reactToNotSilentUpdate(ISoftwareUpdateManager softwareUpdateManager, string assemblyPath, List<UpdatePortalClientResult> updateResults)
        {
            var allowedUpdatesPath = Path.Combine(assemblyPath, "allowedUpdates.txt");
            string[] assemblySplit = updateResults[0].PortalClientAssemblyFile.FileName.Split('@');
            string pluginUpdateKeyValue;
            bool updateApproved = false;
            bool pluginOrClientUpdateApproved = false;
            // Only a lab-specific name sets pluginOrClientUpdateApproved; a plain name sets
            // updateApproved instead, which a second result then overwrites.
            if (assemblySplit.Count() > 1)
            {
                var labSplit = assemblySplit[1].Split('.');
                pluginUpdateKeyValue = Path.Combine(assemblyPath, "Rev" + updateResults[0].PortalClientAssemblyFile.Version + "@" + labSplit[0]);
                pluginOrClientUpdateApproved = !updateResults[0].UpdateIsCritical;
            }
            else
            {
                pluginUpdateKeyValue = Path.Combine(assemblyPath, "Rev" + updateResults[0].PortalClientAssemblyFile.Version);
                updateApproved = !updateResults[0].UpdateIsCritical;
            }
            string updateKeyValue = null;
            if (updateResults.Count > 1)
            {
                updateKeyValue = Path.Combine(assemblyPath, "Rev" + updateResults[1].PortalClientAssemblyFile.Version);
                updateApproved = !updateResults[1].UpdateIsCritical;
                // The Rev folders are created up front so the log files have somewhere to be
                // written.
                if (!Directory.Exists(updateKeyValue))
                {
                    Directory.CreateDirectory(updateKeyValue);
                }
            }
            if (!Directory.Exists(pluginUpdateKeyValue))
            {
                Directory.CreateDirectory(pluginUpdateKeyValue);
            }

            var pluginLogFile = softwareUpdateManager.ReadUserLogFile(pluginUpdateKeyValue);
            UpdateLogFileData clientLogFile = null;
            bool updateClientAlreadyDueInstallation = false;
            if (updateKeyValue != null)
            {
                clientLogFile = softwareUpdateManager.ReadUserLogFile(updateKeyValue);
                updateClientAlreadyDueInstallation = clientAlreadyDueInstallation(allowedUpdatesPath, updateKeyValue);
            }
            bool pluginAlreadyInstalled = clientAlreadyDueInstallation(allowedUpdatesPath, pluginUpdateKeyValue);
            // First contact: no log file and not yet listed.
            if (pluginLogFile == null && !pluginAlreadyInstalled)
            {
                // '&&' binds tighter than '||', so this reads "plugin not approved, or (main not
                // approved and main not yet listed)". Example: a single result without '@' leaves
                // pluginOrClientUpdateApproved false, so the dialog is always shown.
                if (!pluginOrClientUpdateApproved || !updateApproved && !updateClientAlreadyDueInstallation)
                {
                    pluginLogFile = new UpdateLogFileData()
                    {
                        UpdateWaitingPeriod = updateResults[0].UpdateWaitingPeriod,
                        UpdateApproved = false
                    };
                    if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CaptionErrorDuringOperation),
                        PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageAllowOrDeclineUpdate)))
                    {
                        pluginLogFile.UpdateApproved = true;
                        softwareUpdateManager.SaveUserLogFile(pluginLogFile, pluginUpdateKeyValue);
                        writeUpdateLogIfNeeded(assemblyPath, pluginUpdateKeyValue);
                        if (updateKeyValue != null)
                        {
                            if (clientLogFile == null)
                                clientLogFile = new UpdateLogFileData();
                            clientLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                            clientLogFile.UpdateApproved = true;
                            softwareUpdateManager.SaveUserLogFile(clientLogFile, updateKeyValue);
                            writeUpdateLogIfNeeded(assemblyPath, updateKeyValue);
                        }
                        return;
                    }
                    // On No, the decline time is stored for the plugin. The main log gets a
                    // decline too unless its folder is already in the allowed list.
                    pluginLogFile.TimeOfLastDecline = DateTime.Now;
                    softwareUpdateManager.SaveUserLogFile(pluginLogFile, pluginUpdateKeyValue);
                    if (updateKeyValue != null)
                    {
                        if (!clientAlreadyDueInstallation(allowedUpdatesPath, updateKeyValue))
                        {
                            if (clientLogFile == null)
                                clientLogFile = new UpdateLogFileData();
                            clientLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                            clientLogFile.TimeOfLastDecline = DateTime.Now;
                            clientLogFile.UpdateApproved = false;
                            softwareUpdateManager.SaveUserLogFile(clientLogFile, updateKeyValue);
                        }
                    }
                    return;
                }
            }
            if (!pluginAlreadyInstalled)
            {
                if (!pluginOrClientUpdateApproved || !updateApproved && !updateClientAlreadyDueInstallation)
                {
                    if (!pluginLogFile.UpdateApproved)
                    {
                        var time = DateTime.Now;
                        // Asks again only when now is at or after the last decline plus the
                        // waiting period in hours.
                        if (time.CompareTo(pluginLogFile.TimeOfLastDecline.AddHours(pluginLogFile.UpdateWaitingPeriod)) >= 0)
                        {
                            if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CaptionErrorDuringOperation),
                                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageAllowOrDeclineUpdate)))
                            {
                                pluginLogFile.UpdateApproved = true;
                                softwareUpdateManager.SaveUserLogFile(pluginLogFile, pluginUpdateKeyValue);
                                writeUpdateLogIfNeeded(assemblyPath, pluginUpdateKeyValue);
                                if (updateKeyValue != null)
                                {
                                    if (clientLogFile == null)
                                        clientLogFile = new UpdateLogFileData();
                                    clientLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                                    clientLogFile.UpdateApproved = true;
                                    softwareUpdateManager.SaveUserLogFile(clientLogFile, updateKeyValue);
                                    writeUpdateLogIfNeeded(assemblyPath, updateKeyValue);
                                }
                                return;
                            }

                            pluginLogFile.TimeOfLastDecline = DateTime.Now;
                            softwareUpdateManager.SaveUserLogFile(pluginLogFile, pluginUpdateKeyValue);
                            if (updateKeyValue != null)
                            {
                                if (!clientAlreadyDueInstallation(allowedUpdatesPath, updateKeyValue))
                                {
                                    if (clientLogFile == null)
                                        clientLogFile = new UpdateLogFileData();
                                    clientLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                                    clientLogFile.TimeOfLastDecline = DateTime.Now;
                                    clientLogFile.UpdateApproved = false;
                                    softwareUpdateManager.SaveUserLogFile(clientLogFile, updateKeyValue);
                                }
                            }
                            return;
                        }
                    }
                }
            }
            // A plugin not marked critical whose main update is already listed is released as
            // well.
            if (pluginOrClientUpdateApproved && updateClientAlreadyDueInstallation)
            {
                softwareUpdateManager.DeleteUserLogFile(pluginUpdateKeyValue);
                writeUpdateLogIfNeeded(assemblyPath, pluginUpdateKeyValue);
            }
        }

        /// <summary>
        /// Releases updates that are already downloaded. The subfolders of assemblyPath are split
        /// into plugin folders (name contains '@') and main client folders, and GetUpdateFolder
        /// picks one of each, the plugin one only when a plugin name is given. For the chosen
        /// folders it either deletes the user log and lists the folder for installation or, after
        /// the waiting period, asks the user again. A No answer only refreshes the decline time.
        /// </summary>
        protected virtual void reactToDownloadedUpdate(ISoftwareUpdateManager softwareUpdateManager, string assemblyPath, string plugin = null, bool updateMainSilent = false, bool updatePluginSilent = false)
        {
            List<string> pluginFolders = new List<string>();
            List<string> mainClientFolders = new List<string>();
            if (Directory.Exists(assemblyPath))
            {
                foreach (var folder in Directory.GetDirectories(assemblyPath))
                {
                    if (folder.Split('@').Count() > 1)
                    {
                        pluginFolders.Add(folder);
                    }
                    else
                    {
                        mainClientFolders.Add(folder);
                    }
                }
            }
            DirectoryInfo mainClientFolder = softwareUpdateManager.GetUpdateFolder(mainClientFolders);
            DirectoryInfo pluginFolder = null;
            if (plugin != null)
            {
                pluginFolder = softwareUpdateManager.GetUpdateFolder(pluginFolders, plugin);
            }
            // Main client only: a missing log or a silent update is released at once; an existing
            // log of a non-silent update leads to a prompt once the waiting period has passed.
            if (mainClientFolder != null && pluginFolder == null)
            {
                string updateKeyValue = mainClientFolder.FullName;
                var mainClientLogFile = softwareUpdateManager.ReadUserLogFile(updateKeyValue);
                if (mainClientLogFile != null && !updateMainSilent)
                {
                    var time = DateTime.Now;
                    if (time.CompareTo(mainClientLogFile.TimeOfLastDecline.AddHours(mainClientLogFile.UpdateWaitingPeriod)) >= 0)
                    {
                        if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CaptionErrorDuringOperation),
                            PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageAllowOrDeclineUpdate)))
                        {
                            softwareUpdateManager.DeleteUserLogFile(updateKeyValue);
                            writeUpdateLogIfNeeded(assemblyPath, updateKeyValue);
                        }
                        else
                        {
                            mainClientLogFile.TimeOfLastDecline = DateTime.Now;
                            softwareUpdateManager.SaveUserLogFile(mainClientLogFile, updateKeyValue);
                        }
                    }
                }
                else
                {
                    softwareUpdateManager.DeleteUserLogFile(updateKeyValue);
                    writeUpdateLogIfNeeded(assemblyPath, updateKeyValue);
                }
            }
            else if (mainClientFolder == null && pluginFolder != null)
            {
                string updateKeyValue = pluginFolder.FullName;
                var pluginLogFile = softwareUpdateManager.ReadUserLogFile(updateKeyValue);
                if (pluginLogFile != null)
                {
                    var time = DateTime.Now;
                    if (time.CompareTo(pluginLogFile.TimeOfLastDecline.AddHours(pluginLogFile.UpdateWaitingPeriod)) >= 0)
                    {
                        if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CaptionErrorDuringOperation),
                            PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageAllowOrDeclineUpdate)))
                        {
                            softwareUpdateManager.DeleteUserLogFile(updateKeyValue);
                            writeUpdateLogIfNeeded(assemblyPath, updateKeyValue);
                        }
                        else
                        {
                            pluginLogFile.TimeOfLastDecline = DateTime.Now;
                            softwareUpdateManager.SaveUserLogFile(pluginLogFile, updateKeyValue);
                        }
                    }
                }
            }
            else if (mainClientFolder != null)
            {
                string mainClientKeyValue = mainClientFolder.FullName;
                string pluginKeyValue = pluginFolder.FullName;
                var pluginLogFile = softwareUpdateManager.ReadUserLogFile(pluginKeyValue);
                var mainClientLogFile = softwareUpdateManager.ReadUserLogFile(mainClientKeyValue);
                if (pluginLogFile != null)
                {
                    // A silent plugin with no pending main log is released without asking.
                    if (updatePluginSilent && mainClientLogFile == null)
                    {
                        softwareUpdateManager.DeleteUserLogFile(pluginKeyValue);
                        writeUpdateLogIfNeeded(assemblyPath, pluginKeyValue);
                    }
                    else
                    {
                        var time = DateTime.Now;
                        if (time.CompareTo(pluginLogFile.TimeOfLastDecline.AddHours(pluginLogFile.UpdateWaitingPeriod)) >= 0)
                        {
                            if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CaptionErrorDuringOperation),
                                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageAllowOrDeclineUpdate)))
                            {
                                softwareUpdateManager.DeleteUserLogFile(pluginKeyValue);
                                writeUpdateLogIfNeeded(assemblyPath, pluginKeyValue);
                                // Yes releases the plugin and the main client together.
                                softwareUpdateManager.DeleteUserLogFile(mainClientKeyValue);
                                writeUpdateLogIfNeeded(assemblyPath, mainClientKeyValue);
                            }
                            else
                            {
                                pluginLogFile.TimeOfLastDecline = DateTime.Now;
                                softwareUpdateManager.SaveUserLogFile(pluginLogFile, pluginKeyValue);
                                // On No the plugin's log data, with its new decline time, is also
                                // saved into the main folder unless that folder is already listed.
                                if (!clientAlreadyDueInstallation(Path.Combine(assemblyPath, "allowedUpdates.txt"), mainClientKeyValue))
                                {
                                    pluginLogFile.TimeOfLastDecline = DateTime.Now;
                                    softwareUpdateManager.SaveUserLogFile(pluginLogFile, mainClientKeyValue);
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the update folder as one line to allowedUpdates.txt under assemblyPath unless its
        /// text is already there. AppendText creates the file when it does not yet exist.
        /// </summary>
        protected virtual void writeUpdateLogIfNeeded(string assemblyPath, string updateDirectory)
        {
            var allowedUpdatesPath = Path.Combine(assemblyPath, "allowedUpdates.txt");
            if (!clientAlreadyDueInstallation(allowedUpdatesPath, updateDirectory))
            {
                using (StreamWriter sw = System.IO.File.AppendText(allowedUpdatesPath))
                {
                    sw.WriteLine(updateDirectory);
                }
            }
        }

        protected virtual bool clientAlreadyDueInstallation(string path, string updateDirectory)
        {
            // A missing file counts as "not due". Otherwise the whole file text is searched for
            // the folder path as a substring, not compared line by line.
            return System.IO.File.Exists(path) && System.IO.File.ReadAllText(path).Contains(updateDirectory);
        }

        protected void updateNovaChatBadgeValue(int unreadMessagesCount)
        {
            // The count goes straight to the hub; DoUserLogoutAsync sends 0 the same way.
            portalManagerHub.CallUnreadMessages(unreadMessagesCount);
        }

        protected virtual ILoginViewModel initializeLoginViewModel()
        {
            // The resolved instance is kept in loginViewModel so OnLogInStateChanged and
            // DoUserLoginAsync can reach it later.
            loginViewModel = Container.Resolve<ILoginViewModel>();
            // Added with '+=', so calling this again on the same container instance registers the
            // handler once more.
            loginViewModel.StateMachineActionRequested += HandleStateMachineActionRequestAsync;
            loginViewModel.Initialize(RuntimeData.ClientType, userChangeRequired);

            return loginViewModel;
        }

        /// <summary>
        /// Performs an interactive or automatic login through the view model and reports the
        /// outcome to the hub. A manual request is ignored while another login runs, but an
        /// automatic one bypasses that guard. Cancellation is checked before starting, after the
        /// server reply and after telling the hub; a login cancelled after success is undone with
        /// logout, logged-out notice and portal close. The method returns true only on a completed,
        /// uncancelled successful login.
        /// </summary>
        protected virtual async Task<bool> doUserLogin(ILoginViewModel currentLoginViewModel, bool isAutomaticLogin)
        {
            var retVal = false;

            if (loginCancellationSource.IsCancellationRequested)
            {
                return retVal;
            }

            if (!loggingIn || isAutomaticLogin)
            {
                loggingIn = true;

                portalManagerHub.CallLogInStartedAsync();

                UserLoginResult userLoginResult = await currentLoginViewModel.Login(isAutomaticLogin);

                // Read after Login so the hub gets the values the view model actually used; the
                // Password property carries the hash, which is also stored in runtime data.
                string username = currentLoginViewModel.Username;
                string passwordHash = currentLoginViewModel.Password;
                bool rememberPassword = currentLoginViewModel.RememberPassword;

                if (loginCancellationSource.IsCancellationRequested)
                {
                    return retVal;
                }

                if (userLoginResult.Status == UserLoginResultCode.UserAuthenticationSuccessful)
                {
                    IsUserLoggedIn = true;

                    await portalManagerHub.CallUserLoggedInAsync(username, passwordHash, userLoginResult.UserType, rememberPassword, null, loginCancellationSource.Token);

                    RuntimeData.UserPasswordHash = passwordHash;

                    if (loginCancellationSource.IsCancellationRequested)
                    {
                        await DoUserLogoutAsync();

                        portalManagerHub.CallUserLoggedOut(true, null);

                        await portalManagerHub.CallPortalCloseRequestAsync(true, true);
                        await portalManagerHub.CallClosePortalAsync(true);

                        return retVal;
                    }

                    await getChatBadgeValueAsync();

                    retVal = true;
                }
                else
                {
                    // A failed login still reports to the hub, with the loginError text plus the
                    // status, for example "Error during login: unknown".
                    await portalManagerHub.CallUserLoggedInAsync(username, passwordHash, userLoginResult.UserType, rememberPassword,
                        $"{loginError} {userLoginResult.Status}", loginCancellationSource.Token);
                }

                // Only the normal success and failure paths clear the flag here.
                loggingIn = false;
            }
            else
            {
                MessageHandler.LogInfoFormat("Login-request of user '{0}' was ignored because another login was already in progress.", LogHelper.Args(currentLoginViewModel.Username));
                // A rejected duplicate request gives the user back the enabled controls.
                currentLoginViewModel.EnableControls(true);
            }

            return retVal;
        }

        protected virtual async Task onViewWorkTicketAsync(object sender, StateEventArgs eventArgs)
        {
            // The parameter is cast with 'as', so a non-Order argument reaches SetOrderAsync as
            // null.
            Order order = eventArgs.Parameter as Order;
            IViewWorkticketViewModel viewWorkticketViewModel = Container.Resolve<IViewWorkticketViewModel>();
            await viewWorkticketViewModel.SetOrderAsync(order);

            modalWindow = new ModalWindow
            {
                Fullscreen = true,
                ViewModel = viewWorkticketViewModel
            };
            modalWindow.Show();

            // Closing the work ticket window lets the view model release its data and then returns
            // to the order list state.
            modalWindow.Closed += async (s, e) =>
            {
                viewWorkticketViewModel.OnClose();
                await GoToStateOrderlistAsync();
            };
        }

        /// <summary>
        /// Logs out, then asks the portal to close with both flags set and closes it.
        /// </summary>
        protected virtual async Task closePortalClientAsync()
        {
            await DoUserLogoutAsync();

            await portalManagerHub.CallPortalCloseRequestAsync(true, true);

            await portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// Asks every participant whether the portal may close, without forcing. Any rejection
        /// stops the direct close and keeps a matching message, the last rejection's text winning.
        /// The user can then still confirm closing in a yes/no box. Example: responses containing
        /// RejectCloseShutdown give the "exit rejected" text and a prompt.
        /// </summary>
        protected virtual async Task logoutPortalAndClose()
        {
            bool canBeClosed = true;
            string messageText = "";

            var responseList = await portalManagerHub.CallPortalCloseRequestAsync(false, false);

            foreach (RequestToDestroyResponse response in responseList)
            {
                switch (response)
                {
                    case RequestToDestroyResponse.RejectClose:
                        messageText = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageCloseRejectedByExternalApplication);
                        canBeClosed = false;

                        break;

                    case RequestToDestroyResponse.RejectCloseShutdown:
                        messageText = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageExitRejectedByExternalApplication);
                        canBeClosed = false;

                        break;

                    case RequestToDestroyResponse.RejectCloseNoUi:
                        messageText = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageCloseRejectedByExternalApplication);
                        canBeClosed = false;

                        break;

                    case RequestToDestroyResponse.RejectCloseShutdownNoUi:
                        messageText = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageExitRejectedByExternalApplication);
                        canBeClosed = false;

                        break;

                    case RequestToDestroyResponse.RejectCloseExpectSessionEnd:
                        messageText = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MessageCloseRejectedExpectSessionEnd);
                        canBeClosed = false;

                        break;
                }
            }

            if (canBeClosed)
            {
                await prepareClosingAsync();
            }
            else 
            {
                if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.CaptionErrorDuringOperation), messageText))
                {
                    await prepareClosingAsync();
                } 
            }
        }

        /// <summary>
        /// Unsubscribes from messages first so no badge refresh runs during logout, then logs out,
        /// removes the step menu and forces the close.
        /// </summary>
        protected virtual async Task prepareClosingAsync()
        {
            if (messageCenter != null)
            {
                messageCenter.MessageReceived -= messageReceived;
            }

            await DoUserLogoutAsync();
            portalManagerHub.DeleteStepMenu();
            await portalManagerHub.CallPortalCloseRequestAsync(true, true);
            await portalManagerHub.CallClosePortalAsync(true);

            started = false;
        }

        /// <summary>
        /// Does nothing until createMessageCenter has created a message center.
        /// </summary>
        protected async Task setOnlineState(OnlineStates state, CancellationToken ct = default(CancellationToken))
        {
            if (messageCenter != null)
            {
                await messageCenter.SetOnlineStateAsync(state);
            }
        }

        /// <summary>
        /// Like the login path, but reads the saved chat status through the hub instead of the
        /// runtime configuration manager; non-chat users are left alone.
        /// </summary>
        protected async Task setLastOnlineState(CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return;
            }

            if (RuntimeData.User != null
                && RuntimeData.User.IsChatUser())
            {
                onlineState = (OnlineStates) portalManagerHub.CallGetPortalConfigInt(
                    ConfigScope.User, PortalClientConstants.ChatStatusKey, (int) OnlineStates.Online);
                await setOnlineState(onlineState.Value, ct);
            }
        }

        /// <summary>
        /// The view model is found as the DataContext of the first child in the client panel; if
        /// any cast fails, nobody is notified.
        /// </summary>
        protected virtual void messageBoxShowing()
        {
            if (guiContainerClient != null && guiContainerClient.Children.Count > 0)
            {
                ((guiContainerClient.Children[0] as FrameworkElement)?.DataContext as IViewModelBase)?.MessageBoxShowing();
            }
        }

        protected virtual void messageBoxClosed()
        {
            if (guiContainerClient != null && guiContainerClient.Children.Count > 0)
            {
                ((guiContainerClient.Children[0] as FrameworkElement)?.DataContext as IViewModelBase)?.MessageBoxClosed();
            }
        }
        /// <summary>
        /// A null argument means a login has started elsewhere: the form is disabled and shows a
        /// waiting indicator. A failure re-enables the form unless its message is exactly the
        /// loginError text with the unknown status, in which case the controls stay disabled. A
        /// successful login changes nothing here.
        /// </summary>
        public void OnLogInStateChanged(LanreLixPortalUserLoginData loginData)
        {
            if (loginData == null)
            {
                loggingIn = true;
                loginViewModel?.EnableControls(false);
                loginViewModel?.ShowWaitingIndicator();
            }
            else if (!loginData.Success && loginData.ErrorMessage != $"{loginError} {UserLoginResultCode.unknown}")
            {
                loggingIn = false;
                loginViewModel?.EnableControls(true);
                loginViewModel?.HideWaitingIndicator(true);
            }
        }
        /// <summary>
        /// Fills the login view model with the given credentials, resolving it if needed, and then
        /// forces ActiveState to StartState without a transition so that the Login transition is
        /// looked up from the start state. Null login data only logs a warning.
        /// </summary>
        public virtual async Task DoUserLoginAsync(LoginData loginData, bool isAutomaticLogin)
        {
            MessageHandler.LogDebug("Logging in user automatically");

            if (loginData != null)
            {
                if (this.loginViewModel == null)
                {
                    this.loginViewModel = Container.Resolve<ILoginViewModel>();
                }
                this.loginViewModel.Username = loginData.Username;
                this.loginViewModel.Password = loginData.PasswordHash;

                ActiveState = StartState;
                await GoToStateLoginAsync(isAutomaticLogin);
            }
            else
            {
                MessageHandler.LogWarn("Cannot log in without LoginData (LoginData == null)");
            }
        }

        /// <summary>
        ///   Goes to <see cref="LoginState" />.
        /// </summary>
        public virtual async Task GoToStateLoginAsync(bool isAutomaticLogin = false)
        {
            // Each login attempt gets a fresh token source, so a cancellation from an earlier
            // login window does not block this one.
            loginCancellationSource = new CancellationTokenSource();
            await changeStateAsync(States.Login, isAutomaticLogin);
        }
        public virtual void CleanUp()
        {
            // Stops a software update download that may still be running.
            Container.Resolve<ISoftwareUpdateManager>().CancelRunningDownload();
        }
        /// <summary>
        ///   Go to <see cref="EditRestorationDataState" />.
        /// </summary>
        public virtual async Task GoToStateEditRestorationDataAsync(Order order)
        {
            // The throw expression validates and stores the order in one step; CurrentOrder is set
            // before the transition and stays set if the transition then fails.
            RuntimeData.CurrentOrder = order ?? throw new ArgumentNullException(nameof(order));

            await changeStateAsync(States.EditRestorationData, order);
        }
        /// <summary>
        ///   Go to <see cref="CheckOrderState" />.
        /// </summary>
        public virtual async Task GoToStateCheckOrderAsync(Order order)
        {
            RuntimeData.CurrentOrder = order ?? throw new ArgumentNullException(nameof(order));

            await changeStateAsync(States.CheckOrder, order);
        }
        /// <summary>
        ///   Go to <see cref="CreateRestorationDataState" />.
        /// </summary>
        public virtual async Task GoToStateCreateRestorationDataAsync(Order order)
        {
            RuntimeData.CurrentOrder = order ?? throw new ArgumentNullException(nameof(order));

            await changeStateAsync(States.CreateRestorationData, order);
        }

        /// <summary>
        ///   Go to <see cref="CreateOrderDataState" />.
        /// </summary>
        public virtual async Task GoToStateCreateOrderDataAsync(Order order)
        {
            // Unlike the restoration and check methods, these order transitions validate the order
            // but leave RuntimeData.CurrentOrder unchanged.
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.CreateOrderData, order);
        }

        /// <summary>
        ///   Go to <see cref="EditOrderDataState" />.
        /// </summary>
        public virtual async Task GoToStateEditOrderDataAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.EditOrderData, order);
        }

        /// <summary>
        ///   Goes to <see cref="AddToCartState" />.
        /// </summary>
        public virtual async Task GoToStateAddToCartAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.AddToCart, order);
        }

        /// <summary>
        ///   Goes to <see cref="ExitState" />.
        /// </summary>
        public virtual async Task GoToStateExitAsync(object o = null)
        {
            await changeStateAsync(States.Exit, o);
        }

        /// <summary>
        ///   Goes to <see cref="StartState" />.
        /// </summary>
        public virtual async Task GoToStateStartAsync(LoginData loginData = null)
        {
            await changeStateAsync(States.Start, loginData);
        }

        /// <summary>
        ///   Goes to <see cref="OrderListState" />.
        /// </summary>
        public virtual async Task GoToStateOrderlistAsync(List<Order> submittedOrders = null)
        {
            await changeStateAsync(States.OrderList, submittedOrders);
        }
        public virtual async Task GoToStateOpenDentalCaseFileAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.OpenDentalCaseFile, order);
        }

        /// <summary>
        /// Goes to <see cref="SubmitCartState" />.
        /// </summary>
        public virtual async Task GoToStateSubmitCartAsync(List<Order> selectedOrderList)
        {
            if (selectedOrderList == null)
            {
                throw new ArgumentNullException(nameof(selectedOrderList));
            }

            await changeStateAsync(States.SubmitCart, selectedOrderList);
        }

        public virtual async Task GoToStateViewWorkticketAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.ViewWorkTicket, order);
        }

        /// <summary>
        ///   Goes to <see cref="AcceptOrderState" />.
        /// </summary>
        public virtual async Task GoToStateAcceptOrderAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.AcceptOrder, order);
        }

        /// <summary>
        ///   Goes to <see cref="OrderModelState" /> (from StatesManager.2.cs).
        /// </summary>
        public virtual async Task GoToStateOrderModelAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.OrderModel, order);
        }

        /// <summary>
        ///   Go to <see cref="CheckImpressionState" />.
        /// </summary>
        public virtual async Task GoToStateCheckImpressionAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            await changeStateAsync(States.CheckImpression, order);
        }

        /// <summary>
        ///   Goes to <see cref="ChatOverviewState" />.
        /// </summary>
        public virtual async Task GoToStateChatOverviewAsync()
        {
            await changeStateAsync(States.ChatOverview);
        }

        public bool CheckState(object sender, States state)
        {
            // Converts the enum value into event args and asks whether a transition exists from
            // the active state.
            return CheckState(sender, new StateEventArgs((int) state));
        }

        public virtual States GetCurrentState()
        {
            // Works because every State is named after its States member; a null ActiveState
            // throws here.
            return (States) Enum.Parse(typeof(States), ActiveState.ToString());
        }

        public virtual async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            RequestToDestroyResponse retVal;

            // A forced request closes the portal at once; otherwise the caller only gets
            // AskDestroy back and nothing is closed.
            if (closeForced)
            {
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
                retVal = RequestToDestroyResponse.ForcedClose;
            }
            else
            {
                retVal = RequestToDestroyResponse.AskDestroy;
            }

            return retVal;
        }

        public virtual bool CheckState(object sender, StateEventArgs eventArgs)
        {
            // Tests the table by the key that Transition.GetHashCode builds from the active state
            // and the event, without running any action.
            return transitions.ContainsKey(Transition.GetHashCode(ActiveState, eventArgs));
        }

        /// <summary>
        /// Logs the user out on the server when logged in. With doStateTransition set, it first
        /// verifies that a transition to the start state exists and aborts without a server call if
        /// not. A successful logout sets chat users offline, clears the user and the logged-in
        /// flag, and optionally changes to the start state. The hub always receives a zero unread
        /// count and the logged-out notice, with success meaning no error text was collected.
        /// Example: calling it while logged out only logs a warning and reports success with an
        /// empty message.
        /// </summary>
        public virtual async Task DoUserLogoutAsync(bool doStateTransition = false)
        {
            string errorMessage = "";
            try
            {
                if (IsUserLoggedIn)
                {
                    MessageHandler.LogDebug($"Will log out user {RuntimeData.User.Username} for client type {RuntimeData.ClientType}");

                    if (authenticationData == null)
                    {
                        authenticationData = Container.Resolve<IAuthenticationData>();
                    }

                    if (doStateTransition && !transitions.isExistingTransition(ActiveState, StartState))
                    {
                        errorMessage = $"Transition from '{ActiveState}' to '{StartState}' not exists.";
                        MessageHandler.LogErrorFormat("Transition from '{0}' to '{1}' not exists.", LogHelper.Args(ActiveState, StartState));
                    }

                    if (errorMessage.Length == 0)
                    {
                        UserLogoutResult userLogoutResult = await authenticationData.UserLogoutAsync();

                        if (userLogoutResult.Status == UserLogoutResultCode.UserLogoutSuccessful)
                        {
                            if (RuntimeData.User.IsChatUser())
                            {
                                await setOnlineState(OnlineStates.Offline);
                            }

                            // The user is cleared only after the chat-user check above, because
                            // that check reads it.
                            RuntimeData.User = null;
                            IsUserLoggedIn = false;
                            if (doStateTransition)
                            {
                                await changeStateAsync(States.Start);
                            }

                            MessageHandler.LogDebug($"Logout completed for client type {RuntimeData.ClientType}");
                        }
                        else
                        {
                            errorMessage = $"User logout failed: {userLogoutResult.Status}";
                            MessageHandler.LogErrorFormat("User logout failed: {0}", LogHelper.Args(userLogoutResult.Status));
                        }
                    }
                }
                else
                {
                    MessageHandler.LogWarn("trying to logout while not logged in");
                }
            }
            catch (Exception ex)
            {
                errorMessage = "Exception during logout";
                MessageHandler.LogWarn("Exception during logout", ex);
            }

            portalManagerHub.CallUnreadMessages(0);

            portalManagerHub.CallUserLoggedOut(errorMessage.Length == 0, errorMessage);
        }

        /// <summary>
        /// Shuts down and drops the message center first, then logs the workstation out unless this
        /// session id was already logged out successfully. Failures are logged, not thrown.
        /// </summary>
        public virtual async Task DoWorkstationLogout()
        {
            if (messageCenter != null)
            {
                await messageCenter.CleanUp();
                messageCenter = null;
            }

            try
            {
                if (authenticationData == null)
                {
                    authenticationData = Container.Resolve<IAuthenticationData>();
                }

                if (lastLoggedOutWorkstation != RuntimeData.SessionId)
                {
                    var workstationLogoutResult = await authenticationData.WorkstationLogoutAsync();

                    if (workstationLogoutResult.Status == WorkstationLogoutResultCode.WorkstationLogoutSuccessful)
                    {
                        lastLoggedOutWorkstation = RuntimeData.SessionId;
                    }
                    else
                    {
                        MessageHandler.LogErrorFormat("Workstation logout failed: {0}", LogHelper.Args(workstationLogoutResult.Status));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.LogWarn("Exception during workstation logout", ex);
            }
        }

        public virtual void SetVisibilityMode(VisibilityMode newVisibilityMode)
        {
            MessageHandler.LogInfoFormat("Set VisibilityMode to {0}", LogHelper.Args(newVisibilityMode));
            currentVisibilityMode = newVisibilityMode;
        }

        /// <summary>
        /// Acts only when the incoming culture differs from the stored one: the resource dictionary
        /// is reset, and for a logged-in user the server session culture is changed and the
        /// translation lists reloaded. The stored environment culture itself is not updated here.
        /// The shared authenticationData field is used directly, so a login must have set it.
        /// </summary>
        public virtual async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            // refresh culture if differing
            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture)
            {
                PortalClientResourceManager.ResetDictionary();

                if (IsUserLoggedIn)
                {
                    await authenticationData.SetSessionCultureAsync(environmentData.m_sCulture);
                    await loadTranslationListsAsync(runtimeData);
                }
            }
        }


        #endregion protected methods
        #region abstract methods
        /// <summary>
        /// Called by onStartAsync after a successful automatic login that was not cancelled.
        /// </summary>
        protected abstract Task goToFirstStateAfterLoginAsync();

        /// <summary>
        /// A false result makes onStartAsync skip the automatic login and show the login window in
        /// user-change mode.
        /// </summary>
        protected abstract bool checkLoggedInUserRole(UserRole userRole);

        /// <summary>
        /// Plugged into every view model by getViewModel and into the login view model by
        /// initializeLoginViewModel.
        /// </summary>
        public abstract Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null);

        /// <summary>
        /// Derived classes fill the transitions table here and return a State.
        /// </summary>
        public abstract State BuildTransitionsTable();

        /// <summary>
        ///   Starts the state machine in client mode with the given login data and state.
        /// </summary>
        /// <param name="loginData"> Username, password and UserRole. </param>
        public abstract Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation);
        public abstract Task<bool> OpenOrderAsync(Order order);

        public abstract Task Preview3DModelStatusChangedAsync(ModelStatus status);

        public abstract Task SetShowOrderFlagAsync(bool showOrderEnabled);

        public abstract Task<bool> AddNewOrderAsync(Order order);

        public abstract Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction);

        public abstract void OrderStatusChanged(OrderStatus status);

        public abstract void CaseStatusChanged(CaseStatus status);
        #endregion abstract methods
    }
}
