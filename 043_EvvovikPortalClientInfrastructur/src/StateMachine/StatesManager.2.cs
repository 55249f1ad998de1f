/*
 * Abstract base for a WPF portal client that drives its screens through a table-driven state
 * machine. It holds one State object per States value, and every move between states goes through
 * changeStateAsync, which looks up the transition, runs its actions and follows any automatic
 * follow-up transition. Start-up in onStartAsync logs in the workstation, copies server settings
 * into RuntimeData and runs the plugin and main-client update checks. It then either logs the user
 * in directly from supplied LoginData or shows a modal login window. View models resolved through
 * getViewModel get callbacks into this class for waiting indicators, state requests, file opening
 * and order loading; update decisions persist in per-version user log files and an
 * allowedUpdates.txt list in the download folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Unity;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.Domain.StateMachine.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.NavigationService.Views;
using System.ComponentModel.Composition;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{
   public abstract class StatesManager : IStateManager
   {
      #region Events

      /// <summary>
      /// Raised by changeStateAsync after ActiveState has already moved to the final state but
      /// before the transition's own action runs, so handlers see the new state with none of its
      /// actions done yet.
      /// </summary>
      public event Action<object, StateEventArgs> StateChanged;
      /// <summary>
      /// Backing flag for the static loggingIn property. Being static, it is shared by every
      /// StatesManager instance in the process, so a login running in one instance blocks manual
      /// logins through any other.
      /// </summary>
      protected static bool loggingInProcess = false;
      /// <summary>
      /// Starts with an empty handler so OnLogInStateChanged can invoke the event without a null
      /// check even when nobody has subscribed.
      /// </summary>
      protected static event PropertyChangedEventHandler LogInStateChanged = (e, o) => { };
      /// <summary>
      /// When true, checkUpdateAsync skips the update check whatever the portal configuration says;
      /// static, so it applies to every instance.
      /// </summary>
      private static bool isUpdateForbidden = false;

      #endregion

      #region Fields

      /// <summary>
      /// Transition table keyed by active state and event arguments. It is created empty in the
      /// constructor; changeStateAsync indexes it, while CheckState and DoUserLogoutAsync only
      /// query it.
      /// </summary>
      private readonly Transitions transitions;

      protected readonly IPortalManagerHub portalManagerHub;
      protected readonly Panel guiContainerClient;
      protected readonly Panel guiContainerChat;

      /// <summary>
      /// List of client's allowed to login with current dashboard.
      /// </summary>
      protected List<SiEPortalClientType> clientTypes;

      /// <summary>
      /// Null until a derived class or a start call sets it; changeStateAsync, GetCurrentState and
      /// CheckState all read it and need it set before use.
      /// </summary>
      private State activeState;
      /// <summary>
      /// Each State below is named with the ToString of the matching States member, and
      /// changeStateAsync and GetCurrentState compare and parse states by that text, so the names
      /// must stay in step with the enum.
      /// </summary>
      private readonly State initializedState;
      private readonly State loginState;
      private readonly State editRestorationDataState;
      private readonly State createRestorationDataState;
      private readonly State addToCartState;
      private readonly State submitCartState;
      private readonly State exitState;
      private readonly State orderModelState;
      private readonly State acceptOrderState;
      private readonly State checkImpressionState;
      private readonly State chatOverviewState;
      private readonly State checkOrderState;
      private readonly State editOrderDataState;
      private readonly State createOrderDataState;
      private readonly State orderListState;
      private readonly State viewWorkTicketState;
      private readonly State openDentalCaseFileState;

      /// <summary>
      /// Set in onStartAsync when supplied LoginData carries a role that checkLoggedInUserRole
      /// rejects; initializeLoginViewModel passes it on so the login window can ask for a different
      /// user.
      /// </summary>
      private bool userChangeRequired;

      protected bool isPortalInBackground = false;
      /// <summary>
      /// Chat presence of the current user; null until a chat user logs in, and handed as-is to the
      /// message center when it is opened.
      /// </summary>
      protected OnlineStates? onlineState;

      protected bool openedRemotely = false;

      /// <summary>
      /// Currently used view model for displaying login windows.
      /// </summary>
      protected ILoginViewModel loginViewModel;

      /// <summary>
      /// May be injected or left null; getOrderAsync and getServerSettingsAsync resolve it from the
      /// container on first use and keep it afterwards.
      /// </summary>
      protected IPortalClientData portalClientData = null;

      protected IMessageCenter messageCenter = null;

      /// <summary>
      /// Holds only the most recent modal window: each file preview, work ticket view or login
      /// window replaces the reference with a new ModalWindow.
      /// </summary>
      protected ModalWindow modalWindow = null;

      /// <summary>
      /// Resolved lazily in onStartAsync, DoUserLogoutAsync and DoWorkstationLogout, then reused
      /// for later calls.
      /// </summary>
      protected IAuthenticationData authenticationData = null;
      
      /// <summary>
      /// cancelUploads closes this connection only when it is non-null.
      /// </summary>
      protected IStreamingFileTransferData streamingFileTransferData = null;

      protected bool started = false;

      /// <summary>
      /// The current visibility mode of the portal client. 
      /// Visible: portal is visible and usable
      /// PartiallyVisible: portal is visible and usable, but is overlayed by other element (like Mail-Controls)
      /// Background: portal is visible but not usable
      /// Hidden: portal is not visible and not usable
      /// </summary>
      protected VisibilityMode currentVisibilityMode = VisibilityMode.Visible;

      protected AssemblyFile currentUpdateFile = null;

      #endregion

      #region Ctor

      /// <summary>
      /// Creates one State per States value, stores the injected services and registers the message
      /// handler's show and close callbacks. The transition table stays empty here and ActiveState
      /// starts as null, so a derived class must fill the table and set a state before
      /// changeStateAsync can succeed.
      /// </summary>
      protected StatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, 
         IUnityContainer container, IPortalManagerHub portalManagerHub)
      {
         transitions = new Transitions();

         // Goes through the property setter, which only assigns when the value differs from the
         // current one.
         ActiveState = null;

         initializedState = new State(States.Initialized.ToString());
         StartState = new State(States.Start.ToString());
         loginState = new State(States.Login.ToString());
         editRestorationDataState = new State(States.EditRestorationData.ToString());
         createRestorationDataState = new State(States.CreateRestorationData.ToString());
         addToCartState = new State(States.AddToCart.ToString());
         orderListState = new State(States.OrderList.ToString());
         checkOrderState = new State(States.CheckOrder.ToString());
         editOrderDataState = new State(States.EditOrderData.ToString());
         createOrderDataState = new State(States.CreateOrderData.ToString());
         submitCartState = new State(States.SubmitCart.ToString());
         exitState = new State(States.Exit.ToString());
         orderModelState = new State(States.OrderModel.ToString());
         acceptOrderState = new State(States.AcceptOrder.ToString());
         checkImpressionState = new State(States.CheckImpression.ToString());
         chatOverviewState = new State(States.ChatOverview.ToString());
         viewWorkTicketState = new State(States.ViewWorkTicket.ToString());
         openDentalCaseFileState = new State(States.OpenDentalCaseFile.ToString());

         RuntimeData = runtimeData;

         MessageHandler = messageHandler;
         // From now on every message box shown by the handler calls messageBoxShowing and
         // messageBoxClosed, so the hosted view model or the wait cursor reacts to it.
         messageHandler.OnMessageBoxShowing = new Action(this.messageBoxShowing);
         messageHandler.OnMessageBoxClosed = new Action(this.messageBoxClosed);
         this.portalManagerHub = portalManagerHub;
         this.portalClientData = portalClientData;
         this.guiContainerClient = runtimeData.GuiControlClient;
         // The as-cast leaves guiContainerChat null when the runtime's chat control is not a
         // Panel.
         this.guiContainerChat = runtimeData.GuiControlChat as Panel;
         Container = container;

         // By default only dentist clients may log in with this dashboard; derived classes can
         // replace the list through the protected field.
         clientTypes = new List<SiEPortalClientType>
         {
            SiEPortalClientType.Dentist
         };

         // Gives the shared resource manager the same message handler, so resource lookups report
         // through the same channel as this class.
         PortalClientResourceManager.SetMessageHandler(MessageHandler);
      }

      #endregion

      #region Public Properties

      public IRuntimeData RuntimeData { get; set; }
      public IMessageHandler MessageHandler { get; set; }

      /// <summary>
      /// Gets a value indicating whether the user is currently logged in
      /// </summary>
      public virtual bool IsUserLoggedIn { get; set; }

      public IUnityContainer Container { get; set; }

      public Transitions Transitions
      {
         get { return transitions; }
      }

      public State InitializedState
      {
         get { return initializedState; }
      }

      /// <summary>
      /// Unlike the other states this one has a setter, so a derived class can put a different
      /// State in its place; DoUserLoginAsync and DoUserLogoutAsync use whatever object it holds.
      /// </summary>
      public State StartState { get; set; }

      public State LoginState
      {
         get { return loginState; }
      }

      public State EditRestorationDataState
      {
         get { return editRestorationDataState; }
      }

      public State CreateRestorationDataState
      {
         get { return createRestorationDataState; }
      }

      public State CheckOrderState
      {
         get { return checkOrderState; }
      }

      public State OpenDentalCaseFileState
      {
         get { return openDentalCaseFileState; }
      }

      public State ViewWorkTicketState
      {
         get { return viewWorkTicketState; }
      }

      public State EditOrderDataState
      {
         get { return editOrderDataState; }
      }

      public State CreateOrderDataState
      {
         get { return createOrderDataState; }
      }

      public State AddToCartState
      {
         get { return addToCartState; }
      }

      public State OrderListState
      {
         get { return orderListState; }
      }

      public State SubmitCartState
      {
         get { return submitCartState; }
      }

      public State ExitState
      {
         get { return exitState; }
      }

      /// <summary>
      /// Assigning an equal value is a no-op; no event is raised here, as StateChanged is fired
      /// only by changeStateAsync.
      /// </summary>
      public State ActiveState
      {
         get { return activeState; }
         set
         {
            if (activeState != value)
            {
               activeState = value;
            }
         }
      }

      public State OrderModelState
      {
         get { return orderModelState; }
      }

      public State AcceptOrderState
      {
         get { return acceptOrderState; }
      }

      public State CheckImpressionState
      {
         get { return checkImpressionState; }
      }

      public State ChatOverviewState
      {
         get { return chatOverviewState; }
      }

      /// <summary>
      /// Gets the current visibility mode
      /// </summary>
      public virtual VisibilityMode CurrentVisibilityMode
      {
         get { return currentVisibilityMode; }
      }

      /// <summary>
      /// Gets a list of client's allowed to login with current dashboard.
      /// </summary>
      public virtual IEnumerable<SiEPortalClientType> ClientTypes
      {
         get { return clientTypes; }
      }
      
      /// <summary>
      /// Gets the name of the product.
      /// </summary>
      public virtual string Product
      {
         get 
         {
            // Read through RuntimeData on every access; a null ControlData or ComProductInfo makes
            // the getter throw a NullReferenceException.
            return RuntimeData.ControlData.ComProductInfo.Product;
         }
      }
      #endregion

      #region Diverse Methods

      /// <summary>
      /// Every write raises LogInStateChanged with the new value, so changes of the shared login
      /// flag are observable; doUserLogin sets it to true before a login attempt and back to false
      /// after it.
      /// </summary>
      protected static bool loggingIn
      {
         get { return loggingInProcess; }
         set
         {
            loggingInProcess = value;
            OnLogInStateChanged(value);
         }
      }

      /// <summary>
      /// Updates the chat badge value when a chat message is received.
      /// </summary>
      /// <param name="receivedMessage">The received chat message</param>
      /// <param name="user">The messaging user</param>
      /// <param name="order">The order</param>
      /// <param name="hasImageAttached">Indicates if the user has an image attached</param>
      /// <param name="chatFile">The attached image</param>
      private async Task messageReceived(ChatMessage receivedMessage, MessagingUser user, Order order, bool hasImageAttached, File chatFile)
      { 
         // The message, user, order and attachment are not used; any incoming chat message
         // triggers a fresh unread-count fetch from the server, which then updates the badge.
         await getChatBadgeValueAsync();
      }

      /// <summary>
      /// Picks a handler by extension in a fixed order: image list first, then video list, then
      /// download list, and any other file goes to the operating system. An extension found in more
      /// than one list is handled by the first match, so one in both the image and the video list
      /// opens as an image.
      /// </summary>
      private void openFile(File file)
      {
         if (isImageFile(file))
         {
            var showImageViewModel = Container.Resolve<IShowImageViewModel>();
            var uri = new Uri(file.LocalFileName);
            // BeginInit and EndInit bracket the UriSource assignment so the bitmap is fully
            // configured before it starts loading from the local file.
            var tempImage = new BitmapImage();
            tempImage.BeginInit();
            tempImage.UriSource = uri;
            tempImage.EndInit();
            showImageViewModel.Image = tempImage;
            showImageViewModel.TitleText = file.FileName;
            modalWindow = new ModalWindow ();
            modalWindow.Fullscreen = true;
            modalWindow.ViewModel = showImageViewModel;
            modalWindow.Show();
         }
         else if (isVideoFile(file))
         {
            var showVideoViewModel = Container.Resolve<IShowVideoViewModel>();
            showVideoViewModel.FileName = new Uri(file.LocalFileName, UriKind.Absolute);
            showVideoViewModel.TitleText = file.FileName;
            modalWindow = new ModalWindow();
            modalWindow.Fullscreen = true;
            modalWindow.ViewModel = showVideoViewModel;
            modalWindow.Show();
         }
         else if (isDownloadFile(file))
         {
            // Files in the download list are not opened; the user picks a target path and the
            // cached local copy is copied there.
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = getFilterForFile(file);
            saveFileDialog.FileName = file.FileName;
            var dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
               var saveFileName = saveFileDialog.FileName;
               if (!string.IsNullOrWhiteSpace(saveFileName))
               {
                  // The third argument overwrites an existing file at the chosen path instead of
                  // throwing.
                  System.IO.File.Copy(file.LocalFileName, saveFileName, true);
               }
            }
         }
         else
         {
            // With the .NET Framework default of shell execution, this opens the file in whatever
            // application is associated with its extension.
            var process = new Process();
            process.StartInfo = new ProcessStartInfo(file.LocalFileName);
            process.Start();
         }
      }

      /// <summary>
      /// Case-insensitive substring test of the file's extension against RuntimeData's list text,
      /// so ".png" matches a list such as ".jpg;.png". A null file, an empty local name, a missing
      /// extension or an empty list gives false. isVideoFile and isDownloadFile apply the same rule
      /// to their own lists.
      /// </summary>
      private bool isImageFile(File file)
      {
         var retVal = false;
         if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
         {
            var extension = Path.GetExtension(file.LocalFileName);
            if (!string.IsNullOrWhiteSpace(extension) && !string.IsNullOrWhiteSpace(RuntimeData.ImageFileExtensions))
            {
               retVal = RuntimeData.ImageFileExtensions.ToLower().Contains(extension.ToLower());
            }
         }

         return retVal;
      }

      private bool isVideoFile(File file)
      {
         var retVal = false;
         if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
         {
            var extension = Path.GetExtension(file.LocalFileName);
            if (!string.IsNullOrWhiteSpace(extension) && !string.IsNullOrWhiteSpace(RuntimeData.VideoFileExtensions))
            {
               retVal = RuntimeData.VideoFileExtensions.ToLower().Contains(extension.ToLower());
            }
         }

         return retVal;
      }

      private bool isDownloadFile(File file)
      {
         var retVal = false;
         if (file != null && !string.IsNullOrWhiteSpace(file.LocalFileName))
         {
            var extension = Path.GetExtension(file.LocalFileName);
            if (!string.IsNullOrWhiteSpace(extension) && !string.IsNullOrWhiteSpace(RuntimeData.DownloadFileExtensions))
            {
               retVal = RuntimeData.DownloadFileExtensions.ToLower().Contains(extension.ToLower());
            }
         }

         return retVal;
      }

      /// <summary>
      /// Builds the SaveFileDialog filter from the local file's extension; for example a local name
      /// "scan.stl" gives "*.stl|.stl". With a blank local name the all-files filter "*.*|*.*" is
      /// kept.
      /// </summary>
      private string getFilterForFile(File file)
      {
         var filter = "*.*|*.*";
         if (!string.IsNullOrWhiteSpace(file.LocalFileName))
         {
            var extension = Path.GetExtension(file.LocalFileName);
            filter = string.Format("*{0}|{0}", extension);
         }

         return filter;
      }

      /// <summary>
      /// The event is static, so there is no instance to report; the StatesManager type is passed
      /// as sender instead.
      /// </summary>
      protected static void OnLogInStateChanged(bool value)
      {
         LogInStateChanged(typeof(StatesManager), new EntityPropertyChangedEventArgs(value, nameof(OnLogInStateChanged)));
      }

      /// <summary>
      /// The file transfer service is resolved on the calling thread, but the cleanup runs on a
      /// thread-pool task that is not awaited, so callers continue immediately.
      /// RuntimeData.AdditionalFilesExpirationDuration is read when the task runs and passed as the
      /// expiration setting.
      /// </summary>
      protected virtual void cleanUpTemporaryFiles()
      {
         var fileTransferData = Container.Resolve<IFileTransferData>();
         Task.Factory.StartNew(() =>
         {
            fileTransferData.CleanUpTemporaryFiles(RuntimeData.AdditionalFilesExpirationDuration);
         });
      }

      /// <summary>
      /// Only chat users have an unread badge. A failed call is shown as a warning through the
      /// message handler and not rethrown; the badge is updated only when the result reports
      /// Success.
      /// </summary>
      protected virtual async Task getChatBadgeValueAsync()
      {
         if (RuntimeData.User.IsChatUser())
         {
            var messageData = Container.Resolve<IMessageData>();
            var resultCount = new GetUnreadMessagesResult();

            try
            {
               resultCount = await messageData.GetUnreadMessagesAsync(true);
            }
            catch (Exception ex)
            {
               MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
                  PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
                  PortalClientResourceManager.SiEStringResource.MessageBoxGetUnreadMessagesError);
            }

            if (resultCount.Status == GetUnreadMessagesResultCode.Success)
            {
               updateNovaChatBadgeValue(resultCount.Count);
            }
         }
      }

      protected virtual async Task<Order
			> getOrderAsync(Guid orderId)
      {
         // Returns null when the call throws or reports any status other than Success, so every
         // caller, including view models reached through GetOrderAsyncRequested, must handle a
         // null order.
         Order retVal = null;

         var getOrderResult = new GetOrderResult();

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
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxGetOrderError);
         }

         if (getOrderResult.Status == GetOrderResultCode.Success)
         {
            retVal = getOrderResult.Order;
         }

         return retVal;
      }

      /// <summary>
      /// Handed to view models in getViewModel, so they read the manager's current visibility on
      /// demand instead of keeping their own copy.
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
      /// Resolves a view model and points its callbacks at this manager: waiting indicator,
      /// state-machine requests, step menu updates, file opening, order loading, visibility and the
      /// show-order flag. A view model resolved straight from the container does not get these
      /// links here.
      /// </summary>
      protected virtual T getViewModel<T>() where T : IViewModelBase
      {
         var retVal = Container.Resolve<T>();

         if (retVal != null)
         {
            retVal.ShowWaitingIndicatorRequested = showWaitingIndicator;
            retVal.HideWaitingIndicatorRequested = hideWaitingIndicator;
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
      /// Mouse.OverrideCursor sets the wait cursor for the whole application until
      /// hideWaitingIndicator clears it with null; the flag records which of the two ran last.
      /// </summary>
      protected virtual void showWaitingIndicator()
      {
         Mouse.OverrideCursor = Cursors.Wait;
         isWaitingIndicatorVisible = true;
      }

      protected virtual void hideWaitingIndicator()
      {
         Mouse.OverrideCursor = null;
         isWaitingIndicatorVisible = false;
      }

      protected virtual bool isWaitingIndicatorVisible { get; set; }

      /// <summary>
      /// Opens the message center with the current onlineState, which may still be null at this
      /// point, and subscribes messageReceived; prepareClosingAsync removes that subscription
      /// again.
      /// </summary>
      protected virtual void createMessageCenter(Guid userGuid, Guid sessionGuid)
      {
         messageCenter = Container.Resolve<IMessageCenter>();

         messageCenter.Open(onlineState);
				messageCenter.InitializeCerecOrderCallbacks();

				messageCenter.MessageReceived += messageReceived;
      }

		/// <summary>
		/// If the enabled flag of a Nova step menu entry is changed the details must be saved because if users log
		/// out and in again or select another menu entry the getter will return false instead of the set value.
		/// </summary>
      protected bool currentShowOrderEnabledFlag = true;

      /// <summary>
      /// Maps the domain step-menu function to the portal interface enum with AutoMapper and
      /// forwards all flags to the portal manager hub. The switch has only a default case, so every
      /// function is sent the same way.
      /// </summary>
      protected void updateStepMenuItem(StepMenuItemFunction stepMenuItemFunction, bool isEnabled, bool isVisible, bool isSelected,
         bool isConfirmVisible, bool isConfirmOkEnabled, bool isConfirmCancelEnabled)
      {
         var stepMenuItemFunc = AutoMapperWrapper.Mapper.Map<SiEPortalStepMenuItemFunction>(stepMenuItemFunction);
         
         switch (stepMenuItemFunction)
         {
            default:
               portalManagerHub.UpdateStepMenuItem(
                  visibility: isVisible,
                  enabled: isEnabled,
                  selected: isSelected,
                  stepMenuItemFunction: stepMenuItemFunc,
						confirmVisible: isConfirmVisible,
                  confirmOkEnabled: isConfirmOkEnabled,
                  confirmCancelEnabled: isConfirmCancelEnabled);
               break;
         }
      }

      /// <summary>
      /// Session id of the last successful workstation logout; DoWorkstationLogout compares
      /// RuntimeData.SessionId with it, so the same session is not logged out twice.
      /// </summary>
      protected Guid lastLoggedOutWorkstation = Guid.Empty;

      /// <summary>
      /// Fetches the server key list and copies known entries into RuntimeData. Exceptions show a
      /// warning and are not rethrown; the mapping runs only when the result reports Success,
      /// otherwise RuntimeData keeps its earlier values.
      /// </summary>
      protected virtual async Task getServerSettingsAsync()
      {
         var result = new GetUrlResult();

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
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxGetKeyListError);
         }

         if (result.Status == GetUrlResultCode.Success)
         {
            mapServerSettingsToRuntimeData(result);
         }
      }

      /// <summary>
      /// Keys not handled here are ignored. Numeric keys use TryParse, so a value such as "abc" for
      /// MaxChunkSize leaves the earlier RuntimeData value unchanged; MaxDentalCaseFileSize is
      /// parsed as unsigned, so a negative value is also rejected. Plain string keys are copied
      /// even when empty, except the three extension lists and the two analytics keys, which skip
      /// blank values.
      /// </summary>
      protected virtual void mapServerSettingsToRuntimeData(GetUrlResult result)
      {
         foreach (var keyValueContainer in result.KeyList)
         {
            var key = keyValueContainer.Key;
            switch (key)
            {
               case "InfiniDentCredentialsAddress":
                  RuntimeData.ServerUrlInfiniDentCredentials = keyValueContainer.Value;
                  break;
               case "EditYourFavoriteLabsAddress":
                  RuntimeData.ServerUrlEditFavoriteLabs = keyValueContainer.Value;
                  break;
               case "EditExternalPartnerCredentials":
                  RuntimeData.ServerUrlEditExternalPartnerCredentials = keyValueContainer.Value;
                  break;
               case "ForgotPassword":
                  RuntimeData.ServerUrlForgotPassword = keyValueContainer.Value;
                  break;
               case "GetAccountAddress":
                  RuntimeData.ServerUrlCreateDentistAccount = keyValueContainer.Value;
                  break;
               case "GetLabAccountAddress":
                  RuntimeData.ServerUrlCreateLabAccount = keyValueContainer.Value;
                  break;
               case "DnsEndpointIdentity":
                  RuntimeData.DnsEndpointIdentity = keyValueContainer.Value;
                  break;
               case "ImagePreviewFilter":
                  RuntimeData.ImagePreviewFilter = keyValueContainer.Value;
                  break;
               case "AdditionalFilesMaxFileSize":
                  int additionalFilesMaxFileSize;
                  if (int.TryParse(keyValueContainer.Value, out additionalFilesMaxFileSize))
                  {
                     RuntimeData.AdditionalFilesMaxFileSize = additionalFilesMaxFileSize;
                  }
                  break;
               case "MinChunkSize":
                  int minChunkSize;
                  if (int.TryParse(keyValueContainer.Value, out minChunkSize))
                  {
                     RuntimeData.MinChunkSize = minChunkSize;
                  }
                  break;
               case "MaxChunkSize":
                  int maxChunkSize;
                  if (int.TryParse(keyValueContainer.Value, out maxChunkSize))
                  {
                     RuntimeData.MaxChunkSize = maxChunkSize;
                  }
                  break;
               case "MaxAdditionalFiles":
                  int maxAdditionalFiles;
                  if (int.TryParse(keyValueContainer.Value, out maxAdditionalFiles))
                  {
                     RuntimeData.MaxAdditionalFiles = maxAdditionalFiles;
                  }
                  break;
               case "MaxDentalCaseFileSize":
                  uint maxDentalCaseFileSize;
                  if (uint.TryParse(keyValueContainer.Value, out maxDentalCaseFileSize))
                  {
                     RuntimeData.MaxDentalCaseFileSize = maxDentalCaseFileSize;
                  }
                  break;
               case "AllowedAdditionalFileExtensions":
                  RuntimeData.AllowedAdditionalFileExtensions = keyValueContainer.Value;
                  break;
               case "AdditionalFilesExpirationDuration":
                  int additionalFilesExpirationDuration;
                  if (int.TryParse(keyValueContainer.Value, out additionalFilesExpirationDuration))
                  {
                     RuntimeData.AdditionalFilesExpirationDuration = additionalFilesExpirationDuration;
                  }
                  break;
               case "OrderPerRequest":
                  int ordersPerRequest;
                  if (int.TryParse(keyValueContainer.Value, out ordersPerRequest))
                  {
                     RuntimeData.OrdersPerRequest = ordersPerRequest;
                  }
                  break;
               case "ChatMaxFileSize":
                  int chatMaxFileSize;
                  if (int.TryParse(keyValueContainer.Value, out chatMaxFileSize))
                  {
                     RuntimeData.ChatMaxFileSize = chatMaxFileSize;
                  }
                  break;
               case "ChatFileFilter":
                  RuntimeData.ChatAdditionalFileExtensions = keyValueContainer.Value;
                  break;
               case "ImageFileExtensions":
                  if (string.IsNullOrWhiteSpace(keyValueContainer.Value))
                  {
                     // continue moves on to the next key, so a blank list from the server keeps
                     // the earlier RuntimeData value instead of emptying it; an empty list would
                     // make isImageFile return false for every file.
                     continue;
                  }

                  RuntimeData.ImageFileExtensions = keyValueContainer.Value;
                  break;
               case "VideoFileExtensions":
                  if (string.IsNullOrWhiteSpace(keyValueContainer.Value))
                  {
                     continue;
                  }

                  RuntimeData.VideoFileExtensions = keyValueContainer.Value;
                  break;
               case "DownloadFileExtensions":
                  if (string.IsNullOrWhiteSpace(keyValueContainer.Value))
                  {
                     continue;
                  }

                  RuntimeData.DownloadFileExtensions = keyValueContainer.Value;
                  break;
               case "PrepareDownloadSendTimeout":
                  int prepareDownloadSendTimeout;
                  if (int.TryParse(keyValueContainer.Value, out prepareDownloadSendTimeout))
                  {
                     RuntimeData.PrepareDownloadSendTimeout = prepareDownloadSendTimeout;
                  }
                  break;
               case "FileTransferSendTimeout":
                  int fileTransferSendTimeout;
                  if (int.TryParse(keyValueContainer.Value, out fileTransferSendTimeout))
                  {
                     RuntimeData.FileTransferSendTimeout = fileTransferSendTimeout;
                  }
                  break;
               case "FileTransferReceiveTimeout":
                  int fileTransferReceiveTimeout;
                  if (int.TryParse(keyValueContainer.Value, out fileTransferReceiveTimeout))
                  {
                     RuntimeData.FileTransferReceiveTimeout = fileTransferReceiveTimeout;
                  }
                  break;
               case "ReceiveTimeout":
                  int receiveTimeout;
                  if (int.TryParse(keyValueContainer.Value, out receiveTimeout))
                  {
                     RuntimeData.ReceiveTimeout = receiveTimeout;
                  }
                  break;
               case "SendTimeout":
                  int sendTimeout;
                  if (int.TryParse(keyValueContainer.Value, out sendTimeout))
                  {
                     RuntimeData.SendTimeout = sendTimeout;
                  }
                  break;
               case "OpenTimeout":
                  int openTimeout;
                  if (int.TryParse(keyValueContainer.Value, out openTimeout))
                  {
                     RuntimeData.OpenTimeout = openTimeout;
                  }
                  break;
               case "CloseTimeout":
                  int closeTimeout;
                  if (int.TryParse(keyValueContainer.Value, out closeTimeout))
                  {
                     RuntimeData.CloseTimeout = closeTimeout;
                  }
                  break;
               case "AnalyticsId":
                  if (string.IsNullOrWhiteSpace(keyValueContainer.Value))
                  {
                     continue;
                  }

                  RuntimeData.AnalyticsId = keyValueContainer.Value;
                  break;
               case "AnalyticsWebsiteUrl":
                  if (string.IsNullOrWhiteSpace(keyValueContainer.Value))
                  {
                     continue;
                  }

                  RuntimeData.AnalyticsWebsiteUrl = keyValueContainer.Value;
                  break;
               case "UploadRetries":
                  int uploadRetries;
                  if (int.TryParse(keyValueContainer.Value, out uploadRetries))
                  {
                     RuntimeData.UploadRetries = uploadRetries;
                  }
                  break;
            }
         }
      }

      /// <summary>
      /// Resolves its own authentication service instance from the container rather than using the
      /// authenticationData field; failures show a warning and are not rethrown.
      /// </summary>
      protected virtual async Task setSessionCultureAsync(string culture)
      {
         var authenticationData = Container.Resolve<IAuthenticationData>();

         try
         {
            await authenticationData.SetSessionCultureAsync(culture);
         }
         catch (Exception ex)
         {
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxSetSessionCultureError);
         }
      }

      /// <summary>
      /// The three lists are fetched one after another and independently: a list whose call throws
      /// or does not report Success stays an empty TranslationList while the others still load. All
      /// three are written to runtimeData at the end, even if every call failed.
      /// </summary>
      protected virtual async Task loadTranslationListsAsync(IRuntimeData runtimeData)
      {
         var translationData = Container.Resolve<ITranslationData>();
         var restorationTypesTranslationList = new TranslationList();
         var materialClassesTranslationList = new TranslationList();
         var designModelsTranslationList = new TranslationList();

         var designModesResult = new GetTranslationListResult();
         try
         {
            designModesResult = await translationData.GetTranslationListAsync(TranslationListType.DesignModes);
         }
         catch (Exception ex)
         {
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxGetTranslationListError);
         }

         if (designModesResult.Status == GetTranslationListResultCode.Success)
         {
            designModelsTranslationList = designModesResult.TranslationList;
         }

         var materialClassesResult = new GetTranslationListResult();
         try
         {
            materialClassesResult = await translationData.GetTranslationListAsync(TranslationListType.MaterialClasses);
         }
         catch (Exception ex)
         {
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxGetTranslationListError);
         }

         if (materialClassesResult.Status == GetTranslationListResultCode.Success)
         {
            materialClassesTranslationList = materialClassesResult.TranslationList;
         }

         var restorationTypesResult = new GetTranslationListResult();
         try
         {
            restorationTypesResult = await translationData.GetTranslationListAsync(TranslationListType.RestorationTypes);
         }
         catch (Exception ex)
         {
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxGetTranslationListError);
         }

         if (restorationTypesResult.Status == GetTranslationListResultCode.Success)
         {
            restorationTypesTranslationList = restorationTypesResult.TranslationList;
         }

         runtimeData.DesignModesTranslationList = designModelsTranslationList;
         runtimeData.MaterialClassesTranslationList = materialClassesTranslationList;
         runtimeData.RestorationTypesTranslationList = restorationTypesTranslationList;
      }

      /// <summary>
      /// Runs one transition in a fixed order: ActiveState moves to the final state, StateChanged
      /// fires, the transition action runs (awaited when asynchronous), then the initial state's
      /// leave action, the final state's entry action and finally any automatic follow-up. If a
      /// step throws, ActiveState goes back to the state held on entry and the error goes to the
      /// message handler; actions that already ran are not undone.
      /// </summary>
      protected async Task changeStateAsync(object sender, StateEventArgs eventArgs)
      {
         var currentState = ActiveState;

         // ActiveState must be set here, as this line runs outside the try block. States are
         // compared by their text, so State names must match States member names.
         var currentStateName = currentState.ToString();

         States transitionState;

         // The event id holds the integer value of a States member; formatting it with the
         // invariant culture and parsing it back yields the member, e.g. an id equal to
         // (int)States.Login gives the name "Login".
         Enum.TryParse(eventArgs.Id.ToString(CultureInfo.InvariantCulture), out transitionState);

         var transitionStateName = transitionState.ToString();

         // A request for the state already active is only logged: no actions run and StateChanged
         // does not fire, so an entry action never repeats for the same state.
         if (currentStateName.Equals(transitionStateName))
         {
            MessageHandler.LogInfo("Transition in same State ignored. State: " + currentStateName);
            return;
         }

         try
         {
            // The indexer looks up the entry for the active state and these event args; when the
            // table has none, the exception lands in the catch below and is reported as a failed
            // transition.
            var transition = transitions[ActiveState, eventArgs];
            eventArgs.LastState = currentState;

            ActiveState = transition.FinalState;

            if (StateChanged != null)
            {
               StateChanged(sender, eventArgs);
            }

            if (transition is AsyncTransition)
            {
               var asyncTransition = transition as AsyncTransition;
               if (asyncTransition.AsyncAction != null)
               {
                  await asyncTransition.AsyncAction(sender, eventArgs);
               }
            }
            else if (transition.Action != null)
            {
               transition.Action(sender, eventArgs);
            }

            if (transition.InitialState.LeaveAction != null)
            {
               transition.InitialState.LeaveAction(sender, eventArgs);
            }

            if (transition.FinalState.EntryAction != null)
            {
               transition.FinalState.EntryAction(sender, eventArgs);
            }

            // For a chained transition the machine is first placed on the auto-transition's
            // initial state so the recursive call finds that table entry; the recursion does its
            // own same-state check and error handling.
            if (transition.AutoMode && transition.AutoTransition != null)
            {
               ActiveState = transition.AutoTransition.InitialState;

               await changeStateAsync(sender, transition.AutoTransition.EventArgs);
            }
         }
         catch (Exception ex)
         {
            // After the restore, the message below names the state held on entry as the origin of
            // the failed transition.
            ActiveState = currentState;

            var message = string.Format("cannot transition from {0} to {1}", ActiveState, transitionState);
            MessageHandler.HandleException(ex, message: message);
         }
      }

      /// <summary>
      /// TryFindResource returns null for a missing key and a failed cast also gives null, so
      /// callers must handle a null brush; the catch only logs other lookup errors as a warning.
      /// </summary>
      protected ImageBrush getImageBrushByName(string name)
      {
         ImageBrush resourceImageBrush = null;
         try
         {
            resourceImageBrush = Application.Current.TryFindResource(name) as ImageBrush;
         }
         catch (Exception)
         {

            MessageHandler.LogWarn(string.Format("No Resource with name {0} found", name));
         }
         

         return resourceImageBrush;
      }

      /// <summary>
      /// Cancels case file uploads through the virtual cancelCaseFileUpload and additional file
      /// uploads through their own cancellation token sources, then closes the streaming connection
      /// if one is set.
      /// </summary>
      protected virtual void cancelUploads(List<OrderUploadInfo> orderUploadInfoList)
      {
         foreach (var orderSubmitInfo in orderUploadInfoList)
         {
            foreach (var cerecOrderSubmitInfo in orderUploadInfoList.Where(x => x.DentalCaseFileUploadInfo != null))
            {
               cancelCaseFileUpload(cerecOrderSubmitInfo.DentalCaseFileUploadInfo);
            }

            foreach (var uploadInfo in orderSubmitInfo.AdditionalFileUploadInfoList)
            {
               uploadInfo.CancellationTokenSource.Cancel();
            }
         }

         if (streamingFileTransferData != null)
         {
            streamingFileTransferData.CloseConnection();
         }
      }

      protected virtual void cancelCaseFileUpload(UploadInfo uploadInfo)
      {
         uploadInfo.CancellationTokenSource.Cancel();
      }

      #endregion

      #region IStateManager

      public abstract Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null);

      /// <summary>
      /// Wraps the enum value as an integer id together with the argument, with this manager as
      /// sender; the argument reaches the transition's actions through the event args.
      /// </summary>
      protected virtual async Task changeStateAsync(States state, object arg = null)
      {
         var eventArgs = new StateEventArgs((int)state, arg);

         await changeStateAsync(this, eventArgs);
      }

      /// <summary>
      /// modalWindow must already exist here; it is closed only when still visible, so a window the
      /// user already closed is left alone.
      /// </summary>
      protected virtual void onOrderListFromWorkticket(object sender, StateEventArgs eventArgs)
      {
         if (modalWindow.IsVisible)
         {
            modalWindow.Close();
         }
      }

      /// <summary>
      /// Start-up sequence. A successful workstation login is followed by loading server settings,
      /// hiding the portal waiting indicator, the update check and, when LoginData is supplied, a
      /// direct user login. If no user is logged in afterwards the login window opens, and
      /// temporary files are cleaned in the background. When the workstation login fails, only the
      /// waiting indicator is hidden.
      /// </summary>
      protected virtual async Task onStartAsync(object sender, StateEventArgs eventArgs)
      {
         var wsLoginResult = new WorkstationLoginResult();
         try
         {
            if (authenticationData == null)
            {
               authenticationData = Container.Resolve<IAuthenticationData>();
            }
            // A failed workstation login is reported with silent set, and the method then only
            // hides the waiting indicator in the else branch below.
            wsLoginResult = await authenticationData.WorkstationLoginPortalClientAsync(true);
         }
         catch (Exception ex)
         {
            MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
               PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
               PortalClientResourceManager.SiEStringResource.MessageBoxWorkstationLoginError, silent: true);
         }

         if (wsLoginResult.Status == WorkstationLoginResultCode.Success)
         {
            MessageHandler.LogDebugFormat("Workstation login successful, session id: {0}, client type: {1}",
               LogHelper.Args(RuntimeData.SessionId, RuntimeData.ClientType));

            await getServerSettingsAsync();

            portalManagerHub.HideWaitingIndicator();
            await updateClientAsync();

            // Reset on every start so a role rejected on an earlier start does not carry over into
            // this login window.
            userChangeRequired = false;
            var currentLoginData = eventArgs.Parameter as LoginData;
            if (currentLoginData != null)
            {
               // A user whose role this client does not accept is not logged in; instead the flag
               // makes the login window ask for a change of user.
               if (!checkLoggedInUserRole(currentLoginData.UserRole))
               {
                  userChangeRequired = true;
               }
               else
               {
                  //Login user directly
                  var userLoginResult = new UserLoginResult();
                  try
                  {
                     if (authenticationData == null)
                     {
                        authenticationData = Container.Resolve<IAuthenticationData>();
                     }
                     // Logs in with the stored password hash and the runtime client type, so no
                     // password has to be typed when LoginData is supplied.
                     userLoginResult = await authenticationData.CryptedUserLoginAsync(currentLoginData.Username, currentLoginData.PasswordHash, RuntimeData.ClientType);
                  }
                  catch (Exception ex)
                  {
                     MessageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.Warning,
                        PortalClientResourceManager.SiEStringResource.MessageBoxInformation,
                        PortalClientResourceManager.SiEStringResource.MessageBoxUserLoginError);
                  }

                  if (userLoginResult.Status == UserLoginResultCode.Success)
                  {
                     IsUserLoggedIn = true;

                     RuntimeData.UserPasswordHash = currentLoginData.PasswordHash;

                     RuntimeData.AnalyticsEnabled = userLoginResult.User.Company.AnalyticsEnabled;

                     // For chat users the last saved presence is read from the local portal
                     // configuration, with Online when none is saved, applied, and then the unread
                     // count is fetched.
                     if (RuntimeData.User.IsChatUser())
                     {
                        onlineState = (OnlineStates) RuntimeData.NovaConfigurationManager.CallGetPortalConfigInt(ConfigScope.Local, PortalClientConstants.ChatStatusKey,
                           (int) OnlineStates.Online);
                        await setOnlineState(onlineState.Value);
                        await getChatBadgeValueAsync();
                     }

                     await goToFirstStateAfterLoginAsync();
                  }
               }
            }

            // Covers missing LoginData, a rejected role and a failed direct login alike: the
            // client area is emptied and the login view model is shown in a new modal window.
            if (!IsUserLoggedIn)
            {
               RuntimeData.GuiControlClient.Children.Clear();

               modalWindow = new ModalWindow();
               modalWindow.ViewModel = initializeLoginViewModel();
               modalWindow.Show();

               // Closing the login window before its input is finished is treated as leaving the
               // client, so the machine goes to Exit.
               modalWindow.Closed += async (s, e) =>
               {
                  if (!modalWindow.ViewModel.InputFinished)
                  {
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
      /// Checks only when the global setting InstallUpdatesIfNeeded reads "true" in any letter case
      /// (the default when unset) and the static update ban is off. Otherwise, or when the check
      /// throws, a freshly constructed result is returned. updateMain set to true makes the check
      /// look for a main-client update.
      /// </summary>
      protected virtual async Task<UpdatePortalClientResult> checkUpdateAsync(bool updateMain = false, int updateMainVersion = 0)
      {
         var retVal = new UpdatePortalClientResult();
         var softwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();

         string isUpdateActive = portalManagerHub.CallGetPortalConfigString(ConfigScope.Global, "InstallUpdatesIfNeeded", "true");

         if (!isUpdateForbidden && !string.IsNullOrWhiteSpace(isUpdateActive) && isUpdateActive.ToLower().Equals("true"))
         {
            try
            {
               retVal = await softwareUpdateManager.DoCheckForSoftwareUpdateAsync(updateMain, updateMainVersion);
            }
            catch (Exception ex)
            {
               MessageHandler.HandleException(ex, false);
            }
         }

         return retVal;
      }

      // Handles the updates/downloads of plugin and client.
      protected virtual async Task<bool> updateClientAsync()
      {
         // Returns true when one of the three update paths below ran, and false when no plugin
         // update is available or the main update the plugin depends on was not found.
         bool retVal = false;
         // Update folders sit in the configured download folder or, when that is null, in the
         // directory of the entry assembly; updateMainClientAsync uses the same rule.
         var assemblyPath = RuntimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly ?? Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);

         var softwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();

         // first the plugin is checked to get the version.
         var updateResult = await checkUpdateAsync();

         // if there is a new plugin update
         if (updateResult.Status == UpdatePortalClientResultCode.UpdateAvailable)
         {
            var assemblySplit = updateResult.PortalClientAssemblyFile.FileName.Split('@');
            string[] labSplit = null;

            if (assemblySplit.Count() > 1)
            {
               labSplit = assemblySplit[1].Split('.');
            }

            // Main is checked with the versions.
            UpdatePortalClientResult mainUpdateResult = null;

            // Default value for main
            bool updateMainSilent = true;
            // Both defaults let the plugin update proceed: when no main update is needed, or
            // updateMainClientAsync returns null, they stay true.
            bool updateMainFoundOrNotNeeded = true;

            // Default value if the client is updated when no plugger is found
            var silentPluginUpdate = !updateResult.UpdateIsCritical;

            // check if update for main is needed
            if (updateResult.NeedsMainAssemblyUpdate)
            {
               // The second dot-separated part of the plugin version is passed on as the main
               // version, e.g. "3.5.1" passes 5; a version without a numeric second part makes
               // this throw.
               var mainFileNameSplit = updateResult.PortalClientAssemblyFile.Version.Split('.');
               mainUpdateResult = await updateMainClientAsync(silentPluginUpdate, int.Parse(mainFileNameSplit[1]));
               if (mainUpdateResult != null)
               {
                  updateMainSilent = !mainUpdateResult.UpdateIsCritical;
                  // A main result that is not UpdateAvailable, such as the NoUpdateFound status
                  // that updateMainClientAsync forces, makes all three branches below fail, so no
                  // plugin download is started.
                  updateMainFoundOrNotNeeded =
                     mainUpdateResult.Status == UpdatePortalClientResultCode.UpdateAvailable;
               }
            }

            // silent plugin update and update for main is silent or no update needed
            if (!softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile) &&
               updateMainSilent && updateMainFoundOrNotNeeded)
            {
               // A non-critical plugin update is approved without asking: an approved user log is
               // written into its folder and the folder is listed in allowedUpdates.txt before the
               // download starts.
               if (silentPluginUpdate)
               {
                  var userLogs = new UpdateLogFileData();
                  userLogs.UpdateApproved = true;
                  if (assemblySplit.Count() > 1)
                  {
                     softwareUpdateManager.SaveUserLogFile(userLogs,
                        Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version + "@" + labSplit[0]));
                     writeUpdateLogIfNeeded(
                        assemblyPath,
                        Path.Combine(assemblyPath,
                           "Rev" + updateResult.PortalClientAssemblyFile.Version + "@" + labSplit[0]));
                  }
                  else
                  {
                     softwareUpdateManager.SaveUserLogFile(userLogs,
                        Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
                     writeUpdateLogIfNeeded(
                        assemblyPath,
                        Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
                  }
               }
               else
               {
                  /*
                   * if the plugin update is not silent but the main update is
                   * download plugin and initialize the download of mainclient -> mainclient will be downloaded on next startup
                   */
                  if (mainUpdateResult != null)
                  {
                     // Both results go to one prompt, so a single answer is recorded for the
                     // plugin folder and the main folder together.
                     reactToNotSilentUpdate(softwareUpdateManager, assemblyPath, new List<UpdatePortalClientResult> {updateResult, mainUpdateResult});
                     
                     // The task is started and not awaited, so this method returns while the
                     // download runs; the lambda also does not wait for the Task that
                     // DownloadAssemblyAsync returns.
                     var tempTask = new Task(() => softwareUpdateManager.DownloadAssemblyAsync(mainUpdateResult.PortalClientAssemblyFile));
                     tempTask.Start();
                  }
                  else
                  {
                     reactToNotSilentUpdate(softwareUpdateManager, assemblyPath, new List<UpdatePortalClientResult> {updateResult});
                  }
               }
               // The plugin download starts in both the silent and the prompted case; the prompt
               // only writes the answer into the user logs.
               var task = new Task(() => softwareUpdateManager.DownloadAssemblyAsync(updateResult.PortalClientAssemblyFile));
               task.Start();

               retVal = true;
            }
            else if (!softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile) &&
                     !updateMainSilent && updateMainFoundOrNotNeeded)
            {
               // plugin update and not silent update for main 
               reactToNotSilentUpdate(softwareUpdateManager, assemblyPath, new List<UpdatePortalClientResult> { updateResult, mainUpdateResult });

               // ini main download
               var tempTask = new Task(() => softwareUpdateManager.DownloadAssemblyAsync(mainUpdateResult.PortalClientAssemblyFile));
               // Both downloads start after the prompt whatever the user answered, as
               // reactToNotSilentUpdate returns nothing; the answer is kept in the user logs and
               // allowedUpdates.txt.
               tempTask.Start();

               // init plugin download
               var pluginDownloadTask = new Task(() => softwareUpdateManager.DownloadAssemblyAsync(updateResult.PortalClientAssemblyFile));
               pluginDownloadTask.Start();

               retVal = true;
            }
            // There is an update which has been downloaded and main not updated or downloaded
            else if (softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile)
                     && updateMainFoundOrNotNeeded)
            {
               // The plugin is already on disk; this is true when there is no main result or the
               // main update is on disk too.
               var bothDownloaded = mainUpdateResult == null
                                    || softwareUpdateManager.UpdateHasBeenDownloaded(mainUpdateResult.PortalClientAssemblyFile);

               // A non-null labSplit means the plugin has a lab name, which
               // reactToDownloadedUpdate uses to pick the matching plugin folder.
               if (bothDownloaded && labSplit != null)
               {
                  // both updates have been downloaded, ask the user if needed.
                  reactToDownloadedUpdate(softwareUpdateManager, assemblyPath, labSplit[0], updateMainSilent, silentPluginUpdate);
               }
               else if (mainUpdateResult == null)
               {
                  reactToDownloadedUpdate(softwareUpdateManager, assemblyPath, null, silentPluginUpdate, false);
               }
               else
               {
                  // The main update is still missing: its download starts and the current time is
                  // written as last decline into the update folder that GetUpdateFolder returns,
                  // so the waiting period begins now.
                  var tempTask = new Task(() => softwareUpdateManager.DownloadAssemblyAsync(mainUpdateResult.PortalClientAssemblyFile));
                  tempTask.Start();

                  if (Directory.Exists(assemblyPath))
                  {
                     //decline both.
                     var directories = new List<string>(Directory.GetDirectories(assemblyPath));
                     var directory = softwareUpdateManager.GetUpdateFolder(directories, null).FullName;
                     var userLogFile = softwareUpdateManager.ReadUserLogFile(directory);
                     userLogFile.TimeOfLastDecline = DateTime.Now;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, directory);

                     directory = softwareUpdateManager.GetUpdateFolder(directories, null).FullName;
                     userLogFile = softwareUpdateManager.ReadUserLogFile(directory);
                     userLogFile.TimeOfLastDecline = DateTime.Now;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, directory);
                  }
               }

               retVal = true;
            }
         }

         return retVal;
      }

      protected bool updateMainStarted = false;

      /// <summary>
      /// Checks if the main client has an available update and starts it after the function finishes.
      /// </summary>
      /// <param name="installDirectlyIfSilent">Should an silent update of main be made directly</param>
      /// <param name="updateMainVersion">0 if the main update should be done silently. Else the wait period can be hard settet.</param>
      /// <returns>UpdatePorteClientResult if an update of main is needed. Else any value</returns>
      protected virtual async Task<UpdatePortalClientResult> updateMainClientAsync(bool installDirectlyIfSilent, int updateMainVersion = 0)
      {
         // Return values used by updateClientAsync: null after a silent update was approved and
         // its download started, or when nothing is available and updateMainVersion is 0; the
         // result itself when a non-silent update is pending or the update is already downloaded;
         // and a result forced to NoUpdateFound when a version was given but no update is
         // available.
         var assemblyPath = RuntimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly ?? Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
         var softwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();

         // get checkupdate with true to check if any main update is available
         var updateResult = await checkUpdateAsync(true, updateMainVersion);

         // A non-silent update or one called with installDirectlyIfSilent false is not downloaded
         // here; the caller gets the result and decides.
         if (updateResult.Status == UpdatePortalClientResultCode.UpdateAvailable &&
            !softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile))
         {
            // check if silent update. If so just make the userlog
            if (!updateResult.UpdateIsCritical && installDirectlyIfSilent)
            {
               var userLogs = new UpdateLogFileData();
               userLogs.UpdateApproved = true;
               softwareUpdateManager.SaveUserLogFile(userLogs, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));
               writeUpdateLogIfNeeded(assemblyPath, Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version));

               var tempTask = new Task(() => softwareUpdateManager.DownloadAssemblyAsync(updateResult.PortalClientAssemblyFile));
               tempTask.Start();
            }
            else
            {
               // otherwise save the updateResult.
               return updateResult;
            }
         }
         else if (updateResult.Status == UpdatePortalClientResultCode.UpdateAvailable &&
                  softwareUpdateManager.UpdateHasBeenDownloaded(updateResult.PortalClientAssemblyFile))
         {
            // Already on disk and silent: an existing user log is deleted and the folder is listed
            // in allowedUpdates.txt.
            if (!updateResult.UpdateIsCritical && installDirectlyIfSilent)
            {
               var directory = Path.Combine(assemblyPath, "Rev" + updateResult.PortalClientAssemblyFile.Version);
               if (softwareUpdateManager.ReadUserLogFile(directory) != null)
               {
                  softwareUpdateManager.DeleteUserLogFile(directory);
                  writeUpdateLogIfNeeded(assemblyPath, directory);
               }
            }
            return updateResult;
         }
         else if(updateMainVersion != 0 && updateResult.Status != UpdatePortalClientResultCode.UpdateAvailable)
         {
            // The status is overwritten so updateClientAsync sees a main result that is not
            // UpdateAvailable and therefore starts no plugin update.
            updateResult.Status = UpdatePortalClientResultCode.NoUpdateFound;
            return updateResult;
         }
         return null;
      }

      /// <summary>
      /// Asks about updates that cannot install silently and records the answer. updateResults[0]
      /// is the plugin when its file name contains '@', otherwise the main client; an optional
      /// updateResults[1] is the main client. Each update has a "Rev&lt;version&gt;" folder, with
      /// "@&lt;lab&gt;" for a plugin, holding a user log of approval, last decline and waiting
      /// period in hours; approved folders are appended to allowedUpdates.txt.
      /// </summary>
      protected virtual void reactToNotSilentUpdate(ISoftwareUpdateManager softwareUpdateManager, string assemblyPath, List<UpdatePortalClientResult> updateResults)
      {
         var allowedUpdatePath = Path.Combine(assemblyPath, "allowedUpdates.txt");
         var nameSplit = updateResults[0].PortalClientAssemblyFile.FileName.Split('@');
         string directoryPath;
         // silentPluginUpdate stays false when the first result is a main update, so the prompt
         // conditions below are then always true.
         var silentPluginUpdate = false;
         var silentMainUpdate = false;

         if (nameSplit.Count() > 1)
         {
            var labSplit = nameSplit[1].Split('.');
            directoryPath = Path.Combine(assemblyPath, "Rev" + updateResults[0].PortalClientAssemblyFile.Version + "@" + labSplit[0]);
            silentPluginUpdate = !updateResults[0].UpdateIsCritical;
         }
         else
         {
            directoryPath = Path.Combine(assemblyPath, "Rev" + updateResults[0].PortalClientAssemblyFile.Version);
            silentMainUpdate = !updateResults[0].UpdateIsCritical;
         }

         string secondDirectoryPath = null;
         // The second folder is created up front so its user log can be saved whatever the user
         // answers.
         if (updateResults.Count > 1)
         {
            secondDirectoryPath = Path.Combine(
               assemblyPath,
               "Rev" + updateResults[1].PortalClientAssemblyFile.Version);
            silentMainUpdate = !updateResults[1].UpdateIsCritical;
            if (!Directory.Exists(secondDirectoryPath))
            {
               Directory.CreateDirectory(secondDirectoryPath);
            }
         }

         if (!Directory.Exists(directoryPath))
         {
            Directory.CreateDirectory(directoryPath);
         }

         // Null when the first folder holds no user log yet.
         var userLogWasFound = softwareUpdateManager.ReadUserLogFile(directoryPath);

         UpdateLogFileData userLogFile = null;
         var secondUpdateAllowed = false;
         if (secondDirectoryPath != null)
         {
            userLogFile = softwareUpdateManager.ReadUserLogFile(secondDirectoryPath);
            secondUpdateAllowed = clientAlreadyDueInstallation(allowedUpdatePath, secondDirectoryPath);
         }
         // True when the first update's folder is already listed in allowedUpdates.txt; in that
         // case neither branch below shows a prompt.
         var updateOfMainAlreadyInstalled = clientAlreadyDueInstallation(allowedUpdatePath, directoryPath);

         // First encounter, with no user log and no allowed entry: a prompt is shown unless the
         // plugin is silent and the main update is either silent or already allowed.
         if (userLogWasFound == null && !updateOfMainAlreadyInstalled)
         {
            if (!silentPluginUpdate || (!silentMainUpdate && !secondUpdateAllowed))
            {
               userLogWasFound = new UpdateLogFileData();
               userLogWasFound.UpdateWaitingPeriod = updateResults[0].UpdateWaitingPeriod;
               userLogWasFound.UpdateApproved = false;
               // Yes marks both updates approved and lists their folders as allowed. No stores the
               // current time as last decline, and for the main folder only when it is not already
               // allowed.
               if (MessageHandler.ShowYesNoMessageBox(
                  PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource
                     .MessageBoxInformation),
                  PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource
                     .MessageBoxUpdateAvailable)))
               {
                  userLogWasFound.UpdateApproved = true;
                  softwareUpdateManager.SaveUserLogFile(userLogWasFound, directoryPath);
                  writeUpdateLogIfNeeded(assemblyPath, directoryPath);
                  if (secondDirectoryPath != null)
                  {
                     if (userLogFile == null)
                     {
                        userLogFile = new UpdateLogFileData();
                     }

                     userLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                     userLogFile.UpdateApproved = true;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, secondDirectoryPath);
                     writeUpdateLogIfNeeded(assemblyPath, secondDirectoryPath);
                  }
               }
               else
               {
                  userLogWasFound.TimeOfLastDecline = DateTime.Now;
                  softwareUpdateManager.SaveUserLogFile(userLogWasFound, directoryPath);
                  if (secondDirectoryPath != null && !clientAlreadyDueInstallation(allowedUpdatePath, secondDirectoryPath))
                  {
                     if (userLogFile == null)
                     {
                        userLogFile = new UpdateLogFileData();
                     }

                     userLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                     userLogFile.TimeOfLastDecline = DateTime.Now;
                     userLogFile.UpdateApproved = false;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, secondDirectoryPath);
                  }
               }
            }
         }
         // if there was already a couriously made userLog check if it was approved or declined and ask the client for permission if needed.
         else if (!updateOfMainAlreadyInstalled)
         {
            // silentupdate and second update not wanted
            if (!silentPluginUpdate || (!silentMainUpdate && !secondUpdateAllowed))
            {
               // update was approved by client -> need no questionmark
               if(userLogWasFound.UpdateApproved)
               {
                  // An earlier approval still holds, so no prompt is shown again.
                  return;
               }

               // update wasn't approved -> check if the decline time has gone
               var now = DateTime.Now;
               // The prompt returns only after the waiting period in hours has passed since the
               // last decline; e.g. a decline at 09:00 with UpdateWaitingPeriod 24 suppresses it
               // until 09:00 the next day.
               if (now.CompareTo(userLogWasFound.TimeOfLastDecline.AddHours(userLogWasFound.UpdateWaitingPeriod)) < 0)
               {
                  return;
               }

               // time is gone -> ask user -> again
               if (MessageHandler.ShowYesNoMessageBox(
                     PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxInformation),
                     PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxUpdateAvailable)))
               {
                  userLogWasFound.UpdateApproved = true;
                  softwareUpdateManager.SaveUserLogFile(userLogWasFound, directoryPath);
                  writeUpdateLogIfNeeded(assemblyPath, directoryPath);
                  if (secondDirectoryPath != null)
                  {
                     if (userLogFile == null)
                     {
                        userLogFile = new UpdateLogFileData();
                     }

                     userLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                     userLogFile.UpdateApproved = true;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, secondDirectoryPath);
                     writeUpdateLogIfNeeded(assemblyPath, secondDirectoryPath);
                  }
               }
               else
               {
                  userLogWasFound.TimeOfLastDecline = DateTime.Now;
                  softwareUpdateManager.SaveUserLogFile(userLogWasFound, directoryPath);
                  if (secondDirectoryPath != null && !clientAlreadyDueInstallation(allowedUpdatePath, secondDirectoryPath))
                  {
                     if (userLogFile == null)
                     {
                        userLogFile = new UpdateLogFileData();
                     }

                     userLogFile.UpdateWaitingPeriod = updateResults[1].UpdateWaitingPeriod;
                     userLogFile.TimeOfLastDecline = DateTime.Now;
                     userLogFile.UpdateApproved = false;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, secondDirectoryPath);
                  }
               }
            }
         }
         // Runs after either branch: a silent plugin whose main update is already allowed needs no
         // approval, so its user log is removed and its folder listed as allowed.
         if (silentPluginUpdate && secondUpdateAllowed)
         {
            softwareUpdateManager.DeleteUserLogFile(directoryPath);
            writeUpdateLogIfNeeded(assemblyPath, directoryPath);
         }
      }

      /// <summary>
      /// Called if both updates were already downloaded. The client gets asked if the update could be installed now.
      /// </summary>
      /// <param name="softwareUpdateManager">To call functions of the manager</param>
      /// <param name="plugin">If the plugin is the plugin otherwise null</param>
      protected virtual void reactToDownloadedUpdate(ISoftwareUpdateManager softwareUpdateManager, string assemblyPath, string plugin = null, 
         bool updateMainSilent = false, bool updatePluginSilent = false)
      {
         // Handles updates already downloaded. Subfolders of assemblyPath whose path contains '@'
         // count as plugin folders and the rest as main folders; GetUpdateFolder then picks one of
         // each, the plugin one only when a lab name is given. Separate rules apply when only
         // main, only a plugin, or both are found; with neither nothing happens.
         var plugindirectories = new List<string>();
         var maindirectories = new List<string>();
         // looks for all files and seperates them into plugin updates and main updates
         if (Directory.Exists(assemblyPath))
         {
            foreach (var direc in Directory.GetDirectories(assemblyPath))
            {
               if (direc.Split('@').Count() > 1)
               {
                  plugindirectories.Add(direc);
               }
               else
               {
                  maindirectories.Add(direc);
               }
            }
         }

         // get directory for update
         var mainDirectory = softwareUpdateManager.GetUpdateFolder(maindirectories, null);
         DirectoryInfo pluginDirectory = null;

         if(plugin != null)
         {
            pluginDirectory = softwareUpdateManager.GetUpdateFolder(plugindirectories, plugin);
         }

         // react to last decline
         if(mainDirectory != null && pluginDirectory == null)
         {
            var directory = mainDirectory.FullName;
            var userLogFile = softwareUpdateManager.ReadUserLogFile(directory);

            // A non-silent main update with a user log prompts only after the waiting period: Yes
            // deletes the log and lists the folder, No refreshes the decline time. Without a log,
            // or when silent, the folder is released straight away.
            if(userLogFile != null && !updateMainSilent)
            {
               var now = DateTime.Now;
               if (now.CompareTo(userLogFile.TimeOfLastDecline.AddHours(userLogFile.UpdateWaitingPeriod)) >= 0)
               {
                  if (MessageHandler.ShowYesNoMessageBox(
                     PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.MessageBoxInformation),
                     PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.MessageBoxUpdateAvailable)))
                  {
                     softwareUpdateManager.DeleteUserLogFile(directory);
                     writeUpdateLogIfNeeded(assemblyPath, directory);
                  }
                  else
                  {
                     userLogFile.TimeOfLastDecline = DateTime.Now;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, directory);
                  }
               }
            }
            else
            {
               softwareUpdateManager.DeleteUserLogFile(directory);
               writeUpdateLogIfNeeded(assemblyPath, directory);
            }
         }
         else if(mainDirectory == null && pluginDirectory != null)
         {
            var directory = pluginDirectory.FullName;
            var userLogFile = softwareUpdateManager.ReadUserLogFile(directory);
            
            // A plugin folder on its own is handled only when it has a user log, using the same
            // waiting-period prompt; without a log nothing is done.
            if(userLogFile != null)
            {
               var now = DateTime.Now;
               if (now.CompareTo(userLogFile.TimeOfLastDecline.AddHours(userLogFile.UpdateWaitingPeriod)) >= 0)
               {
                  if (MessageHandler.ShowYesNoMessageBox(
                     PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.MessageBoxInformation),
                     PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.MessageBoxUpdateAvailable)))
                  {
                     softwareUpdateManager.DeleteUserLogFile(directory);
                     writeUpdateLogIfNeeded(assemblyPath, directory);
                  }
                  else
                  {
                     userLogFile.TimeOfLastDecline = DateTime.Now;
                     softwareUpdateManager.SaveUserLogFile(userLogFile, directory);
                  }
               }
            }
         }
         else if (mainDirectory != null)
         {
            // Both folders were found here. Without a plugin log nothing happens; a silent plugin
            // with no main log is released directly. Otherwise the plugin's decline time and
            // waiting period decide whether to ask, and Yes releases both folders together.
            var mainDirectoryPath = mainDirectory.FullName;
            var pluginDirectoryPath = pluginDirectory.FullName;
            var pluginUserLog = softwareUpdateManager.ReadUserLogFile(pluginDirectoryPath);
            var mainUserLog = softwareUpdateManager.ReadUserLogFile(mainDirectoryPath);

            if (pluginUserLog != null)
            {
               if (!updatePluginSilent || mainUserLog != null)
               {
                  var now = DateTime.Now;
                  if (now.CompareTo(pluginUserLog.TimeOfLastDecline.AddHours(pluginUserLog.UpdateWaitingPeriod)) < 0)
                  {
                     return;
                  }

                  if (MessageHandler.ShowYesNoMessageBox(
                     PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.MessageBoxInformation),
                     PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.MessageBoxUpdateAvailable)))
                  {
                     softwareUpdateManager.DeleteUserLogFile(pluginDirectoryPath);
                     writeUpdateLogIfNeeded(assemblyPath, pluginDirectoryPath);
                     softwareUpdateManager.DeleteUserLogFile(mainDirectoryPath);
                     writeUpdateLogIfNeeded(assemblyPath, mainDirectoryPath);
                  }
                  else
                  {
                     pluginUserLog.TimeOfLastDecline = DateTime.Now;
                     softwareUpdateManager.SaveUserLogFile(pluginUserLog, pluginDirectoryPath);
                     // The decline is also saved into the main folder, using the plugin's log
                     // data, unless that folder is already listed as allowed.
                     if (!clientAlreadyDueInstallation(Path.Combine(assemblyPath, "allowedUpdates.txt"), mainDirectoryPath))
                     {
                        pluginUserLog.TimeOfLastDecline = DateTime.Now;
                        softwareUpdateManager.SaveUserLogFile(pluginUserLog, mainDirectoryPath);
                     }
                  }
               }
               else
               {
                  softwareUpdateManager.DeleteUserLogFile(pluginDirectoryPath);
                  writeUpdateLogIfNeeded(assemblyPath, pluginDirectoryPath);
               }
            }
         }
      }

      /// <summary>
      /// Writes an entry into the allowedUpdatesFile so the client is able to make plugin updates while main is updating.
      /// </summary>
      protected virtual void writeUpdateLogIfNeeded(string assemblyPath, string updateDirectory)
      {
         // Appends the folder path as one line, creating the file if needed, and skips paths
         // already present so repeated approvals add no duplicates.
         var allowedUpdatePath = Path.Combine(assemblyPath, "allowedUpdates.txt");
         if (!clientAlreadyDueInstallation(allowedUpdatePath, updateDirectory))
         {
            using (var sw = System.IO.File.AppendText(allowedUpdatePath))
            {
               sw.WriteLine(updateDirectory);
            }
         }
      }

      protected virtual bool clientAlreadyDueInstallation(string path, string updateDirectory)
      {
         // A missing file means nothing is listed. The test searches the whole file text, so a
         // path also counts as listed when it is part of a longer listed path; e.g. "...\Rev1.2"
         // is found when "...\Rev1.2.3" is listed.
         return System.IO.File.Exists(path) && System.IO.File.ReadAllText(path).Contains(updateDirectory);
      }

      protected void updateNovaChatBadgeValue(int unreadMessagesCount)
      {
         // Sends the count to the portal host; DoUserLogoutAsync sends 0 to clear the badge.
         portalManagerHub.CallUnreadMessages(unreadMessagesCount);
      }
      
      /// <summary>
      /// With a view in the client panel, the notice goes to the first child's view model, which
      /// handles its own indicator; only an empty panel makes the manager hide its own wait cursor.
      /// messageBoxClosed mirrors the view-model part but does not show the manager's cursor again.
      /// </summary>
      protected virtual void messageBoxShowing()
      {
         //Hides the waiting indicator
         if (guiContainerClient != null && guiContainerClient.Children.Count != 0)
         {
            var vm = (guiContainerClient.Children[0] as FrameworkElement)?.DataContext as IViewModelBase;

            vm?.MessageBoxShowing();
            return;
         }
         hideWaitingIndicator();
      }

      protected virtual void messageBoxClosed()
      {
         //Shows the waiting indicator again
         if (guiContainerClient != null && guiContainerClient.Children.Count != 0)
         {
            var vm = (guiContainerClient.Children[0] as FrameworkElement)?.DataContext as IViewModelBase;

            vm?.MessageBoxClosed();
         }
      }

      protected virtual ILoginViewModel initializeLoginViewModel()
      {
         // Kept in the field so DoUserLoginAsync can fill in credentials later; Initialize
         // receives userChangeRequired so the window can ask for a different user.
         loginViewModel = Container.Resolve<ILoginViewModel>();
         loginViewModel.StateMachineActionRequested += HandleStateMachineActionRequestAsync;
         loginViewModel.Initialize(RuntimeData.ClientType, userChangeRequired);

         return loginViewModel;
      }

      protected virtual async Task<bool> doUserLogin(
         ILoginViewModel currentLoginViewModel,
         bool isAutomaticLogin)
      {
         var retVal = false;
         // The shared static flag blocks a second manual login while one is running, but an
         // automatic login passes even then. A blocked request is logged and the login controls
         // are enabled again so the user can retry.
         if (!loggingIn || isAutomaticLogin) // explicitly handle login-request if we are in autologin-mode
         {
            loggingIn = true;
            var loginResult = await currentLoginViewModel.Login(isAutomaticLogin);
            var userName = currentLoginViewModel.Username;
            var passwordHash = currentLoginViewModel.Password;
            var saveCredentials = currentLoginViewModel.RememberPassword;

            if (loginResult.Status == UserLoginResultCode.Success)
            {
               IsUserLoggedIn = true;

               // The portal host is told the outcome either way; on failure the login status is
               // passed along as the error text.
               await portalManagerHub.CallUserLoggedInAsync(userName, passwordHash, loginResult.UserRole, saveCredentials);

               RuntimeData.UserPasswordHash = passwordHash;

               await getChatBadgeValueAsync();

               retVal = true;
            }
            else
            {
               await portalManagerHub.CallUserLoggedInAsync(userName, passwordHash, loginResult.UserRole,
                  saveCredentials, $"Error during login: {loginResult.Status}");
            }

            // Cleared only after the host call completes, so a manual request arriving during that
            // call is still rejected.
            loggingIn = false;
         }
         else
         {
            MessageHandler.LogInfoFormat("Login-request of user '{0}' was ignored because another login was already in progress.",
               LogHelper.Args(currentLoginViewModel.Username));
            currentLoginViewModel.EnableControls(true);
         }

         return retVal;
      }

      /// <summary>
      /// Loads the order into the work ticket view model and shows it full screen; closing the
      /// window sends the machine back to the order list.
      /// </summary>
      protected virtual async Task onViewWorkTicketAsync(object sender, StateEventArgs eventArgs)
      {
         var order = eventArgs.Parameter as Order;
         var viewWorkticketViewModel = Container.Resolve<IViewWorkticketViewModel>();

         await viewWorkticketViewModel.SetOrderAsync(order);

         modalWindow = new ModalWindow();
         modalWindow.Fullscreen = true;
         modalWindow.ViewModel = viewWorkticketViewModel;
         modalWindow.Show();

         modalWindow.Closed += async (s, e) =>
         {
            await GoToStateOrderlistAsync();
         };
      }

      /// <summary>
      /// Logs the user out, then sends the host a close request with no message and remote logout
      /// before telling it to close and disconnect.
      /// </summary>
      protected virtual async Task closePortalClientAsync()
      {
         await DoUserLogoutAsync();

         // Check if user is Logging off and everything is ok
         await portalManagerHub.CallPortalCloseRequestAsync(no_message: true, remote_logout: true);
         await portalManagerHub.CallClosePortalAsync(true);
      }

      /// <summary>
      /// Asks the host whether it can close. Each blocking response picks a message text, so when
      /// several block, the last one in the returned sequence decides what the user sees. With
      /// nothing blocking the portal closes directly; otherwise only after the user agrees.
      /// </summary>
      protected virtual async Task logoutPortalAndClose()
      {
         var canBeClosed = true;
         var messageText = "";
         foreach (var responseCode in await portalManagerHub.CallPortalCloseRequestAsync(no_message: false, remote_logout: false))
         {
            switch (responseCode)
            {
               case RequestToDestroyResponse.ContentLoading:
                  messageText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxClosePortalToolController);
                  canBeClosed = false;
                  break;
               case RequestToDestroyResponse.CaseFileUploadActive:
                  messageText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxClosePortalShowCaseFileUpload);
                  canBeClosed = false;
                  break;
               case RequestToDestroyResponse.ClientDataSending:
                  messageText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxClosePortalToolController);
                  canBeClosed = false;
                  break;
               case RequestToDestroyResponse.FileUploadActive:
                  messageText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxClosePortalShowCaseFileUpload);
                  canBeClosed = false;
                  break;
               case RequestToDestroyResponse.FileDownloadActive:
                  messageText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxClosePortalChatFileDownload);
                  canBeClosed = false;
                  break;
            }
         }

         if (canBeClosed)
         {
            await prepareClosingAsync();
         }
         else if (MessageHandler.ShowYesNoMessageBox(
               PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MessageBoxInformation), messageText))
         {
            await prepareClosingAsync();
         }
      }

      /// <summary>
      /// Unsubscribes from chat messages first so incoming messages no longer trigger badge
      /// fetches, then logs out, closes the portal and finally clears started.
      /// </summary>
      protected virtual async Task prepareClosingAsync()
      {
         if (messageCenter != null)
         {
            messageCenter.MessageReceived -= messageReceived;
         }


         await DoUserLogoutAsync();

         // Check if user is Logging off and everything is ok
         await portalManagerHub.CallPortalCloseRequestAsync(no_message: true, remote_logout: true);
         await portalManagerHub.CallClosePortalAsync(true);

         started = false;
      }

      /// <summary>
      /// Without a message center, not yet created or already cleared by DoWorkstationLogout, this
      /// does nothing.
      /// </summary>
      protected async Task setOnlineState(OnlineStates state)
      {
         if (messageCenter != null)
         {
            await messageCenter.SetOnlineStateAsync(state);
         }
      }

      protected async Task setLastOnlineState()
      {
         // Reads the saved chat status from the hub's local configuration, with Online when
         // nothing is saved; onStartAsync reads the same key through RuntimeData's configuration
         // manager instead.
         if (RuntimeData.User != null && RuntimeData.User.IsChatUser())
         {
            onlineState = (OnlineStates) portalManagerHub.CallGetPortalConfigInt(ConfigScope.Local, PortalClientConstants.ChatStatusKey,
               (int) OnlineStates.Online);
            await setOnlineState(onlineState.Value);
         }
      }

      #endregion

      #region Exported Methods

      /// <summary>
      /// Fills the login view model with the given credentials, resolving one when no login window
      /// created it, then forces the machine onto StartState so the Login transition starts from a
      /// known state. Null LoginData only logs a warning.
      /// </summary>
      public virtual async Task DoUserLoginAsync(LoginData loginData, bool isAutomaticLogin)
      {
         MessageHandler.LogDebug("Logging in user automatically");
         if (loginData != null)
         {
            if (loginViewModel == null)
            {
               loginViewModel = Container.Resolve<ILoginViewModel>();
            }

            loginViewModel.Username = loginData.Username;
            loginViewModel.Password = loginData.PasswordHash;
            ActiveState = StartState;
            await GoToStateLoginAsync(isAutomaticLogin);
         }
         else
         {
            MessageHandler.LogWarn("Cannot log in without LoginData (LoginData == null)");
         }
      }


      /// <summary>
      /// Handles login request from UI
      /// </summary>
      /// <param name="isAutomaticLogin">tells if the user tries to do a automatically login. 
      /// In this case we need that any user input will reset the timer.</param>
      public virtual async Task GoToStateLoginAsync(bool isAutomaticLogin = false)
      {
         // The automatic-login flag is passed as the transition argument, so the Login actions
         // receive it in the event args.
         await changeStateAsync(States.Login, isAutomaticLogin);
      }

      /// <summary>
      /// Only stops a running update download.
      /// </summary>
      public virtual void CleanUp()
      {
         var tempSoftwareUpdateManager = Container.Resolve<ISoftwareUpdateManager>();
         tempSoftwareUpdateManager.CancelRunningDownload();
      }

      protected abstract Task goToFirstStateAfterLoginAsync();

      protected abstract bool checkLoggedInUserRole(UserRole userRole);

      public virtual async Task GoToStateEditRestorationDataAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         // Unlike the order-data, cart and model transitions, this one also stores the order as
         // RuntimeData.CurrentOrder before the transition runs.
         RuntimeData.CurrentOrder = order;

         await changeStateAsync(States.EditRestorationData, order);
      }

      public virtual async Task GoToStateCheckOrderAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         RuntimeData.CurrentOrder = order;

         await changeStateAsync(States.CheckOrder, order);
      }

      public virtual async Task GoToStateCreateRestorationDataAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         RuntimeData.CurrentOrder = order;

         await changeStateAsync(States.CreateRestorationData, order);
      }

      public virtual async Task GoToStateCreateOrderDataAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.CreateOrderData, order);
      }

      public virtual async Task GoToStateEditOrderDataAsync(Order order)
      {
         if (order == null) throw new ArgumentNullException("order");

         await changeStateAsync(States.EditOrderData, order);
      }

      public virtual async Task GoToStateAddToCartAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.AddToCart, order);
      }

		public virtual async Task GoToStateExitAsync(object o = null)
      {
         await changeStateAsync(States.Exit, o);
      }

      public virtual async Task GoToStateStartAsync(LoginData loginData = null)
      {
         await changeStateAsync(States.Start, loginData);
      }

      /// <summary>
      /// A null list is allowed and is passed on unchanged as the transition argument.
      /// </summary>
      public virtual async Task GoToStateOrderlistAsync(List<Order> submittedOrders = null)
      {
         await changeStateAsync(States.OrderList, submittedOrders);
      }

      public virtual async Task GoToStateOpenDentalCaseFileAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.OpenDentalCaseFile, order);
      }

      public virtual async Task GoToStateSubmitCartAsync(List<Order> selectedOrderList)
      {
         if (selectedOrderList == null)
            throw new ArgumentNullException("selectedOrderList");

         await changeStateAsync(States.SubmitCart, selectedOrderList);
      }

      public virtual async Task GoToStateViewWorkticketAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.ViewWorkTicket, order);
      }

      public virtual async Task GoToStateOrderModelAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.OrderModel, order);
      }

      public virtual async Task GoToStateAcceptOrderAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.AcceptOrder, order);
      }

      public virtual async Task GoToStateCheckImpressionAsync(Order order)
      {
         if (order == null)
            throw new ArgumentNullException("order");

         await changeStateAsync(States.CheckImpression, order);
      }

      public virtual async Task GoToStateChatOverviewAsync()
      {
         await changeStateAsync(States.ChatOverview, null);
      }

      /// <summary>
      /// Only tests whether the table has a transition for the active state and this state's event
      /// id; no state changes.
      /// </summary>
      public bool CheckState(object sender, States state)
      {
         return CheckState(sender, new StateEventArgs((int) state));
      }

      public virtual States GetCurrentState()
      {
         // ActiveState must be set and its name must match a States member, otherwise Enum.Parse
         // throws.
         return (States) Enum.Parse(typeof (States), ActiveState.ToString());
      }

      public abstract Task<bool > StartAsync(LoginData loginData, Order order, object additionalInformation);
      public abstract Task<bool > OpenOrderAsync(Order order);
      public abstract Task Preview3DModelStatusChangedAsync(ModelStatus status);
      public abstract Task SetShowOrderFlagAsync(bool showOrderEnabled);
      public abstract Task<bool> AddNewOrderAsync(Order order);
      public abstract Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction);
      public abstract void OrderStatusChanged(OrderStatus status);
      public abstract void CaseStatusChanged(CaseStatus status);

      /// <summary>
      /// A forced close tells the host to close and reports PortalDestroy; a non-forced request
      /// closes nothing and reports NoMessage.
      /// </summary>
      public virtual async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
      {
         RequestToDestroyResponse retVal;
         if (closeForced)
         {
            await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
            retVal = RequestToDestroyResponse.PortalDestroy;
         }
         else
         {
            retVal = RequestToDestroyResponse.NoMessage;
         }

         return retVal;
      }

      public abstract State BuildTransitionsTable();

      public virtual bool CheckState(object sender, StateEventArgs eventArgs)
      {
         // The key comes from Transition.GetHashCode for the active state and event args, the key
         // changeStateAsync needs for its lookup.
         return transitions.ContainsKey(Transition.GetHashCode(ActiveState, eventArgs));
      }

      /// <summary>
      /// Logs the user out if logged in, optionally returning to Start. With doStateTransition, a
      /// missing transition from the active state to Start is logged as an error and the server
      /// logout is skipped. The finally block always clears the unread badge and reports to the
      /// host, with success meaning an empty error text, so a call while not logged in also reports
      /// success. Exceptions are only logged.
      /// </summary>
      public virtual async Task DoUserLogoutAsync(bool doStateTransition = false)
      {
         var errorMessage = "";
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
                  errorMessage = string.Format("Transition from '{0}' to '{1}' not exists.", ActiveState, StartState);
                  MessageHandler.LogErrorFormat("Transition from '{0}' to '{1}' not exists.", LogHelper.Args(ActiveState, StartState));
               }

               if (errorMessage.Length == 0)
               {
                  var logoutResult = await authenticationData.UserLogoutAsync();
                  if (logoutResult.Status == UserLogoutResultCode.Success)
                  {
                     if (RuntimeData.User.IsChatUser())
                     {
                        await setOnlineState(OnlineStates.Offline);
                     }

                     // Cleared before IsUserLoggedIn turns false and before the Start transition,
                     // so actions run by that transition find no user.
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
                     errorMessage = $"User logout failed: {logoutResult.Status}";
                     MessageHandler.LogErrorFormat("User logout failed: {0}", LogHelper.Args(logoutResult.Status));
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
            // SILENT no exception
            errorMessage = "Exception during logout";
            MessageHandler.LogWarn("Exception during logout", ex);
         }
         finally
         {
            portalManagerHub.CallUnreadMessages(0);
            portalManagerHub.CallUserLoggedOut(errorMessage.Length == 0, errorMessage);
         }
      }

      /// <summary>
      /// Cleans up and drops the message center first, then logs the workstation out once per
      /// session: the session id is stored after a successful logout, so a second call for the same
      /// session skips the server. Failures are only logged.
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
            if(authenticationData == null)
            {
               authenticationData = Container.Resolve<IAuthenticationData>();
            }
            // After a failed logout the id is not stored, so a later call tries again.
            if (lastLoggedOutWorkstation != RuntimeData.SessionId)
            {
               var workstationLogoutResult = await authenticationData.WorkstationLogoutAsync();
               if (workstationLogoutResult.Status == WorkstationLogoutResultCode.Success)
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
            // SILENT no exception
            MessageHandler.LogWarn("Exception during workstation logout", ex);
         }
      }

      /// <summary>
      /// Only logs and stores the mode; view models read it through the getCurrentVisibility
      /// callback.
      /// </summary>
      public virtual void SetVisibilityMode(VisibilityMode newVisibilityMode)
      {
         MessageHandler.LogInfoFormat("Set VisibilityMode to {0}", LogHelper.Args(newVisibilityMode));

         currentVisibilityMode = newVisibilityMode;
      }

      /// <summary>
      /// Acts only when the culture differs: the cached resource strings are reset, and for a
      /// logged-in user the server session gets the new culture and the translation lists are
      /// reloaded.
      /// </summary>
      public virtual async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
      {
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

      #endregion
   }
}
