/*
 * Holds a paged, searchable, sortable list of chat rows. A list is loaded by GetChatOrdersAsync
 * for company chats or by GetChatLabOrdersAsync for lab-received chats. Each loader stores itself
 * in lastLoad, so search, sort, refresh and new-chat handling rerun the same query as a reload.
 * Both loaders go through loadAsync, which pages on the number of rows already in Chats and reads
 * the search text, chat mode and sort state at call time. Init must run first: it sets the chat
 * mode used by the filter and the user id given to every row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The list of the user's chats (or of the lab's newly received ones), filtered by the search
    /// text and sorted by a column; a chat opens in the chat editor through ShowChatEdit.
    /// </summary>
    public class ChatListViewModel : ChatViewModelBase, IChatListViewModel
    {
        /// <summary>
        /// Registered as dependency properties so bound views are notified through
        /// GetValue/SetValue; the collection starts null and is created in the constructor.
        /// </summary>
        public static readonly DependencyProperty ChatsProperty =
            DependencyProperty.Register("Chats", typeof(ObservableCollection<ChatViewModel>), typeof(ChatListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty SearchStringProperty =
            DependencyProperty.Register("SearchString", typeof(string), typeof(ChatListViewModel), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsAutoFillProperty =
            DependencyProperty.Register("IsAutoFill", typeof(bool), typeof(ChatListViewModel), new PropertyMetadata(false));

        public static readonly DependencyProperty SelectedChatProperty =
            DependencyProperty.Register("SelectedChat", typeof(Chat), typeof(ChatListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(ChatViewModel), typeof(ChatListViewModel), new PropertyMetadata(null));

        private readonly IMessageData messageData;
        /// <summary>
        /// Guid.Empty until Init; handed to each ChatViewModel.InitWithChat, so rows built before
        /// Init see no current user.
        /// </summary>
        private Guid currentUserUid;
        /// <summary>
        /// The commands are created on first access and then reused, so their CanExecute delegates
        /// are fixed once.
        /// </summary>
        private ICommand showChatCommand;
        private ICommand searchOrderCommand;
        private ICommand deleteChatCommand;
        private ICommand sortChatListCommand;

        /// <summary>
        /// Remembers which list was loaded last, so a refresh reloads the same one.
        /// </summary>
        private Func<bool, Task> lastLoad;

        /// <summary>
        /// The default sort is descending by order number, so the first click on the order-number
        /// header switches it to ascending (see sortChatListAsync).
        /// </summary>
        public ChatListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IMessageData messageData) : base(runtimeData, messageHandler)
        {
            this.messageData = messageData;
            Chats = new ObservableCollection<ChatViewModel>();
            CurrentListSortDirection = ListSortDirection.Descending;
            CurrentSortColumn = ChatColumn.OrderNumber;
        }

        /// <summary>
        /// Set by the chat overview; it receives the order uid and whether the user's company is
        /// the order's contractor. While null, ShowChatAsync does nothing.
        /// </summary>
        public Func<Guid, bool, Task> ShowChatEdit { get; set; }

        public ObservableCollection<ChatViewModel> Chats
        {
            get => (ObservableCollection<ChatViewModel>)GetValue(ChatsProperty);
            set => SetValue(ChatsProperty, value);
        }

        public string SearchString
        {
            get => (string)GetValue(SearchStringProperty);
            set => SetValue(SearchStringProperty, value);
        }

        public bool IsAutoFill
        {
            get => (bool)GetValue(IsAutoFillProperty);
            set => SetValue(IsAutoFillProperty, value);
        }

        public ChatModes ChatMode { get; set; }

        public Chat SelectedChat
        {
            get => (Chat)GetValue(SelectedChatProperty);
            set => SetValue(SelectedChatProperty, value);
        }

        public ChatColumn CurrentSortColumn { get; set; }

        public ListSortDirection CurrentListSortDirection { get; set; }

        public ChatViewModel CurrentItem
        {
            get => (ChatViewModel)GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        /// <summary>
        /// CanExecute reads the inherited showOrderEnabled flag, which UpdateShowOrderEnabled
        /// changes.
        /// </summary>
        public ICommand ShowChatCommand => showChatCommand ?? (showChatCommand = new AsyncRelayCommand(ShowChatAsync, p => showOrderEnabled));

        /// <summary>
        /// The parameter is ignored; a reload rebuilds the where-filter from the current
        /// SearchString.
        /// </summary>
        public ICommand SearchOrderCommand => searchOrderCommand ?? (searchOrderCommand = new AsyncRelayCommand(SearchOrderAsync));

        public ICommand DeleteChatCommand => deleteChatCommand ?? (deleteChatCommand = new AsyncRelayCommand(DeleteChatAsync));

        public ICommand SortChatListCommand => sortChatListCommand ?? (sortChatListCommand = new AsyncRelayCommand(sortChatListAsync));

        /// <summary>
        /// Only the rows are cleared; lastLoad, sort and search text survive until CleanUp.
        /// </summary>
        public void Init(ChatModes chatMode, Guid userGuid)
        {
            ChatMode = chatMode;
            currentUserUid = userGuid;
            Chats.Clear();
        }

        /// <summary>
        /// Clearing lastLoad makes RefreshChatListAsync a no-op until a Get… loader runs again.
        /// </summary>
        public void CleanUp()
        {
            Chats.Clear();
            CurrentItem = null;
            SelectedChat = null;
            SearchString = string.Empty;
            lastLoad = null;
        }

        /// <summary>
        /// Opens the selected chat (or the one passed) in the chat editor.
        /// </summary>
        public async Task ShowChatAsync(object chat)
        {
            // The argument may be a row view model or a Chat; anything else falls back to the
            // current row.
            Chat toShow = (chat as ChatViewModel)?.Chat ?? chat as Chat ?? CurrentItem?.Chat;
            if (toShow?.ConnectedOrder != null && ShowChatEdit != null)
            {
                // The second argument is true when the contractor's uid equals the uid of the
                // user's company, which marks the chat as the receiving side.
                await ShowChatEdit(toShow.ConnectedOrder.Uid, toShow.ConnectedOrder.Contractor?.Uid == runtimeData.User?.Company?.Uid);
            }
        }

        public async Task NewChatCreatedAsync(Guid chatId)
        {
            await RefreshChatListAsync();
            // The reload already selected the first row; if the new chat is not on the reloaded
            // page, that first row stays selected.
            CurrentItem = Chats.FirstOrDefault(c => c.Chat?.Uid == chatId) ?? CurrentItem;
        }

        public async Task SearchOrderAsync(object chat)
        {
            await RefreshChatListAsync();
        }

        /// <summary>
        /// Moves the chat to the history and drops it from the list.
        /// </summary>
        public async Task DeleteChatAsync(object chat)
        {
            Chat toDelete = (chat as ChatViewModel)?.Chat ?? chat as Chat ?? CurrentItem?.Chat;
            if (toDelete == null)
            {
                return;
            }
            try
            {
                // The chat is moved to the history on the server. The row is removed only on the
                // success code; any other status leaves the list unchanged without a message.
                SetChatHistoryResult result = await messageData.SetChatHistoryAsync(true, toDelete.Uid);
                if (result.Status == SetChatHistoryResultCode.SetChatHistorySuccessful)
                {
                    ChatViewModel entry = Chats.FirstOrDefault(c => c.Chat?.Uid == toDelete.Uid);
                    if (entry != null)
                    {
                        Chats.Remove(entry);
                    }
                }
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Does nothing when the chat is not among the loaded rows.
        /// </summary>
        public void MarkChatAsRead(Guid chatId)
        {
            ChatViewModel entry = Chats.FirstOrDefault(c => c.Chat?.Uid == chatId);
            if (entry?.Chat != null)
            {
                entry.Chat.UserHasSeenChat = true;
                // Re-running InitWithChat recomputes the row's display from the flag that was just
                // set.
                entry.InitWithChat(entry.Chat, currentUserUid);
            }
        }

        public async Task RefreshChatListAsync()
        {
            if (lastLoad != null)
            {
                await lastLoad(true);
            }
        }

        /// <summary>
        /// Loads the chats of the user's company for the role.
        /// </summary>
        public async Task GetChatOrdersAsync(bool isReload, UserRole userRole, IChatOverviewViewModel chatOverviewViewModel = null)
        {
            // Stored before the await, so a refresh repeats this role and overview even if the
            // load fails.
            lastLoad = reload => GetChatOrdersAsync(reload, userRole, chatOverviewViewModel);
            // The lambda reads CurrentSortColumn and the direction when loadAsync calls it, so a
            // changed sort takes effect on the next reload.
            GetChatOrdersResult result = await loadAsync(isReload, (skip, take, filter) => messageData.GetCompanyChatsAsync(userRole, false, skip, take,
                getSortParameterString(CurrentSortColumn), sortDirection(), filter));
            if (chatOverviewViewModel != null)
            {
                // This re-enables the overview's toggle buttons, which ChangeChatGridPage
                // disabled. It also runs after a failed load, because loadAsync catches the
                // exception.
                chatOverviewViewModel.ChatOrdersCount = result.TotalCount;
                chatOverviewViewModel.EnableToggleButtons(true);
            }
        }

        /// <summary>
        /// Loads the chats of the orders that the lab has newly received.
        /// </summary>
        public async Task GetChatLabOrdersAsync(bool isReload, IChatOverviewViewModel chatOverviewViewModel = null)
        {
            // Remembered like the company loader, so search and sort on the lab list keep querying
            // lab chats.
            lastLoad = reload => GetChatLabOrdersAsync(reload, chatOverviewViewModel);
            GetChatOrdersResult result = await loadAsync(isReload, (skip, take, filter) => messageData.GetNewlyReceivedInLabChatsAsync(false, skip, take,
                getSortParameterString(CurrentSortColumn), sortDirection(), filter));
            if (chatOverviewViewModel != null)
            {
                chatOverviewViewModel.ChatLabOrdersCount = result.TotalCount;
                chatOverviewViewModel.EnableToggleButtons(true);
            }
        }

        /// <summary>
        /// A reload starts from the first page; otherwise the next page is appended.
        /// </summary>
        private async Task<GetChatOrdersResult> loadAsync(bool isReload, Func<int, int, List<WhereFilter>, Task<GetChatOrdersResult>> load)
        {
            // This default is returned when the load throws.
            GetChatOrdersResult result = new GetChatOrdersResult();
            if (isReload)
            {
                Chats.Clear();
                // IsAutoFill stays true during a reload and is reset after the catch, so a failure
                // cannot leave it set.
                IsAutoFill = true;
            }
            try
            {
                int pageSize = 20;
                // The first argument is Chats.Count / 20 in integer division: 0 after a reload, 2
                // once 40 rows are loaded.
                result = await load(Chats.Count / pageSize, pageSize, ChatHelper.GetWhereFilterForChatList(SearchString, ChatMode));
                // Rows are added only on the success code with a non-null list; otherwise the list
                // keeps what it had.
                if (result.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful && result.Chats != null)
                {
                    foreach (Chat chat in result.Chats)
                    {
                        ChatViewModel chatViewModel = new ChatViewModel(runtimeData, messageHandler);
                        chatViewModel.InitWithChat(chat, currentUserUid);
                        Chats.Add(chatViewModel);
                    }
                    if (isReload)
                    {
                        // After a reload the first row is selected, or null when nothing came
                        // back.
                        CurrentItem = Chats.FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex);
            }
            IsAutoFill = false;
            return result;
        }

        private async Task sortChatListAsync(object parameter)
        {
            // Clicking the column already sorted ascending flips it to descending; any other click
            // sorts ascending. For example, Lab then Lab gives ascending, then descending.
            // Parameters that are not a ChatColumn are ignored.
            if (parameter is ChatColumn column)
            {
                CurrentListSortDirection = CurrentSortColumn == column && CurrentListSortDirection == ListSortDirection.Ascending
                    ? ListSortDirection.Descending : ListSortDirection.Ascending;
                CurrentSortColumn = column;
                await RefreshChatListAsync();
            }
        }

        /// <summary>
        /// Maps the WPF ListSortDirection to the domain SortDirection the server query takes.
        /// </summary>
        private SortDirection sortDirection()
        {
            return CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending;
        }

        /// <summary>
        /// The server sorts by the property path of the column.
        /// </summary>
        private static string getSortParameterString(ChatColumn column)
        {
            // OrderNumber and any column not listed fall to the default order-number path.
            switch (column)
            {
                case ChatColumn.Lab:
                    return $"{nameof(Chat.ConnectedOrder)}.{nameof(Order.Contractor)}.{nameof(Company.Name)}";
                case ChatColumn.Dentist:
                    return $"{nameof(Chat.ConnectedOrder)}.{nameof(Order.Purchaser)}.{nameof(Company.Name)}";
                case ChatColumn.Unread:
                    return nameof(Chat.UserHasSeenChat);
                default:
                    return $"{nameof(Chat.ConnectedOrder)}.{nameof(Order.OrderNumber)}";
            }
        }
    }
}
