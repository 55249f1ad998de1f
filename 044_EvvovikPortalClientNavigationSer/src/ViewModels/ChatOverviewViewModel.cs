/*
 * Coordinates the chat window. The constructor resolves two list view models, the editor,
 * notifications, history and settings from the Unity container. Init wires them up and loads the
 * chat list. Each list gets a ShowChatEdit delegate that leads to openChatEditAsync, which
 * switches ActiveView to the editor and tells it which page the chat came from. Page switches
 * disable the toggle buttons, and the page's loader re-enables them through EnableToggleButtons.
 * Init has to run before chats are opened or lists reloaded, because it sets the delegates, the
 * mode and CurrentUser.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The chat window: it holds the chat list, the lab's chat list, the editor, the notifications,
    /// the history and the settings, switches between them, and floats where it was left.
    /// </summary>
    public class ChatOverviewViewModel : ChatViewModelBase, IChatOverviewViewModel
    {
        /// <summary>
        /// ActiveView is the page shown and ActiveButton is the highlighted toggle. Opening the
        /// editor changes only ActiveView, so the toggle of the page the chat came from stays
        /// highlighted.
        /// </summary>
        public static readonly DependencyProperty ActiveViewProperty =
            DependencyProperty.Register("ActiveView", typeof(ChatViews), typeof(ChatOverviewViewModel), new PropertyMetadata(ChatViews.None));

        public static readonly DependencyProperty ActiveButtonProperty =
            DependencyProperty.Register("ActiveButton", typeof(ChatViews), typeof(ChatOverviewViewModel), new PropertyMetadata(ChatViews.None));

        /// <summary>
        /// Feeds CanExecute of both page commands; true by default.
        /// </summary>
        public static readonly DependencyProperty AreTogglebuttonsEnabledProperty =
            DependencyProperty.Register("AreTogglebuttonsEnabled", typeof(bool), typeof(ChatOverviewViewModel), new PropertyMetadata(true));

        /// <summary>
        /// The two counts are written by the list loaders from the server's total count.
        /// </summary>
        public static readonly DependencyProperty ChatOrdersCountProperty =
            DependencyProperty.Register("ChatOrdersCount", typeof(int), typeof(ChatOverviewViewModel), new PropertyMetadata(0));

        public static readonly DependencyProperty ChatLabOrdersCountProperty =
            DependencyProperty.Register("ChatLabOrdersCount", typeof(int), typeof(ChatOverviewViewModel), new PropertyMetadata(0));

        public static readonly DependencyProperty ChatControlHeaderProperty =
            DependencyProperty.Register("ChatControlHeader", typeof(string), typeof(ChatOverviewViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Both stay null until Init passes values or the floating helper computes them.
        /// </summary>
        public static readonly DependencyProperty FloatingLocationProperty =
            DependencyProperty.Register("FloatingLocation", typeof(Point?), typeof(ChatOverviewViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty FloatingSizeProperty =
            DependencyProperty.Register("FloatingSize", typeof(Size?), typeof(ChatOverviewViewModel), new PropertyMetadata(null));

        private readonly IFloatingControlHelper floatingControlHelper;
        private ICommand changeChatGridPageCommand;
        private ICommand changeChatToLabPageCommand;

        /// <summary>
        /// The chat list and the lab list are resolved from the same interface and are told apart
        /// only by the loader called on each.
        /// </summary>
        public ChatOverviewViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer,
            IFloatingControlHelper floatingControlHelper) : base(runtimeData, messageHandler)
        {
            this.floatingControlHelper = floatingControlHelper;
            ChatListViewModel = unityContainer.Resolve<IChatListViewModel>();
            ChatLabViewModel = unityContainer.Resolve<IChatListViewModel>();
            ChatEditViewModel = unityContainer.Resolve<IChatEditViewModel>();
            ChatNotificationsViewModel = unityContainer.Resolve<IChatNotificationsViewModel>();
            ChatHistoryViewModel = unityContainer.Resolve<IChatHistoryViewModel>();
            ChatSettingsViewModel = unityContainer.Resolve<IChatSettingsViewModel>();
        }

        public ChatViews ActiveView
        {
            get => (ChatViews)GetValue(ActiveViewProperty);
            set => SetValue(ActiveViewProperty, value);
        }

        public ChatViews ActiveButton
        {
            get => (ChatViews)GetValue(ActiveButtonProperty);
            set => SetValue(ActiveButtonProperty, value);
        }

        public bool AreTogglebuttonsEnabled
        {
            get => (bool)GetValue(AreTogglebuttonsEnabledProperty);
            set => SetValue(AreTogglebuttonsEnabledProperty, value);
        }

        public int ChatOrdersCount
        {
            get => (int)GetValue(ChatOrdersCountProperty);
            set => SetValue(ChatOrdersCountProperty, value);
        }

        public int ChatLabOrdersCount
        {
            get => (int)GetValue(ChatLabOrdersCountProperty);
            set => SetValue(ChatLabOrdersCountProperty, value);
        }

        public string ChatControlHeader
        {
            get => (string)GetValue(ChatControlHeaderProperty);
            set => SetValue(ChatControlHeaderProperty, value);
        }

        public Point? FloatingLocation
        {
            get => (Point?)GetValue(FloatingLocationProperty);
            set => SetValue(FloatingLocationProperty, value);
        }

        public Size? FloatingSize
        {
            get => (Size?)GetValue(FloatingSizeProperty);
            set => SetValue(FloatingSizeProperty, value);
        }

        public bool DoShowLabNumbers { get; set; }

        public bool IsFloating { get; set; }

        public ChatModes ChatMode { get; set; }

        public IChatListViewModel ChatListViewModel { get; set; }

        public IChatEditViewModel ChatEditViewModel { get; set; }

        public IChatListViewModel ChatLabViewModel { get; set; }

        public IChatNotificationsViewModel ChatNotificationsViewModel { get; set; }

        public IChatHistoryViewModel ChatHistoryViewModel { get; set; }

        public IChatSettingsViewModel ChatSettingsViewModel { get; set; }

        /// <summary>
        /// CanExecute follows AreTogglebuttonsEnabled; EnableToggleButtons calls
        /// InvalidateRequerySuggested so bound buttons re-query it.
        /// </summary>
        public ICommand ChangeChatGridPageCommand => changeChatGridPageCommand ?? (changeChatGridPageCommand = new RelayCommand(ChangeChatGridPage, p => AreTogglebuttonsEnabled));

        public ICommand ChangeChatToLabPageCommand => changeChatToLabPageCommand ?? (changeChatToLabPageCommand = new RelayCommand(ChangeChatToReceiver, p => AreTogglebuttonsEnabled));

        /// <summary>
        /// The helper gets the current value, possibly null, and its result replaces it.
        /// </summary>
        public void SetFloatingLocation()
        {
            IsFloating = true;
            FloatingLocation = floatingControlHelper.GetFloatingLocation(FloatingLocation);
        }

        public void SetFloatingSize()
        {
            IsFloating = true;
            FloatingSize = floatingControlHelper.GetFloatingSize(FloatingSize);
        }

        /// <summary>
        /// Forwarded to the base, the editor and the notifications view.
        /// </summary>
        public override void UpdateShowOrderEnabled(bool showOrderEnabled)
        {
            base.UpdateShowOrderEnabled(showOrderEnabled);
            ChatEditViewModel.UpdateShowOrderEnabled(showOrderEnabled);
            ChatNotificationsViewModel.UpdateShowOrderEnabled(showOrderEnabled);
        }

        /// <summary>
        /// A no-op before Init, because CurrentUser is still null.
        /// </summary>
        public void SetOwnOnlineState(OnlineStates state)
        {
            if (CurrentUser != null)
            {
                CurrentUser.OnlineState = state;
                ChatSettingsViewModel.RefreshOnlineState(CurrentUser.Uid, state);
            }
        }

        /// <summary>
        /// Shows the page named by the parameter (a ChatViews value) and loads its list.
        /// </summary>
        public async void ChangeChatGridPage(object parameter)
        {
            // Parameters that are not a ChatViews value are ignored, and the buttons stay as they
            // were.
            if (!(parameter is ChatViews view))
            {
                return;
            }
            // Buttons stay disabled while the page loads; the loaders receive this overview and
            // re-enable them.
            EnableToggleButtons(false);
            ActiveView = view;
            ActiveButton = view;
            switch (view)
            {
                case ChatViews.ChatList:
                // ChatList and ChatDentist both load company chats for the role from runtimeData.
                case ChatViews.ChatDentist:
                    await ChatListViewModel.GetChatOrdersAsync(true, runtimeData.UserRole, this);
                    break;
                case ChatViews.ChatLab:
                    await ChatLabViewModel.GetChatLabOrdersAsync(true, this);
                    break;
                case ChatViews.Notification:
                    await ChatNotificationsViewModel.GetChatNotificationsAsync(true, this);
                    break;
                case ChatViews.History:
                    await ChatHistoryViewModel.GetChatHistoryAsync(true, this);
                    break;
                // Pages without a list, such as the editor or settings, re-enable the buttons at
                // once, because no loader will.
                default:
                    EnableToggleButtons(true);
                    break;
            }
        }

        /// <summary>
        /// Shows the chats of the orders that the lab received.
        /// </summary>
        public void ChangeChatToReceiver(object parameter)
        {
            // The parameter is ignored; the lab page is always shown.
            ChangeChatGridPage(ChatViews.ChatLab);
        }

        public async Task OpenChatAsync(object order)
        {
            // Only an Order opens a chat, with the current ActiveView as caller and not as a
            // receiver chat.
            if (order is Order o)
            {
                await ShowChatEdit(o.Uid);
            }
        }

        public void SendMessageSuccess(Guid messageId, Guid clientId, DateTime creationDate)
        {
            ChatEditViewModel.SendMessageSuccess(messageId, clientId, creationDate);
        }

        public void EnableToggleButtons(bool enabled)
        {
            AreTogglebuttonsEnabled = enabled;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Starts the chat for the user: every page learns the mode and the user, the editor opens
        /// the chats that the lists pick, and the chat list is shown first.
        /// </summary>
        public async Task Init(ChatModes chatMode, User user, Func<StateMachineActionRequest, object, Task> stateMachineActionRequest,
            Point? floatingLocation, Size? floatingSize)
        {
            ChatMode = chatMode;
            StateMachineActionRequested = stateMachineActionRequest;
            // A null argument keeps the location and size already held.
            FloatingLocation = floatingLocation ?? FloatingLocation;
            FloatingSize = floatingSize ?? FloatingSize;
            // A user that is not a MessagingUser is copied field by field into a new one; only the
            // listed properties carry over.
            CurrentUser = user as MessagingUser ?? new MessagingUser
            {
                Uid = user.Uid,
                Username = user.Username,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Company = user.Company,
                Skypename = user.Skypename,
            };
            // The editor gets the same state-machine callback before its Init.
            ChatEditViewModel.StateMachineActionRequested = stateMachineActionRequest;
            ChatEditViewModel.Init(CurrentUser, false, chatMode);
            ChatListViewModel.Init(chatMode, user.Uid);
            ChatLabViewModel.Init(chatMode, user.Uid);
            ChatHistoryViewModel.Init(chatMode, user.Uid);
            ChatSettingsViewModel.Init();
            // Each delegate tags the page it came from. History and notifications always open with
            // isReceiverChat false.
            ChatListViewModel.ShowChatEdit = (orderId, isReceiverChat) => openChatEditAsync(orderId, ChatViews.ChatList, isReceiverChat);
            ChatLabViewModel.ShowChatEdit = (orderId, isReceiverChat) => openChatEditAsync(orderId, ChatViews.ChatLab, isReceiverChat);
            ChatHistoryViewModel.ShowChatEdit = orderId => openChatEditAsync(orderId, ChatViews.History, false);
            ChatNotificationsViewModel.ShowChatEdit = orderId => openChatEditAsync(orderId, ChatViews.Notification, false);
            // The chat list is shown first and loaded as a reload; its loader re-enables the
            // toggle buttons.
            ActiveView = ChatViews.ChatList;
            ActiveButton = ChatViews.ChatList;
            await ChatListViewModel.GetChatOrdersAsync(true, runtimeData.UserRole, this);
        }

        /// <summary>
        /// The current ActiveView is recorded as the caller page.
        /// </summary>
        public Task ShowChatEdit(Guid orderId)
        {
            return openChatEditAsync(orderId, ActiveView, false);
        }

        public void CleanUp()
        {
            ChatListViewModel.CleanUp();
            ChatLabViewModel.CleanUp();
            ChatEditViewModel.CleanUp();
            ChatNotificationsViewModel.CleanUp();
            ChatHistoryViewModel.CleanUp();
            // Resets both views to None.
            ActiveView = ChatViews.None;
            ActiveButton = ChatViews.None;
        }

        public async Task VisibilityChangedAsync(VisibilityMode newVisibilityMode)
        {
            await ChatEditViewModel.VisibilityChangedAsync(newVisibilityMode);
        }

        private async Task openChatEditAsync(Guid orderId, ChatViews callerView, bool isReceiverChat)
        {
            // ActiveView is switched before the await, so the editor is shown while the chat
            // loads.
            ActiveView = ChatViews.Edit;
            await ChatEditViewModel.OpenChatByOrderAsync(orderId, callerView, isReceiverChat);
        }
    }
}
