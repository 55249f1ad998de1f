/*
 * Drives the WPF view of one chat tied to an order: it loads the chat's messages into a bindable
 * collection, works out the conversation partner and the online states, and sends text, files and
 * screenshots. OpenChatByOrderAsync is the main entry point. It resets the view state, fetches the
 * chat through messageData, fills MessageCollection, sets the partner and marks the chat as read.
 * Later messages and online-state changes arrive through messageCenter events, which the
 * constructor subscribes to and CleanUp removes. Outgoing messages are shown at once with a client
 * identification id, and SendMessageSuccess later matches them by that id or by the server id.
 * MessageCollection, currentChat, currentMembers and the partner fields are shared by all these
 * paths, and collection access from other threads goes through messageCollectionLockObject.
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
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using File = Evvovik.PortalClient.Domain.Model.File;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;
using ImageResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.ImageResource;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Exposes its state as dependency properties for binding. runtimeData and messageHandler come
    /// from the base class through the constructor. CurrentUser is set by Init, and many
    /// comparisons below depend on it, so Init needs to run before messages are loaded or received.
    /// </summary>
    public class ChatEditViewModel : ChatViewModelBase, IChatEditViewModel, INotifyPropertyChanged
    {
        #region Dependency Properties

        /// <summary>
        /// The chat view that opened this one. BackToOverview and ShowMembers pass it on so
        /// navigation can return to the same place.
        /// </summary>
        public static readonly DependencyProperty CurrentCallerChatViewProperty = DependencyProperty.Register("CurrentCallerChatView", typeof(ChatViews), typeof(ChatEditViewModel), new PropertyMetadata(null));
        /// <summary>
        /// OpenChatByOrderAsync sets this to false and then to true, so a bound focus trigger sees
        /// a change every time a chat is opened. OpenChat sets it after opening the details.
        /// </summary>
        public static readonly DependencyProperty ChatHasInitialFocusProperty = DependencyProperty.Register("ChatHasInitialFocus", typeof(bool), typeof(ChatEditViewModel), new PropertyMetadata(false));
        /// <summary>
        /// Holds both real message entries and date-separator entries. The constructor registers it
        /// with BindingOperations under messageCollectionLockObject, and CleanUp sets it to null.
        /// </summary>
        public static DependencyProperty MessageCollectionProperty = DependencyProperty.Register("MessageCollection", typeof(ObservableCollection<ChatMessageEntryViewModel>), typeof(ChatEditViewModel), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty ChatModeProperty = DependencyProperty.Register("ChatMode", typeof(ChatModes), typeof(ChatEditViewModel), new PropertyMetadata(null));

        /// <summary>
        /// OpenChatByOrderAsync, MessageReceivedAsync and addMessageToView set this to the newest
        /// entry. ShowAdditionalFileAsync and SaveAdditionalFileAsync fall back to its AddedFile
        /// when no file parameter is given.
        /// </summary>
        public static DependencyProperty SelectedChatProperty = DependencyProperty.Register("SelectedChat", typeof(ChatMessageEntryViewModel), typeof(ChatEditViewModel), new FrameworkPropertyMetadata());

        /// <summary>
        /// Set only through Init, together with the chat mode.
        /// </summary>
        public static DependencyProperty DoShowEditProperty = DependencyProperty.Register("DoShowEdit", typeof(bool), typeof(ChatEditViewModel), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty AvatarImageProperty = DependencyProperty.Register("AvatarImage", typeof(BitmapImage), typeof(ChatEditViewModel), new PropertyMetadata(null));
        /// <summary>
        /// Online state of the conversation partner. It is written only through setOnlineState,
        /// which shows Unknown whenever the callback connection is closed.
        /// </summary>
        public static readonly DependencyProperty OnlineStateProperty = DependencyProperty.Register("OnlineState", typeof(OnlineStates), typeof(ChatEditViewModel), new PropertyMetadata(null));
        /// <summary>
        /// Online state of the other company in the connected order: the purchaser if the user's
        /// company is not the purchaser, otherwise the contractor.
        /// </summary>
        public static readonly DependencyProperty CompanyOnlineStateProperty = DependencyProperty.Register("CompanyOnlineState", typeof(OnlineStates), typeof(ChatEditViewModel), new PropertyMetadata(null));
        /// <summary>
        /// Text being typed. CanSendChat requires it to contain non-whitespace, and it is cleared
        /// after a successful send or once a file upload has been queued.
        /// </summary>
        public static DependencyProperty InputTextProperty = DependencyProperty.Register("InputText", typeof(string), typeof(ChatEditViewModel));

        /// <summary>
        /// Property for binding to the Conversationpartner
        /// </summary>
        public static DependencyProperty ConversationPartnerProperty = DependencyProperty.Register("ConversationPartner", typeof(string), typeof(ChatEditViewModel));

        /// <summary>
        /// Property for binding to the company name of the conversationpartner
        /// </summary>
        public static readonly DependencyProperty ConversationPartnerCompanyProperty = DependencyProperty.Register("ConversationPartnerCompany", typeof(string), typeof(ChatEditViewModel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Property for binding to ConversationPartnerCompany is a company
        /// </summary>
        public static readonly DependencyProperty ConversationPartnerIsCompanyProperty = DependencyProperty.Register("ConversationPartnerIsCompany", typeof(bool), typeof(ChatEditViewModel), new PropertyMetadata(false));

        /// <summary>
        /// Property for binding to the currently chosen order
        /// </summary>
        public static DependencyProperty ChosenOrderNumberProperty = DependencyProperty.Register("ChosenOrderNumber", typeof(long), typeof(ChatEditViewModel));

        /// <summary>
        /// Property for binding to ChatHasSubscribers
        /// </summary>
        public static readonly DependencyProperty ChatHasSubscribersProperty = DependencyProperty.Register("ChatHasSubscribers", typeof(bool), typeof(ChatEditViewModel), new PropertyMetadata(false));

        /// <summary>
        /// Property for binding to CanType
        /// </summary>
        public static readonly DependencyProperty CanTypeProperty = DependencyProperty.Register("CanType", typeof(bool), typeof(ChatEditViewModel), new PropertyMetadata(true));
        /// <summary>
        /// Both this and ByChangeStateUser are formatted from the order's user names in
        /// OpenChatByOrderAsync. runtimeDataPropertyChanged formats them again when the environment
        /// data changes.
        /// </summary>
        public static readonly DependencyProperty ByCreatingUserProperty = DependencyProperty.Register("ByCreatingUser", typeof(string), typeof(ChatEditViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty ByChangeStateUserProperty = DependencyProperty.Register("ByChangeStateUser", typeof(string), typeof(ChatEditViewModel), new PropertyMetadata(""));
        /// <summary>
        /// Defaults to true. Nothing in this class changes it, so only bindings or other callers
        /// set it.
        /// </summary>
        public static readonly DependencyProperty ChatHeaderVisibleProperty = DependencyProperty.Register("ChatHeaderVisible", typeof(bool), typeof(ChatEditViewModel), new PropertyMetadata(true));
        /// <summary>
        /// False while OpenChatByOrderAsync runs. It gates sending, adding files, screenshots, the
        /// member list and RefreshConversationPartnerAsync, so none of these act on a half-loaded
        /// chat.
        /// </summary>
        public static readonly DependencyProperty IsChatLoadedProperty = DependencyProperty.Register("IsChatLoaded", typeof(bool), typeof(ChatEditViewModel), new PropertyMetadata(false));
        /// <summary>
        /// Text shown in the form "label (count)". setChatListInfoAsync fills it with unread
        /// messages or with chats that have unread messages.
        /// </summary>
        public static readonly DependencyProperty ChatListInfoProperty = DependencyProperty.Register("ChatListInfo", typeof(string), typeof(ChatEditViewModel), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Text in the form "label (count)" built by setMemberInfo from currentMembers.
        /// </summary>
        public static readonly DependencyProperty MembersInfoProperty = DependencyProperty.Register("MembersInfo", typeof(string), typeof(ChatEditViewModel), new PropertyMetadata(string.Empty));
        /// <summary>
        /// The order connected to the current chat. The header texts and runtimeDataPropertyChanged
        /// read it.
        /// </summary>
        public static readonly DependencyProperty OrderProperty = DependencyProperty.Register("Order", typeof(Order), typeof(ChatEditViewModel), new PropertyMetadata(null));
        #endregion

        #region events
        /// <summary>
        /// setChatReadAsync marks a chat as read only when this returns ChatViews.Edit. With no
        /// handler attached, chats are never marked as read.
        /// </summary>
        public event Func<ChatViews> GetVisibleView;
        /// <summary>
        /// OpenChat raises this with the connected order of the current chat, not with the command
        /// parameter.
        /// </summary>
        public event Action<object> OpenChatDetails;
        /// <summary>
        /// A settable delegate rather than an event, so only one target is called. ShowMembers
        /// hands it the live currentMembers list, not a copy.
        /// </summary>
        public Action<Chat, List<MessagingUser>, ChatViews> ShowChatMembers { get; set; }
        /// <summary>
        /// Returns a Task. DeleteChatAsync awaits it, while BackToOverview raises it without
        /// awaiting.
        /// </summary>
        public event Func<ChatViews, bool, Task> ShowChatOverview;
        /// <summary>
        /// Raised with the chat uid right after the server call in setChatReadAsync returns, before
        /// its status is checked.
        /// </summary>
        public event Action<Guid> MarkChatAsRead;
        #endregion

        #region fields
        private readonly INovaConfigurationManager novaConfigurationManager;

        private readonly IMessageData messageData;
        private readonly IFileTransferData fileTransferData;
        private readonly IStreamingFileTransferData streamingFileTransferData;
        private readonly IOrderData orderData;

        /// <summary>
        /// Size of the thumbnail made for an outgoing file in sendFileAsync. Previews of received
        /// files are requested at 64 by 64 instead.
        /// </summary>
        private const int thumbnailWidth = 58;

        private const int thumbnailHeight = 58;

        private readonly ISkypeHelper skypeHelper;
        private readonly IScreenshotHelper screenshotHelper;

        /// <summary>
        /// Not readonly because CleanUp sets it to null after unsubscribing.
        /// </summary>
        private IMessageCenter messageCenter;

        /// <summary>
        /// Local copy of messageCenter.CallbackConnectionOpened. callbackConnectionStateChanged
        /// compares it with the new value to detect a closed-to-open change, and the CanExecute
        /// checks read it.
        /// </summary>
        private bool callbackConnectionOpened;
        /// <summary>
        /// Rebuilt by fillChat: it starts with the current user, and addChatMessageAsync appends
        /// each other sender the first time they appear. setMemberInfo counts it, and ShowMembers
        /// passes it on.
        /// </summary>
        private readonly List<MessagingUser> currentMembers = new List<MessagingUser>();
        /// <summary>
        /// User setting read in fillChat. It decides whether notifications addressed to the current
        /// user are added to the view.
        /// </summary>
        private bool doShowNotifications;
        /// <summary>
        /// Online state reported with the last partner that setConversationPartnerByUidAsync
        /// loaded. It is replayed when the callback connection reopens and the partner has not
        /// changed.
        /// </summary>
        private OnlineStates lastOnlineState;
        /// <summary>
        /// Command fields are created on first access by their properties and reused afterwards.
        /// </summary>
        private ICommand backCommand;
        private ICommand selectionChangedCommand;
        private ICommand sendCommand;
        private ICommand showMembersCommand;
        private ICommand addFileCommand;
        private ICommand skypeCommand;
        private ICommand deleteCommand;
        private ICommand openOrderCommand;
        private ICommand openChatCommand;
        private ICommand showAdditionalFileCommand;
        private ICommand saveAdditionalFileCommand;
        private ICommand sendScreenshotCommand;

        /// <summary>
        /// Last visibility reported to VisibilityChangedAsync or computed in setChatReadAsync.
        /// </summary>
        protected VisibilityMode currentVisibilityMode;
        /// <summary>
        /// The chat loaded by OpenChatByOrderAsync. It stays set when a later call passes
        /// Guid.Empty as the order id.
        /// </summary>
        protected Chat currentChat;
        /// <summary>
        /// True while SendChatAsync runs, so CanSendChat and CanSendScreenshot report false.
        /// </summary>
        protected bool messageSendingInProgress;
        /// <summary>
        /// Set by SendChatAsync when the user had no message in the chat before. BackToOverview
        /// passes it to ShowChatOverview and then clears it.
        /// </summary>
        protected bool chatWithFirstMessageOfUser;
        /// <summary>
        /// Set by BackToOverview so a running fillChat loop clears the collection and stops.
        /// OpenChatByOrderAsync resets it.
        /// </summary>
        protected bool cancelMessageLoading;

        /// <summary>
        /// The current user's avatar, loaded once per OpenChatByOrderAsync. Own messages in the
        /// view use it.
        /// </summary>
        protected BitmapImage currentUserAvatar;

        /// <summary>
        /// Current Conversation Partner
        /// </summary>
        private Guid conversationPartnerId = Guid.Empty;
        /// <summary>
        /// Uid of the user last loaded by setConversationPartnerByUidAsync. It is compared with
        /// conversationPartnerId when the callback connection reopens.
        /// </summary>
        private Guid lastConversationPartnerId = Guid.Empty;
        /// <summary>
        /// Empty or null disables SkypeCommand through CanUseSkype. OpenChatByOrderAsync resets it,
        /// and setConversationPartnerByUidAsync sets it.
        /// </summary>
        protected string partnerSkypeName = string.Empty;
        /// <summary>
        /// Chooses which unread count setChatListInfoAsync shows.
        /// </summary>
        private bool isReceiverChat;

        /// <summary>
        /// Lock object for synchronizing collection access from multiple
        /// threads.
        /// </summary>
        private object messageCollectionLockObject = new object();

        #endregion

        /// <summary>
        /// Every subscription made here is removed again in CleanUp. Without that, messageCenter
        /// keeps this instance alive and keeps calling into it.
        /// </summary>
        public ChatEditViewModel(IMessageHandler messageHandler, INovaConfigurationManager novaConfigurationManager, IRuntimeData runtimeData,
            IMessageCenter messageCenter, IMessageData messageData, IFileTransferData fileTransferData, IStreamingFileTransferData streamingFileTransferData, IOrderData orderData, ISkypeHelper skypeHelper, IScreenshotHelper screenshotHelper) : base(runtimeData, messageHandler)
        {
            this.messageCenter = messageCenter;
            // Both user and company online changes go to one handler, which checks the id against
            // the partner and against the other company.
            this.messageCenter.OnlineStateChanged += refreshOnlineState;
            this.messageCenter.CompanyOnlineStateChanged += refreshOnlineState;
            this.messageCenter.CallbackConnectionStateChanged += callbackConnectionStateChanged;
            this.messageCenter.MessageReceived += MessageReceivedAsync;
            // Reads the initial connection state, so a connection that is already open does not
            // look like a change on the first event.
            this.callbackConnectionOpened = this.messageCenter.CallbackConnectionOpened;
            this.messageData = messageData;
            this.novaConfigurationManager = novaConfigurationManager;
            // messageData is assigned a second time here with the same value.
            this.messageData = messageData;
            this.fileTransferData = fileTransferData;
            this.streamingFileTransferData = streamingFileTransferData;
            this.orderData = orderData;

            this.skypeHelper = skypeHelper;
            this.screenshotHelper = screenshotHelper;

            // EnableCollectionSynchronization lets WPF bindings accept changes made on other
            // threads, as long as those changes hold messageCollectionLockObject.
            MessageCollection = new ObservableCollection<ChatMessageEntryViewModel>();
            BindingOperations.EnableCollectionSynchronization(MessageCollection, messageCollectionLockObject);
        }

        #region Public Properties

        /// <summary>
        /// RoutingViewModel for back routing commands
        /// (possible because all the chat views are independent
        /// from the other routed views)
        /// </summary>
        public ChatViews CurrentCallerChatView
        {
            // Like all dependency-property accessors here, this uses GetValue and SetValue, which
            // must run on the thread that owns this object.
            get => (ChatViews)GetValue(CurrentCallerChatViewProperty);
            set => SetValue(CurrentCallerChatViewProperty, value);
        }

        public bool ChatHasInitialFocus
        {
            get => (bool)GetValue(ChatHasInitialFocusProperty);
            set => SetValue(ChatHasInitialFocusProperty, value);
        }

        /// <summary>
        /// Order Id of the currently selected chat
        /// </summary>
        public Guid CurrentOrderId { get; set; }

        public ObservableCollection<ChatMessageEntryViewModel> MessageCollection
        {
            get => (ObservableCollection<ChatMessageEntryViewModel>)GetValue(MessageCollectionProperty);
            set => SetValue(MessageCollectionProperty, value);
        }

        public ChatModes ChatMode
        {
            get => (ChatModes)GetValue(ChatModeProperty);
            set => SetValue(ChatModeProperty, value);
        }

        public ChatMessageEntryViewModel SelectedChat
        {
            get => (ChatMessageEntryViewModel)GetValue(SelectedChatProperty);
            set => SetValue(SelectedChatProperty, value);
        }

        public bool DoShowEdit
        {
            get => (bool)GetValue(DoShowEditProperty);
            set => SetValue(DoShowEditProperty, value);
        }

        public BitmapImage AvatarImage
        {
            get => (BitmapImage)GetValue(AvatarImageProperty);
            set => SetValue(AvatarImageProperty, value);
        }

        public OnlineStates OnlineState
        {
            get => (OnlineStates)GetValue(OnlineStateProperty);
            set => SetValue(OnlineStateProperty, value);
        }

        public OnlineStates CompanyOnlineState
        {
            get => (OnlineStates)GetValue(CompanyOnlineStateProperty);
            set => SetValue(CompanyOnlineStateProperty, value);
        }

        /// <summary>
        /// Property for the Display-rechable chat message text
        /// </summary>
        public string InputText
        {
            get => (string)GetValue(InputTextProperty);
            set => SetValue(InputTextProperty, value);
        }

        public string ConversationPartner
        {
            get => (string)GetValue(ConversationPartnerProperty);
            set => SetValue(ConversationPartnerProperty, value);
        }

        public string ConversationPartnerCompany
        {
            get => (string)GetValue(ConversationPartnerCompanyProperty);
            set => SetValue(ConversationPartnerCompanyProperty, value);
        }

        public bool ConversationPartnerIsCompany
        {
            get => (bool)GetValue(ConversationPartnerIsCompanyProperty);
            set => SetValue(ConversationPartnerIsCompanyProperty, value);
        }

        public long ChosenOrderNumber
        {
            get => (long)GetValue(ChosenOrderNumberProperty);
            set => SetValue(ChosenOrderNumberProperty, value);
        }

        public bool ChatHasSubscribers
        {
            get => (bool)GetValue(ChatHasSubscribersProperty);
            set => SetValue(ChatHasSubscribersProperty, value);
        }

        public bool CanType
        {
            get => (bool)GetValue(CanTypeProperty);
            set => SetValue(CanTypeProperty, value);
        }

        /// <summary>
        /// Der User, der den aktuell besprochenen Auftrag angelegt hat.
        /// </summary>
        public string ByCreatingUser
        {
            get => (string)GetValue(ByCreatingUserProperty);
            set => SetValue(ByCreatingUserProperty, value);
        }

        /// <summary>
        /// Der User, der den aktuellen Statuswechsel des Auftrags ausgeloest hat.
        /// </summary>
        public string ByChangeStateUser
        {
            get => (string)GetValue(ByChangeStateUserProperty);
            set => SetValue(ByChangeStateUserProperty, value);
        }

        public bool ChatHeaderVisible
        {
            get => (bool)GetValue(ChatHeaderVisibleProperty);
            set => SetValue(ChatHeaderVisibleProperty, value);
        }

        /// <summary>
        /// The command is created on first access and cached, so every binding gets the same
        /// instance. The second argument of the command classes is the CanExecute check.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                if (backCommand == null)
                    backCommand = new RelayCommand(BackToOverview);
                return backCommand;
            }
        }

        public ICommand ShowMembersCommand
        {
            get
            {
                if (showMembersCommand == null)
                {
                    showMembersCommand = new RelayCommand(ShowMembers, CanShowMembers);
                }

                return showMembersCommand;
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                if (selectionChangedCommand == null)
                    selectionChangedCommand = new AsyncRelayCommand(RefreshConversationPartnerAsync);
                return selectionChangedCommand;
            }
        }

        /// <summary>
        /// Executes SendChatAsync. CanSendChat decides whether it is enabled.
        /// </summary>
        public ICommand SendCommand
        {
            get
            {
                if (sendCommand == null)
                    sendCommand = new AsyncRelayCommand(SendChatAsync, CanSendChat);
                return sendCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                    deleteCommand = new AsyncRelayCommand(DeleteChatAsync);
                return deleteCommand;
            }
        }

        /// <summary>
        /// ShowOrderAsync reloads the order before opening it. CanShowOrder only returns the
        /// showOrderEnabled flag.
        /// </summary>
        public ICommand OpenOrderCommand
        {
            get
            {
                if (openOrderCommand == null)
                    openOrderCommand = new AsyncRelayCommand(ShowOrderAsync, CanShowOrder);
                return openOrderCommand;
            }
        }

        public ICommand OpenChatCommand
        {
            get
            {
                if (openChatCommand == null)
                    openChatCommand = new RelayCommand(OpenChat);
                return openChatCommand;
            }
        }

        public ICommand SkypeCommand
        {
            get
            {
                if (skypeCommand == null)
                    skypeCommand = new RelayCommand(OpenSkype, CanUseSkype);
                return skypeCommand;
            }
        }

        /// <summary>
        /// The same CanExecute rules as sending apply, except that empty input text and a running
        /// send do not block it.
        /// </summary>
        public ICommand AddFileCommand
        {
            get
            {
                if (addFileCommand == null)
                    addFileCommand = new AsyncRelayCommand(AddFileAsync, CanAddFile);
                return addFileCommand;
            }
        }

        public ICommand SendScreenshotCommand
        {
            get
            {
                if (sendScreenshotCommand == null)
                    sendScreenshotCommand = new AsyncRelayCommand(SendScreenshotAsync, CanSendScreenshot);
                return sendScreenshotCommand;
            }
        }

        public ICommand ShowAdditionalFileCommand
        {
            get
            {
                if (showAdditionalFileCommand == null)
                    showAdditionalFileCommand = new AsyncRelayCommand(ShowAdditionalFileAsync, CanShowAdditionalFile);
                return showAdditionalFileCommand;
            }
        }

        /// <summary>
        /// Has no CanExecute check, unlike ShowAdditionalFileCommand, so it is enabled even while a
        /// file is downloading.
        /// </summary>
        public ICommand SaveAdditionalFileCommand
        {
            get
            {
                if (saveAdditionalFileCommand == null)
                    saveAdditionalFileCommand = new AsyncRelayCommand(SaveAdditionalFileAsync);
                return saveAdditionalFileCommand;
            }
        }

        /// <summary>
        /// Property for binding on whether the chat messages have been loaded or not
        /// </summary>
        public bool IsChatLoaded
        {
            get => (bool)GetValue(IsChatLoadedProperty);
            set => SetValue(IsChatLoadedProperty, value);
        }

        /// <summary>
        /// Property for binding the chat list info number ('x/n')
        /// </summary>
        public string ChatListInfo
        {
            get => (string)GetValue(ChatListInfoProperty);
            set => SetValue(ChatListInfoProperty, value);
        }

        /// <summary>
        /// Property for binding the chat members info number ('x/n')
        /// </summary>
        public string MembersInfo
        {
            get => (string)GetValue(MembersInfoProperty);
            set => SetValue(MembersInfoProperty, value);
        }

        public Order Order
        {
            get => (Order)GetValue(OrderProperty);
            set => SetValue(OrderProperty, value);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the chat list info with the number of unread messages or chats.
        /// </summary>
        private async Task setChatListInfoAsync()
        {
            // A normal chat view counts unread messages, while a receiver chat view counts chats
            // with unread messages. Both use the same label, for example "label (3)". Exceptions
            // go to messageHandler, and ChatListInfo changes only when the status is the
            // successful code.
            if (!isReceiverChat)
            {
                GetUnreadMessagesResult resultCount = new GetUnreadMessagesResult();
                try
                {
                    resultCount = await messageData.GetUnreadMessagesAsync(true);
                }
                catch (Exception ex)
                {
                    // The exception is reported here, and the default-constructed result's status
                    // then decides whether ChatListInfo is updated.
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetUnreadMessagesCommand);
                }
                if (resultCount.Status == GetUnreadMessagesResultCode.GetUnreadMessagesSuccessful)
                {
                    ChatListInfo = string.Format("{0} ({1})", getResourceString(SiEStringResource.ChatListMessagesInfoText), resultCount.Count);
                }
            }
            else
            {
                GetChatsWithUnreadMessagesResult resultCount = new GetChatsWithUnreadMessagesResult();
                try
                {
                    resultCount = await messageData.GetChatsWithUnreadMessagesAsync(false);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetUnreadMessagesCommand);
                }
                if (resultCount.Status == GetChatsWithUnreadMessagesResultCode.GetChatsWithUnreadMessagesSuccessful)
                {
                    ChatListInfo = string.Format("{0} ({1})", getResourceString(SiEStringResource.ChatListMessagesInfoText), resultCount.Count);
                }
            }
        }

        /// <summary>
        /// An async void event handler: exceptions from the awaited calls are not caught here. Only
        /// a change from closed to open refreshes the states. For example, closed to open with an
        /// unchanged partner reapplies lastOnlineState without a server call. Open to closed
        /// refreshes nothing.
        /// </summary>
        private async void callbackConnectionStateChanged(object sender, EventArgs e)
        {
            bool wasOpened = callbackConnectionOpened;
            callbackConnectionOpened = messageCenter.CallbackConnectionOpened;

            // On an open-to-closed change, setOnlineState is not called, so OnlineState keeps its
            // last value until the next setOnlineState call.
            if (!wasOpened && callbackConnectionOpened)
            {
                // Status der Firmen-Verbindung updaten beim Callback-Connection-Offen-Event
                if (lastConversationPartnerId != Guid.Empty && lastConversationPartnerId == conversationPartnerId)
                {
                    setOnlineState(lastOnlineState);
                }
                else if (conversationPartnerId != Guid.Empty)
                {
                    setOnlineState(await getCompanyOnlineStateAsync(conversationPartnerId));
                }

                // Status der anderen Company-Verbindung updaten beim Callback-Connection-Offen-Event
                if (currentChat != null)
                {
                    // The other company is the purchaser unless the user's own company is the
                    // purchaser, in which case it is the contractor.
                    if (currentChat.ConnectedOrder.Purchaser.Uid != runtimeData.User.Company.Uid)
                    {
                        CompanyOnlineState = await getCompanyOnlineStateAsync(currentChat.ConnectedOrder.Purchaser.Uid);
                    }
                    else
                    {
                        CompanyOnlineState = await getCompanyOnlineStateAsync(currentChat.ConnectedOrder.Contractor.Uid);
                    }
                }
            }
            // Called on every connection change, because the CanExecute checks read
            // callbackConnectionOpened and WPF must re-query them to update the buttons.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Despite its name this runs synchronously. Errors are reported and not rethrown, so the
        /// message is still added without a preview.
        /// </summary>
        private void loadPreviewImageInBackground(File additionalFile)
        {
            try
            {
                // Requests a 64 by 64 preview of the attachment.
                fileTransferData.DownloadThumbnailPreview(additionalFile, 64, 64);
            }
            catch (Exception exception)
            {
                messageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging,
                    SiEStringResource.ExceptionLoadingImageFile);
            }
        }

        /// <summary>
        /// Chat laden. Displaynamen fuer Absender und Empfaenger der letzten eingehenden Nachrichten werden geladen.
        /// </summary>
        /// <param name="chat">selected chat</param>
        private async Task fillChat(Chat chat)
        {
            // The member list is rebuilt for each chat and starts with the current user, if that
            // user could be loaded. setMemberInfo counts that user as well.
            currentMembers.Clear();
            // getUserAsync returns null when the user cannot be loaded. The member list then
            // starts empty, and setMemberInfo shows one fewer member.
            MessagingUser currentUserMember = await getUserAsync(runtimeData.User.Uid);
            if (currentUserMember != null)
                currentMembers.Add(currentUserMember);

            // Read once per fillChat call, so a settings change only applies to the next chat that
            // is loaded.
            doShowNotifications =
                Convert.ToBoolean(
                    novaConfigurationManager.CallGetPortalConfigBool(ConfigScope.User,
                        PortalClientConstants.ShowNotificationsKey,
                        false));

            // BackToOverview can set cancelMessageLoading while this loop awaits user lookups. The
            // loop then clears everything added so far and stops.
            foreach (var msg in chat.Messages)
            {
                if (!cancelMessageLoading)
                {
                    // Messages already in the collection are skipped. A normal message is always
                    // added. A notification is added only when the current user is among its
                    // receivers and doShowNotifications is true. For example, a notification for
                    // another user is skipped even when notifications are enabled.
                    if (!messageExists(msg) &&
                        (!msg.IsNotification ||
                         (msg.IsNotification &&
                          isNotificationForCurrentUser(msg) &&
                          doShowNotifications)))
                    {
                        await addChatMessageAsync(msg);
                    }
                }
                else
                {
                    lock (messageCollectionLockObject)
                        MessageCollection.Clear();
                    break;
                }
            }
        }

        /// <summary>
        /// True when any receiver entry of the message names the current user.
        /// </summary>
        private bool isNotificationForCurrentUser(ChatMessage message)
        {
            return message.ChatMessageReceivers.FindIndex(r => r.Receiver == CurrentUser.Uid) >= 0;
        }

        /// <summary>
        /// Returns true, if a message with the given id already exists in the MessageCollection
        /// </summary>
        private bool messageIdExists(Guid messageId)
        {
            // Guid.Empty never counts as existing. Locally added entries keep an empty Id until
            // SendMessageSuccess fills it, so they are not taken as duplicates of each other.
            bool messageIdExists = false;
            lock (messageCollectionLockObject)
            {
                if (messageId != Guid.Empty)
                    messageIdExists = MessageCollection.FirstOrDefault(m => m.Id == messageId) != null;
            }
            return messageIdExists;
        }

        private bool clientIdentificationIdExists(Guid clientIdentificationId)
        {
            // Same rule as messageIdExists: Guid.Empty never matches. Received messages added
            // through addChatMessageAsync are not given a client identification id here.
            bool clientIdentificationIdExists = false;
            lock (messageCollectionLockObject)
            {
                if (clientIdentificationId != Guid.Empty)
                    clientIdentificationIdExists = MessageCollection.FirstOrDefault(m => m.ClientIdentificationId == clientIdentificationId) != null;
            }
            return clientIdentificationIdExists;
        }

        /// <summary>
        /// Returns true, if the message already exists.
        /// </summary>
        private bool messageExists(ChatMessage messageToFind)
        {
            // Unlike messageIdExists, this has no Guid.Empty check and compares the entry Id with
            // the message Uid.
            bool retVal = false;
            lock (messageCollectionLockObject)
            {
                retVal = MessageCollection.FirstOrDefault(m => m.Id == messageToFind.Uid) != null;
            }
            return retVal;
        }

        /// <summary>
        /// Add new message to ChatView.
        /// </summary>
        /// <param name="msg">Chat message</param>
        private async Task addChatMessageAsync(ChatMessage msg)
        {
            // A message with a file gets a new File model built from the connected file's
            // metadata. Transfer progress starts at 0 with no file state, and the preview is
            // loaded before the entry is created.
            File additionalFile = null;
            if (msg.HasFile)
            {
                var messageFile = new File
                {
                    FileType = FileType.AdditionalFile,
                    FileName = msg.ConnectedFile.FileName,
                    FileSize = msg.ConnectedFile.FileSize,
                    Checksum = msg.ConnectedFile.Checksum,
                    TransferProgress = 0,
                    CurrentFileState = FileState.None
                };
                messageFile.Uid = msg.ConnectedFile.Uid;
                messageFile.FilePath = msg.ConnectedFile.StorageFilePath;
                additionalFile = messageFile;
                loadPreviewImageInBackground(additionalFile);
            }

            // This constructor takes the message itself. The other fields set afterwards override
            // or complete what it sets.
            ChatMessageEntryViewModel chatMessageEntryViewModel = new ChatMessageEntryViewModel(msg, messageHandler, runtimeData);
            chatMessageEntryViewModel.Timestamp = msg.CreationDate;
            // A message counts as the user's own when the sender uid equals CurrentUser.Uid, so
            // Init must have run first.
            chatMessageEntryViewModel.IsOwnMessage = (msg.SenderUid == CurrentUser.Uid);
            chatMessageEntryViewModel.AddedFile = additionalFile;

            // Notifications get no avatar or nickname.
            if (!chatMessageEntryViewModel.IsNotification)
            {
                if (msg.SenderUid != CurrentUser.Uid)
                {
                    // Looks in currentMembers first to avoid a lookup. Otherwise getUserAsync
                    // tries the shared cache and then the server. A newly found user is appended
                    // to currentMembers, so the member count grows as new senders appear.
                    MessagingUser user = currentMembers.SingleOrDefault(u => u.Uid == msg.SenderUid) ?? await getUserAsync(msg.SenderUid);
                    if (user != null)
                    {
                        if (!currentMembers.Contains(user))
                        {
                            currentMembers.Add(user);
                        }
                        chatMessageEntryViewModel.AvatarImage = user.Avatar;
                        chatMessageEntryViewModel.Nickname = user.Nickname;
                    }
                }
                else
                {
                    // Own messages use the avatar loaded when the chat was opened and the nickname
                    // from runtimeData.
                    chatMessageEntryViewModel.AvatarImage = currentUserAvatar;
                    chatMessageEntryViewModel.Nickname = runtimeData.User.Nickname;
                }
            }

            // Messages reaching this method come from the service, so they are marked as sent.
            // Local entries from addMessageToView depend on a server id instead.
            chatMessageEntryViewModel.IsSendedSuccessful = true; // Message loaded from Service
            addMessageToCollection(chatMessageEntryViewModel);
        }

        /// <summary>
        /// Appends only and never sorts. A date separator is added first when no entry in the
        /// collection, separators included, falls on the same calendar day. For example, with
        /// entries from day 3 only, a message from day 4 adds a separator for day 4 and then the
        /// message. An empty collection always gets a separator first.
        /// </summary>
        private void addMessageToCollection(ChatMessageEntryViewModel message)
        {
            if (MessageCollection.All(m => m.Timestamp.Date != message.Timestamp.Date))
            {
                MessageCollection.Add(new ChatMessageEntryViewModel(messageHandler, runtimeData)
                {
                    Timestamp = message.Timestamp.Date,
                    IsDateSeparator = true
                });
            }

            MessageCollection.Add(message);
        }

        /// <summary>
        /// Get user from the user cache or load from the server if user was not cached
        /// </summary>
        /// <param name="userId">unique user identifier</param>
        /// <returns>requested user instance</returns>
        private async Task<MessagingUser> getUserAsync(Guid userId)
        {
            // Returns null if loading fails. Only a result with status Ok is put into the shared
            // runtimeData.MessagingUsers cache, and only if the key isn't there yet.
            MessagingUser retVal = null;

            // Returns the cached user when there is one. Otherwise it loads the user and avatar
            // from the server. Any failure is reported and gives null.
            try
            {
                // lookup in the cache
                if (runtimeData.MessagingUsers.ContainsKey(userId))
                {
                    // ContainsKey is checked before TryGetValue, so two lookups are made. A hit
                    // leaves retVal set and skips the server call.
                    if (runtimeData.MessagingUsers.TryGetValue(userId, out MessagingUser user))
                    {   // User was found in cache use them
                        retVal = user;
                    }
                }

                if (retVal == null)
                {
                    // user is not available in cache, load it from the server
                    GetMessagingUserResult result = new GetMessagingUserResult();
                    try
                    {
                        result = await messageData.GetMessagingUserAsync(userId);
                        // The avatar is attached to the loaded user before it is cached, so later
                        // cache hits already carry it.
                        result.MessagingUser.Avatar = await getAvatarImageAsync(result.MessagingUser.Uid);
                        retVal = result.MessagingUser;
                    }
                    catch (Exception ex)
                    {
                        messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetMessagingUserCommand);
                    }
                    // Only a successful result is cached. The key is checked again because another
                    // awaited lookup may have added the same user in the meantime.
                    if (result.Status == GetMessagingUserResultCode.GetMessagingUserSuccessful)
                    {
                        if (!runtimeData.MessagingUsers.ContainsKey(userId))
                            runtimeData.MessagingUsers.Add(userId, retVal);
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner try, such as those from the cache access, and
                // returns null after reporting them.
                messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetMessagingUserCommand);
                return null;
            }
        }

        /// <summary>
        /// The two checks are independent, so one event can update both the partner state and the
        /// company state. That happens when the partner is the other company itself.
        /// </summary>
        private void refreshOnlineState(Guid userOrCompanyId, OnlineStates state)
        {
            if (userOrCompanyId == conversationPartnerId)
            {
                // refresh the online state to the current conversation partner
                setOnlineState(state);
            }

            if (currentChat != null)
            {
                // Matches the id of the other company only. For example, if the user's company is
                // the contractor, only events for the purchaser's uid change CompanyOnlineState.
                if (((currentChat.ConnectedOrder.Purchaser.Uid != runtimeData.User.Company.Uid) && (userOrCompanyId == currentChat.ConnectedOrder.Purchaser.Uid)) ||
                    ((currentChat.ConnectedOrder.Purchaser.Uid == runtimeData.User.Company.Uid) && (userOrCompanyId == currentChat.ConnectedOrder.Contractor.Uid)))
                {
                    // refresh online state fore the other company
                    CompanyOnlineState = state;
                }
            }
        }

        /// <summary>
        /// Uses the singular label only for exactly one member. Zero and larger counts use the
        /// plural label, for example "plural label (2)".
        /// </summary>
        private void setMemberInfo()
        {
            int memberCount = currentMembers.Count;
            SiEStringResource memberText = currentMembers.Count == 1 ? SiEStringResource.ChatMember : SiEStringResource.ChatMembers;
            MembersInfo = string.Format("{0} ({1})", getResourceString(memberText), memberCount);
        }

        /// <summary>
        /// Offers only the local file's extension. For a local file "a.pdf" the filter is
        /// "*.pdf|*.pdf". A local file name without an extension gives "*|*", and an empty name
        /// keeps "*.*|*.*".
        /// </summary>
        private string getFilterForFile(File file)
        {
            string filter = "*.*|*.*";
            if (!string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                string extension = Path.GetExtension(file.LocalFileName);
                filter = string.Format("*{0}|*{0}", extension);
            }
            return filter;
        }

        /// <summary>
        /// Reacts only to EnvironmentData changes. The work is queued on a pool thread and then
        /// sent to this object's dispatcher, because the dependency properties may only be set on
        /// their owner thread.
        /// </summary>
        protected override void runtimeDataPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "EnvironmentData")
            {
                Task.Run(() =>
                {
                    Dispatcher?.Invoke(() =>
                    {
                        // Updates the culture and formats the two order-user texts again, so they
                        // show in the new language. Nothing is formatted when no order is loaded.
                        CurrentCulture = runtimeData.EnvironmentData.Culture;
                        if (Order != null)
                        {
                            ByCreatingUser = string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ByCreatingUser), Order.CreatingUserFullName);
                            ByChangeStateUser = string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ByCreatingUser), Order.StateChangeUserFullName);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Requests a 50 by 50 thumbnail in the Metro style and 44 by 44 otherwise, passing the
        /// Metro flag as well. When the download fails, the non-Metro style gets a placeholder
        /// image, and the Metro style gets null.
        /// </summary>
        protected virtual async Task<BitmapImage> getAvatarImageAsync(Guid userGuid)
        {
            BitmapImage retVal = null;
            try
            {
                retVal = await fileTransferData.DownloadAvatarThumbnailAsync(userGuid, (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Metro) ? 50 : 44, (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Metro) ? 50 : 44, LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Metro);
            }
            catch
            {
                if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.Metro)
                {
                    // load not existing avatar (image is padded)
                    retVal = PortalClientResourceManager.Instance.GetResourceImage(ImageResource.PortalChat_AvatarMale);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns Unknown unless the call succeeds with the successful status. Exceptions are
        /// reported, not rethrown.
        /// </summary>
        protected virtual async Task<OnlineStates> getCompanyOnlineStateAsync(Guid companyId)
        {
            OnlineStates retVal = OnlineStates.Unknown;
            GetOnlineStateResult result = new GetOnlineStateResult();
            try
            {
                result = await messageData.GetCompanyOnlineStateAsync(companyId);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetCompanyOnlineStateCommand);
            }
            if (result.Status == GetOnlineStateResultCode.GetOnlineStateSuccessful)
            {
                retVal = result.OnlineState;
            }
            return retVal;
        }

        /// <summary>
        /// Find the last person who wrote in the current chat differing from the current user
        /// </summary>
        protected virtual async Task setConversationPartnerAsync()
        {
            // Does nothing when no chat is loaded. The partner is either the sender of the latest
            // received message or, when there is none, the other company of the order.
            if (currentChat != null)
            {
                // Received messages are those from any sender other than the current user, with
                // notifications left out.
                List<ChatMessage> receivedMessages = currentChat.Messages.Where(m => !m.SenderUid.Equals(CurrentUser.Uid) && !m.IsNotification).ToList();

                // Counts the members gathered by fillChat or by earlier incoming messages.
                setMemberInfo();

                // The company header always shows the other company, whether or not a user partner
                // is found below.
                if (currentChat.ConnectedOrder.Purchaser.Uid != runtimeData.User.Company.Uid)
                {
                    ConversationPartnerCompany = currentChat.ConnectedOrder.Purchaser.Name;
                    CompanyOnlineState = await getCompanyOnlineStateAsync(currentChat.ConnectedOrder.Purchaser.Uid);
                }
                else
                {
                    ConversationPartnerCompany = currentChat.ConnectedOrder.Contractor.Name;
                    OnlineStates companyOnlineState = await getCompanyOnlineStateAsync(currentChat.ConnectedOrder.Contractor.Uid);
                    CompanyOnlineState = companyOnlineState;
                }

                // With no received messages the partner is the other company. Its id is stored in
                // conversationPartnerId, so later company online events and the reconnect path can
                // match it.
                if (receivedMessages.Count == 0)
                {
                    // if there are no messages yet -> the conversation partner has to be the other company
                    if (currentChat.ConnectedOrder.Purchaser.Uid != runtimeData.User.Company.Uid)
                    {
                        ConversationPartner = currentChat.ConnectedOrder.Purchaser.Name;
                        conversationPartnerId = currentChat.ConnectedOrder.Purchaser.Uid;
                    }
                    else
                    {
                        ConversationPartner = currentChat.ConnectedOrder.Contractor.Name;
                        conversationPartnerId = currentChat.ConnectedOrder.Contractor.Uid;
                    }

                    ConversationPartnerIsCompany = true;

                    // In the Metro style no company image is set. Other styles show a generic
                    // company image.
                    AvatarImage = (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Metro) ? null
                        // Lade das Firmen-Bild
                        : PortalClientResourceManager.Instance.GetResourceImage(ImageResource.PortalChat_AvatarCompany);
                    OnlineStates loadingState = await getCompanyOnlineStateAsync(conversationPartnerId);
                    setOnlineState(loadingState);
                }
                else
                {
                    // Sorting by CreationDate and taking the last entry gives the newest received
                    // message. Its sender becomes the partner.
                    ChatMessage lastMessage = receivedMessages.OrderBy(m => m.CreationDate).Last();
                    await setConversationPartnerByUidAsync(lastMessage.SenderUid);
                }
            }
        }

        /// <summary>
        /// While the callback connection is closed, any reported state is shown as Unknown.
        /// callbackConnectionStateChanged reapplies the real state when the connection opens again.
        /// </summary>
        protected virtual void setOnlineState(OnlineStates state)
        {
            if (!callbackConnectionOpened)
            {
                // If callback-service is not available the onlinestate should be displayed the ame way as if the userstate is not available.
                OnlineState = OnlineStates.Unknown;
                return;
            }

            OnlineState = state;
        }

        /// <summary>
        /// Virtual, so derived classes can replace the resource lookup.
        /// </summary>
        protected virtual string getResourceString(PortalClientResourceManager.SiEStringResource resource)
        {
            return PortalClientResourceManager.Instance.GetResourceString(resource);
        }

        /// <summary>
        /// Adds a locally created entry, or updates the preview of an existing one. New entries
        /// always carry the current user's nickname and avatar, even for notices such as the
        /// send-failure text. An empty messageId marks the entry as not yet sent. For example,
        /// sendFileAsync passes Guid.Empty and a new client id, so the entry shows as pending until
        /// SendMessageSuccess matches it.
        /// </summary>
        protected virtual async Task addMessageToView(Guid messageId, Guid clientIdentificationId, string text, bool isOwnMessage, bool hasImageAttached, File previewImage,
            bool isNotification, DateTime msgdate, string msgSender, string msgReceiver)
        {
            if (previewImage == null && hasImageAttached)
                messageHandler.LogWarn(String.Format("Error: Image is missing, Message: {0}", messageId));

            // A new entry needs neither id to be present already. Because Guid.Empty never
            // matches, entries with both ids empty are always added.
            if (!messageIdExists(messageId) && !clientIdentificationIdExists(clientIdentificationId))
            {
                bool isSended = messageId != Guid.Empty;
                ChatMessageEntryViewModel chatMessageEntry = new ChatMessageEntryViewModel(messageHandler, runtimeData)
                {
                    HasImageAttached = hasImageAttached,
                    IsOwnMessage = isOwnMessage,
                    MessageString = text,
                    Nickname = runtimeData.User.Nickname,
                    AvatarImage = currentUserAvatar,
                    AddedFile = previewImage,
                    IsNotification = isNotification,
                    Timestamp = msgdate,
                    Id = messageId,
                    ClientIdentificationId = clientIdentificationId,
                    IsSendedSuccessful = isSended
                };
                addMessageToCollection(chatMessageEntry);
                SelectedChat = chatMessageEntry;
            }
            else
            {
                // For an existing entry, only an attached preview is applied, to every entry whose
                // Id equals messageId.
                if (hasImageAttached && previewImage != null)
                {
                    lock (messageCollectionLockObject)
                    {
                        foreach (ChatMessageEntryViewModel chatMessageEntry in MessageCollection)
                        {
                            if (messageId == chatMessageEntry.Id)
                            {
                                chatMessageEntry.HasImageAttached = true;
                                chatMessageEntry.AddedFile = previewImage;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On success, stores the partner's id, online state, Skype name and display name. The
        /// nickname is used, with a fallback to the user name when it is empty.
        /// </summary>
        protected virtual async Task setConversationPartnerByUidAsync(Guid conversationPartnerId)
        {
            GetMessagingUserResult userResult = new GetMessagingUserResult();
            try
            {
                // Exceptions are reported and leave the default result, so the block below is
                // skipped.
                userResult = await messageData.GetMessagingUserAsync(conversationPartnerId);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetMessagingUserCommand);
            }
            if (userResult.Status == GetMessagingUserResultCode.GetMessagingUserSuccessful)
            {
                lastConversationPartnerId = userResult.MessagingUser.Uid;
                lastOnlineState = userResult.MessagingUser.OnlineState;

                if (!String.IsNullOrWhiteSpace(userResult.MessagingUser.Skypename))
                {
                    partnerSkypeName = userResult.MessagingUser.Skypename;
                }
                else
                {
                    partnerSkypeName = null;
                }
                if (string.IsNullOrEmpty(userResult.MessagingUser.Nickname))
                {
                    ConversationPartner = userResult.MessagingUser.Username;
                    this.conversationPartnerId = userResult.MessagingUser.Uid;
                }
                else
                {
                    ConversationPartner = userResult.MessagingUser.Nickname;
                    this.conversationPartnerId = userResult.MessagingUser.Uid;
                }

                ConversationPartnerIsCompany = false;
            }
            // Runs even when loading failed. It then reapplies the avatar and online state of the
            // partner loaded before.
            AvatarImage = await getAvatarImageAsync(lastConversationPartnerId);
            setOnlineState(lastOnlineState);
        }

        protected virtual async Task setChatReadAsync(Chat chat, bool openChatFromList = false)
        {
            // A chat opened from the list counts as visible. Otherwise the visibility is computed
            // when this runs.
            currentVisibilityMode = openChatFromList ? VisibilityMode.Visible : getCurrentVisibilityMode();
            if (GetVisibleView != null)
            {
                // Marks the chat as read only while the edit view is the visible chat view and the
                // view itself is visible.
                if ((GetVisibleView() == ChatViews.Edit) && (currentVisibilityMode == VisibilityMode.Visible))
                {
                    SetChatReadStateResult resultChat = new SetChatReadStateResult();
                    try
                    {
                        resultChat = await messageData.SetUserHasSeenChatAsync(chat.Uid);
                        // The local flag and MarkChatAsRead are set as soon as the call returns,
                        // before its status is checked. A reported failure is only logged below.
                        chat.UserHasSeenChat = true;

                        if (MarkChatAsRead != null)
                        {
                            MarkChatAsRead(chat.Uid);
                        }
                    }
                    catch (Exception ex)
                    {
                        messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsSetUserHasSeenChatCommand);
                    }
                    if (resultChat.Status == SetChatReadStateResultCode.SetChatReadStateSuccessful)
                    {
                        // Only the Metro style shows ChatListInfo counts, so only it refreshes
                        // them after a successful read.
                        if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Metro)
                        {
                            await setChatListInfoAsync();
                        }
                    }
                    else
                    {
                        messageHandler.LogWarn(String.Format("SetUserHasSeen fehlgeschlagen für Chat mit ID {0} und Status {1}", chat.Uid, resultChat.Status.ToString()));
                    }

                }
            }
        }

        /// <summary>
        /// Converts a UTC time into the given zone. An unknown, null or invalid zone id falls back
        /// to a zero-offset zone and gives the UTC time itself. Any other failure gives
        /// DateTime.MinValue.
        /// </summary>
        protected DateTime convertUtcToTimezoneDateTime(DateTime inputDateTime, string destinationTimezoneId)
        {
            DateTime retVal = DateTime.MinValue;
            // The kind is set to Unspecified because TimeZoneInfo.ConvertTimeFromUtc rejects input
            // whose kind is Local. The value is then treated as UTC.
            DateTime input = DateTime.SpecifyKind(inputDateTime, DateTimeKind.Unspecified);

            try
            {
                TimeZoneInfo destZoneInfo = null;
                try
                {
                    destZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(destinationTimezoneId);
                }
                catch (TimeZoneNotFoundException tzexp)
                {
                    messageHandler.LogErrorFormat("The time zone identifier specified by id was not found - ID: {0}, inputDateTime: {1}", LogHelper.Args(destinationTimezoneId, inputDateTime), tzexp);
                    destZoneInfo = TimeZoneInfo.CreateCustomTimeZone("FallBack UTC", new TimeSpan(0, 0, 0, 0, 0), "Fallback UTC", "Fallback UTC");
                }
                catch (ArgumentNullException argNullExp)
                {
                    messageHandler.LogErrorFormat("The time zone id or sourceTimeZone parameter is nothing. ID: {0}, inputDateTime: {1}", LogHelper.Args(destinationTimezoneId, inputDateTime), argNullExp);
                    destZoneInfo = TimeZoneInfo.CreateCustomTimeZone("FallBack UTC", new TimeSpan(0, 0, 0, 0, 0), "Fallback UTC", "Fallback UTC");
                }
                catch (InvalidTimeZoneException invalidTzExp)
                {
                    messageHandler.LogErrorFormat("The time zone identifier was found, but the registry data is corrupted. ID: {0}, inputDateTime: {1}", LogHelper.Args(destinationTimezoneId, inputDateTime), invalidTzExp);
                    destZoneInfo = TimeZoneInfo.CreateCustomTimeZone("FallBack UTC", new TimeSpan(0, 0, 0, 0, 0), "Fallback UTC", "Fallback UTC");
                }

                // For example, 12:00 with a zone one hour ahead of UTC at that moment gives 13:00.
                retVal = TimeZoneInfo.ConvertTimeFromUtc(input, destZoneInfo);
                messageHandler.LogDebug("ConvertUtcToTimezoneDateTime: inputDateTime: " + input.ToString() + " timezoneId: " + destinationTimezoneId + " outputDateTime: " + retVal.ToString());
            }
            catch (OutOfMemoryException outOfMemExp)
            {
                messageHandler.LogErrorFormat("The system does not have enough memory to hold information about the time zone. ID: {0}, inputDateTime: {1}", LogHelper.Args(destinationTimezoneId, inputDateTime), outOfMemExp);
            }
            catch (Exception genExp)
            {
                messageHandler.LogErrorFormat("ConvertUtcToTimeZoneDateTime throws Exception. ID: {0}, inputDateTime: {1}", LogHelper.Args(destinationTimezoneId, inputDateTime), genExp);
            }
            return retVal;
        }

        /// <summary>
        /// Prepares the file for upload and shows it in the view at once as an own, unsent message,
        /// with the typed text as caption. Then it hands the file to messageCenter.
        /// </summary>
        protected virtual async Task sendFileAsync(File file)
        {
            file.FilePath = file.LocalFileName;
            file.CurrentFileState = FileState.Uploading;
            file.FileType = FileType.AdditionalFile;

            // Create thumbnail synchronously
            fileTransferData.GetFileThumbnail(file, thumbnailWidth, thumbnailHeight);

            // The fresh client id is what SendMessageSuccess uses to find this pending entry,
            // since its Id is still empty.
            Guid clientIdentificationGuid = Guid.NewGuid();
            await addMessageToView(Guid.Empty, clientIdentificationGuid, InputText, true, true, file, false, convertUtcToTimezoneDateTime(DateTime.UtcNow, runtimeData.User.Timezone), String.Empty, String.Empty);
            // The text is kept before the input is cleared, so the upload carries the caption and
            // the user can type again during the upload.
            String text = InputText;
            InputText = String.Empty;
            await messageCenter.SendFileMessageAsync(clientIdentificationGuid, currentChat, text, file);
        }

        /// <summary>
        /// A file that already exists is overwritten once the dialog's prompt is confirmed. The
        /// filter only offers the extension of the local file name.
        /// </summary>
        protected virtual void saveFile(File file)
        {
            SaveFileDialog saveDialog = new SaveFileDialog { Filter = getFilterForFile(file), FileName = file.FileName };
            bool? saveDialogResult = saveDialog.ShowDialog();
            // ShowDialog returns null or false when the dialog is cancelled, and nothing is copied
            // in that case.
            if (saveDialogResult != null && (bool)saveDialogResult)
            {
                string filePath = saveDialog.FileName;
                // Copies from the downloaded local file, overwriting the chosen target.
                if (!string.IsNullOrWhiteSpace(filePath))
                    System.IO.File.Copy(file.LocalFileName, filePath, true);
            }
        }
        #endregion

        #region ICommand Stuff

        /// <summary>
        /// False for anything that is not a File, and for a file that is still downloading.
        /// </summary>
        public bool CanShowAdditionalFile(object parameter)
        {
            bool retVal = false;
            File file = parameter as File;
            if (file != null)
            {
                retVal = file.CurrentFileState != FileState.Downloading;
            }
            return retVal;
        }

        /// <summary>
        /// Cancels downloads which are running/waiting to be run.
        /// </summary>
        public void CancelFileDownloads()
        {
            // Cancels only entries that have an image attached and a file in the Downloading
            // state. The download methods treat the resulting TaskCanceledException as silent.
            lock (messageCollectionLockObject)
            {
                if (MessageCollection != null)
                {
                    foreach (ChatMessageEntryViewModel chatMessageEntry in MessageCollection)
                    {
                        if (chatMessageEntry.AddedFile != null && chatMessageEntry.HasImageAttached && chatMessageEntry.AddedFile.CurrentFileState == FileState.Downloading)
                        {
                            chatMessageEntry.AddedFile.CancellationTokenSource.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if the current chat is able to send a message.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>true, if its able to send a message</returns>
        public bool CanSendChat(object parameter)
        {
            // All five conditions must hold: text present, subscribers, chat loaded, no send
            // running and callback connection open.
            return (!string.IsNullOrWhiteSpace(InputText) && ChatHasSubscribers && IsChatLoaded && !messageSendingInProgress && callbackConnectionOpened);
        }

        /// <summary>
        /// This method returns true, if the current Chat is able to send Attachments.
        /// </summary>
        /// <param name="parameter">Not used</param>
        /// <returns>true, if the chat has subscribers, is loaded and the callback connection is open</returns>
        public bool CanAddFile(object parameter)
        {
            return (ChatHasSubscribers && IsChatLoaded && callbackConnectionOpened);
        }

        /// <summary>
        /// This method returns true, if the ShowOrder flag is true.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>value of ShowOrderEnabled flag</returns>
        public bool CanShowOrder(object parameter)
        {
            return showOrderEnabled;
        }

        /// <summary>
        /// This method returns true, if the chat is loaded.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>value of IsChatLoaded</returns>
        public bool CanShowMembers(object parameter)
        {
            return IsChatLoaded;
        }

        /// <summary>
        /// Check if skype feature is available.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>true, if the conversation partner has a skype name</returns>
        public bool CanUseSkype(object parameter)
        {
            // True only for a non-empty Skype name. setConversationPartnerByUidAsync stores null
            // for a blank one.
            return !string.IsNullOrEmpty(partnerSkypeName);
        }

        /// <summary>
        /// Check if the current chat is able to send a screenshot.
        /// </summary>
        /// <param name="parameter">Not used</param>
        /// <returns>true, if its able to send a screenshot</returns>
        public bool CanSendScreenshot(object parameter)
        {
            // Same as CanAddFile, with the extra rule that no send may be running.
            return (ChatHasSubscribers && IsChatLoaded && callbackConnectionOpened && !messageSendingInProgress);
        }
        #endregion

        #region ICommand-Methods

        /// <summary>
        /// This method starts the skype application with the current conversation partner skype name.
        /// </summary>
        /// <param name="chat">not used</param>
        public void OpenSkype(object chat)
        {
            // Failures are only logged with the Skype name, and the user sees nothing.
            try
            {
                skypeHelper.OpenSkype(partnerSkypeName);
            }
            catch
            {
                // skype could not be opened
                messageHandler.LogWarn(String.Format("Skype öffnen fehlgeschlagen für SkypeName {0}", partnerSkypeName));
            }
        }

        #endregion

        /// <summary>
        /// This method is called when the Show-Additional-File-Button is clicked.
        /// The additional file is downloaded and shown, unless another file is currently loading.
        /// </summary>
        /// <param name="parameter">the file to show; if null, the file of the selected message is used</param>
        /// <returns>An awaitable Task</returns>
        public virtual async Task ShowAdditionalFileAsync(object parameter)
        {
            // Without a File parameter, the selected message's file is used. Only one download
            // runs at a time across the whole collection: if any entry with an image is
            // downloading, the click is ignored.
            File file = parameter as File;
            if (file == null)
            {
                file = SelectedChat.AddedFile;
            }

            if (file != null)
            {
                bool isOtherFileLoading = false;
                lock (messageCollectionLockObject)
                {
                    foreach (ChatMessageEntryViewModel chatMessageEntry in MessageCollection)
                    {
                        if (chatMessageEntry.AddedFile != null && chatMessageEntry.HasImageAttached && chatMessageEntry.AddedFile.CurrentFileState == FileState.Downloading)
                        {
                            isOtherFileLoading = true;
                            break;
                        }
                    }
                }

                if (!isOtherFileLoading)
                {
                    try
                    {
                        // The state is set before the await, so a second click during the download
                        // sees this file as loading. That only holds for entries with an image
                        // attached.
                        file.CurrentFileState = FileState.Downloading;
                        await streamingFileTransferData.DownloadFileAsync(file);
                    }
                    catch (Exception exp)
                    {
                        // Cancellation through CancelFileDownloads is not reported. Other errors
                        // are reported.
                        if (exp.GetType() != typeof(TaskCanceledException))
                        {
                            messageHandler.HandleException(exp, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.ErrorShowingImage);
                        }
                    }

                    // The file is shown only when its state reads DownloadCompleted after the
                    // await. A cancelled or failed download is not shown.
                    if (file.CurrentFileState == FileState.DownloadCompleted)
                    {
                        showFile(file);
                    }
                }
            }
        }

        /// <summary>
        /// This method is called when the Save-Additional-File-Button is clicked.
        /// The additional file is downloaded and saved, unless another file is currently loading.
        /// </summary>
        /// <param name="parameter">the file to save; if null, the file of the selected message is used</param>
        /// <returns>An awaitable Task</returns>
        public virtual async Task SaveAdditionalFileAsync(object parameter)
        {
            // Follows the same download rules as ShowAdditionalFileAsync but ends in the save
            // dialog. Its error message uses the same resource as showing an image.
            File file = parameter as File;
            if (file == null)
            {
                file = SelectedChat.AddedFile;
            }

            if (file != null)
            {
                bool isOtherFileLoading = false;
                lock (messageCollectionLockObject)
                {
                    foreach (ChatMessageEntryViewModel chatMessageEntry in MessageCollection)
                    {
                        if (chatMessageEntry.AddedFile != null && chatMessageEntry.HasImageAttached && chatMessageEntry.AddedFile.CurrentFileState == FileState.Downloading)
                        {
                            isOtherFileLoading = true;
                            break;
                        }
                    }
                }

                if (!isOtherFileLoading)
                {
                    try
                    {
                        file.CurrentFileState = FileState.Downloading;
                        await streamingFileTransferData.DownloadFileAsync(file);
                    }
                    catch (Exception exp)
                    {
                        if (exp.GetType() != typeof(TaskCanceledException))
                        {
                            messageHandler.HandleException(exp, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.ErrorShowingImage);
                        }
                    }

                    if (file.CurrentFileState == FileState.DownloadCompleted)
                    {
                        saveFile(file);
                    }
                }
            }
        }

        /// <summary>
        /// This method opens the order details of the current order.
        /// </summary>
        /// <param name="chat">not used</param>
        public async Task ShowOrderAsync(object chat)
        {
            // Reloads the order from the server, so the opened order and the chat's connected
            // order are current. With no order id, the user gets a warning box and a log entry.
            if (CurrentOrderId != Guid.Empty)
            {
                GetOrderResult result = new GetOrderResult();
                try
                {
                    result = await orderData.GetOrderAsync(CurrentOrderId);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetOrderCommand);
                }
                if (result.Status == GetOrderResultCode.GetOrderSuccessful && result.Order != null)
                {
                    if (currentChat != null)
                    {
                        currentChat.ConnectedOrder = result.Order;
                    }
                    // The order is opened only after a successful load with a non-null order.
                    await requestStateMachineActionAsync(StateMachineActionRequest.OpenOrderInClient, result.Order);
                }
            }
            else
            {
                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ViewStateChanging), PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ProblemGettingOrder),
                    PortalMessageBoxType.eMBT_IconWarning);
                messageHandler.LogWarn("Problem occured with event for opening order from chat");
            }
        }

        /// <summary>
        /// Uses the current chat's connected order, whatever parameter the command passes.
        /// </summary>
        public void OpenChat(object chat)
        {
            if (OpenChatDetails != null)
            {
                OpenChatDetails(currentChat.ConnectedOrder);
                ChatHasInitialFocus = true;
            }
        }

        /// <summary>
        /// Raises the overview navigation without awaiting it. It then resets the first-message
        /// flag, cancels running downloads and stops any fillChat still in progress.
        /// </summary>
        public void BackToOverview(object order)
        {
            if (ShowChatOverview != null)
            {
                ShowChatOverview(CurrentCallerChatView, chatWithFirstMessageOfUser);
                chatWithFirstMessageOfUser = false;
                CancelFileDownloads();
                cancelMessageLoading = true;
            }
        }

        public void ShowMembers(object chat)
        {
            ShowChatMembers?.Invoke(currentChat, currentMembers, CurrentCallerChatView);
        }

        /// <summary>
        /// Asks for confirmation first. Then it asks the service to set the chat history with true
        /// for this chat, and on success returns to the chat list.
        /// </summary>
        public async Task DeleteChatAsync(object chat)
        {
            if (messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ViewStateChanging),
                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DeleteChatQuestionText)))
            {
                SetChatHistoryResult result = new SetChatHistoryResult();
                try
                {
                    result = await messageData.SetChatHistoryAsync(true, currentChat.Uid);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsSetChatHistoryCommand);
                }
                if (result.Status == SetChatHistoryResultCode.SetChatHistorySuccessful)
                {
                    if (ShowChatOverview != null)
                    {
                        await ShowChatOverview(ChatViews.ChatList, false);
                    }
                }
            }
        }

        /// <summary>
        /// Blocks further sends and typing while it runs. The flags are restored after the try
        /// block in every case, since the catch does not rethrow.
        /// </summary>
        public async Task SendChatAsync(object chat)
        {
            messageSendingInProgress = true;
            CanType = false;

            try
            {
                if (currentChat != null && !String.IsNullOrWhiteSpace(InputText))
                {
                    // send the message
                    Guid messageGuid = Guid.NewGuid();
                    // Counts as the user's first message when no earlier message in the chat has
                    // the user as sender. For example, a chat with two messages from others leaves
                    // it true.
                    chatWithFirstMessageOfUser = true;
                    foreach (ChatMessage msg in currentChat.Messages)
                    {
                        if (msg.SenderUid == runtimeData.User.Uid)
                        {
                            chatWithFirstMessageOfUser = false;
                        }
                    }
                    SendMessageResult result = await messageCenter.SendMessageAsync(messageGuid, currentChat, InputText);

                    // ConnectionClosed is shown like a success: the text is added with the ids
                    // from the result, and the input is cleared. It is not reported as a failure.
                    if (result.Status == SendMessageResultCode.SendMessageSuccessful || result.Status == SendMessageResultCode.ConnectionClosed)
                    {
                        await addMessageToView(result.MessageUid, result.ClientIdentificationId, InputText, true, false, null, false, result.CreationDate, string.Empty, string.Empty);
                        InputText = string.Empty;
                    }
                    else
                    {
                        // Other failures add a notice entry with the failure text, not marked as
                        // own. The input text is kept, so the user can retry.
                        await addMessageToView(Guid.Empty, Guid.Empty, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.SendMessageFailed), false, false, null, true, convertUtcToTimezoneDateTime(DateTime.UtcNow, runtimeData.User.Timezone), String.Empty, String.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsSendMessageCommand);
            }

            messageSendingInProgress = false;
            CanType = true;
        }

        /// <summary>
        /// This method refreshes the ConversationPartner-field every time a new message is selected.
        /// </summary>
        /// <param name="parameter">the selected chat message entry</param>
        public async Task RefreshConversationPartnerAsync(object parameter)
        {
            // Only acts once the chat is loaded and the parameter is a message entry. Own messages
            // and notifications do not change the partner.
            if (IsChatLoaded && parameter != null && parameter is ChatMessageEntryViewModel)
            {
                ChatMessageEntryViewModel chatMessageEntryViewModel = (ChatMessageEntryViewModel)parameter;
                if (!chatMessageEntryViewModel.IsNotification && !chatMessageEntryViewModel.IsOwnMessage)
                {
                    await setConversationPartnerByUidAsync(chatMessageEntryViewModel.SenderUid);
                }
            }
        }

        /// <summary>
        /// Must run before loading or receiving messages, because ownership and notification checks
        /// compare against CurrentUser.Uid.
        /// </summary>
        public void Init(MessagingUser user, bool doShowEdit, ChatModes chatMode)
        {
            CurrentUser = user;
            DoShowEdit = doShowEdit;
            ChatMode = chatMode;
        }

        /// <summary>
        /// Matches the pending entry by server id or by client id. It fills the Id only where it is
        /// still empty, takes the server's creation time, marks any file as fully transferred and
        /// flags the entry as sent. For example, a file entry added with Id Guid.Empty is found by
        /// its client id and gets its Id here.
        /// </summary>
        public void SendMessageSuccess(Guid messageId, Guid clientIdentificationId, DateTime creationDate)
        {
            lock (messageCollectionLockObject)
            {
                foreach (ChatMessageEntryViewModel chatMessageEntry in MessageCollection)
                {
                    if (chatMessageEntry.Id == messageId || chatMessageEntry.ClientIdentificationId == clientIdentificationId)
                    {
                        if (chatMessageEntry.Id == Guid.Empty)
                        {
                            chatMessageEntry.Id = messageId;
                        }
                        chatMessageEntry.Timestamp = creationDate;
                        if (chatMessageEntry.AddedFile != null)
                        {
                            chatMessageEntry.AddedFile.TransferProgress = 100;
                            chatMessageEntry.AddedFile.CurrentFileState = FileState.None;
                        }
                        chatMessageEntry.IsSendedSuccessful = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called whenever a chat needs to be loaded.
        /// </summary>
        /// <param name="orderId">Id of the order of the chat to be opened or Guid.Empty if no chat for an order should be opened</param>
        /// <param name="callerChatView">The ChatViews-Element, which calls the next view</param>
        /// <param name="isReceiverChat">true, if the chatlistview is the receivereditview else false</param>
        public virtual async Task OpenChatByOrderAsync(Guid orderId, ChatViews callerChatView, bool isReceiverChat)
        {
            // Resets the view: the chat counts as not loaded, downloads are cancelled, the Skype
            // name and avatar are cleared, the own avatar is loaded again and the collection is
            // emptied. This happens before any server call.
            CurrentCallerChatView = callerChatView;
            this.isReceiverChat = isReceiverChat;
            IsChatLoaded = false;
            cancelMessageLoading = false;
            CancelFileDownloads();
            partnerSkypeName = String.Empty;
            AvatarImage = null;
            currentUserAvatar = await getAvatarImageAsync(runtimeData.User.Uid);
            lock (messageCollectionLockObject)
            {
                MessageCollection.Clear();
            }
            ChatHasSubscribers = false;

            // With Guid.Empty as order id, no chat is fetched, and only the partner is determined
            // again from whatever currentChat is still set.
            if (orderId != Guid.Empty)
            {
                CurrentOrderId = orderId;
                UpdateShowOrderEnabled(getCurrentShowOrderEnabledFlag());

                GetChatResult result = new GetChatResult();
                try
                {
                    result = await messageData.GetChatByOrderAsync(orderId);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.ViewStateChanging, SiEStringResource.WsGetChatByOrderCommand);
                }

                // Only this status marks the chat as having subscribers, which sending and
                // attaching require.
                if (result.Status == GetChatResultCode.InitiateChatSuccessful)
                {
                    ChatHasSubscribers = true;

                    currentChat = result.Chat;

                    Order = currentChat.ConnectedOrder;
                    // For an anonymized patient the name shown is replaced by "-".
                    Order.PatientName = Order.Patient.IsAnonymized ? "-" : Order.PatientName;
                    ByCreatingUser = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ByCreatingUser), Order.CreatingUserFullName);
                    ByChangeStateUser = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ByCreatingUser), Order.StateChangeUserFullName);
                    ChosenOrderNumber = currentChat.ConnectedOrder.OrderNumber;

                    // This order matters: fillChat builds currentMembers,
                    // setConversationPartnerAsync counts them, and then the chat is marked as read
                    // as if opened from the list.
                    await fillChat(result.Chat);

                    await setConversationPartnerAsync();

                    await setChatReadAsync(result.Chat, true);
                }
                else if (result.Status == GetChatResultCode.NoChatFound)
                {
                    currentChat = result.Chat;

                    Order = currentChat.ConnectedOrder;
                    Order.PatientName = Order.Patient.IsAnonymized ? "-" : Order.PatientName;
                    ByCreatingUser = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ByCreatingUser), Order.CreatingUserFullName);
                    ByChangeStateUser = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ByCreatingUser), Order.StateChangeUserFullName);
                    ChosenOrderNumber = result.Chat.ConnectedOrder.OrderNumber;

                    await setConversationPartnerAsync();

                    await addMessageToView(Guid.Empty, Guid.Empty, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NoChatExists), false, false, null, true, DateTime.Now, String.Empty, String.Empty);
                }
            }
            else
            {
                await setConversationPartnerAsync();
            }

            // Toggling forces a change notification, so focus is requested again even if the value
            // was already true.
            ChatHasInitialFocus = false;
            ChatHasInitialFocus = true;
            // select last message in chat
            lock (messageCollectionLockObject)
            {
                // Selects the entry with the latest timestamp. In an empty collection the
                // selection is left unchanged.
                if (MessageCollection.Count > 0)
                    SelectedChat = MessageCollection.OrderBy(c => c.Timestamp).Last();
            }

            // Set last, so commands unlock only after messages, partner and read state are in
            // place.
            IsChatLoaded = true;
        }

        /// <summary>
        /// New message received
        /// </summary>
        public async Task MessageReceivedAsync(ChatMessage receivedMessage, MessagingUser user, Order order, bool hasImageAttached, File chatFile)
        {
            // Only messages for the order shown in this view are added. Duplicates are skipped,
            // but the partner update below still runs for them.
            if (order != null)
            {
                if (CurrentOrderId == receivedMessage.ConnectedOrderUid)
                {
                    if (!messageExists(receivedMessage))
                    {
                        await addChatMessageAsync(receivedMessage);

                        // Selects the newest entry by timestamp, which need not be the one just
                        // added.
                        SelectedChat = MessageCollection.OrderBy(c => c.Timestamp).LastOrDefault();

                        // setChatReadAsync checks visibility itself, so a message arriving while
                        // the view is hidden stays unread.
                        await setChatReadAsync(currentChat);
                    }
                    if (!receivedMessage.IsNotification && receivedMessage.SenderUid != CurrentUser.Uid)
                    {
                        await setConversationPartnerByUidAsync(receivedMessage.SenderUid);
                    }
                }
            }
            // In the Metro style the counts are refreshed for every incoming message, including
            // those for other orders.
            if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Metro)
            {
                await setChatListInfoAsync();
                setMemberInfo();
            }
        }

        /// <summary>
        /// This method opens a dialog in which additional files can be select.
        /// </summary>
        /// <param name="chat">Not used</param>
        /// <returns>An awaitable task</returns>
        public async Task AddFileAsync(object chat)
        {
            // A null result means no file was chosen, and nothing is sent.
            File file = fileTransferData.CreateAdditionalChatFile();
            if (file != null)
            {
                await sendFileAsync(file);
            }
        }

        /// <summary>
        /// Method, which should be called before the Instance of this class will be destroyed.
        /// </summary>
        public void CleanUp()
        {
            // Unsubscribe from events-
            messageCenter.OnlineStateChanged -= refreshOnlineState;
            messageCenter.CompanyOnlineStateChanged -= refreshOnlineState;
            messageCenter.CallbackConnectionStateChanged -= callbackConnectionStateChanged;
            messageCenter.MessageReceived -= MessageReceivedAsync;

            // After this, messageCenter is null, so sending and reconnect handling can no longer
            // be used on this instance.
            messageCenter = null;
            lock (messageCollectionLockObject)
            {
                if (MessageCollection != null)
                {
                    foreach (ChatMessageEntryViewModel chatMessageEntry in MessageCollection)
                    {
                        // Detaches the files from every entry before clearing the collection.
                        chatMessageEntry.AddedFile = null;
                    }
                    MessageCollection.Clear();
                    MessageCollection = null;
                }
            }
            CancelFileDownloads();
        }

        /// <summary>
        /// Stores the new mode. Becoming visible with a chat loaded marks it as read, subject to
        /// the checks in setChatReadAsync.
        /// </summary>
        public async Task VisibilityChangedAsync(VisibilityMode newVisibilityMode)
        {
            currentVisibilityMode = newVisibilityMode;
            if (currentVisibilityMode == VisibilityMode.Visible)
            {
                if (currentChat != null)
                {
                    await setChatReadAsync(currentChat);
                }
            }
        }

        /// <summary>
        /// Takes a screenshot and sends it to the current conversation partner.
        /// </summary>
        /// <param name="parameter">Not used</param>
        /// <returns>An awaitable task</returns>
        public async Task SendScreenshotAsync(object parameter)
        {
            // Saves the screenshot as a PNG in the portal temp directory. The name carries the
            // local time to the second, so two screenshots within the same second share a name.
            string tempPortalUserDirectory = DirectoryHelper.GetPortalClientTempDirectory(runtimeData);
            string screenshotFileName = String.Format("Screenshot_{0}.png", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
            string screenshotFile = Path.Combine(tempPortalUserDirectory, screenshotFileName);
            // When SaveScreenshot reports failure, nothing is sent. Otherwise the file goes
            // through the same path as an attached file, with the input text as caption.
            if (screenshotHelper.SaveScreenshot(screenshotFile))
            {
                File file = new File(screenshotFileName, screenshotFile);
                await sendFileAsync(file);
            }
        }
    }
}
