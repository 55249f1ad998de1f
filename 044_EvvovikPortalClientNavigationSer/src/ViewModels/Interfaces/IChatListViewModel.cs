using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for a list of chats.
    /// </summary>
    public interface IChatListViewModel : IViewModelBase
    {

        /// <summary>
        /// Gets or sets the show chat edit action.
        /// </summary>
        /// <value>The show chat edit action.</value>
        Func<Guid, bool, Task> ShowChatEdit { set; get; }

        /// <summary>
        /// Gets or sets the chats.
        /// </summary>
        /// <value>The chats.</value>
        ObservableCollection<ChatViewModel> Chats { get; set; }


        /// <summary>
        /// Gets or sets the system search string.
        /// </summary>
        /// <value>The system search string.</value>
        string SearchString { get; set; }


        /// <summary>
        /// Gets or sets the value whether subscriptions should be collected via mail.
        /// </summary>
        /// <value>The values whether subscriptions should be collected via mail.</value>
        bool IsAutoFill { get; set; }


        /// <summary>
        /// Gets or sets the chat mode.
        /// </summary>
        /// <value>The chat mode.</value>
        ChatModes ChatMode { get; set; }


        /// <summary>
        /// Gets or sets the selected chat.
        /// </summary>
        /// <value>The selected chat.</value>
        Chat SelectedChat { get; set; }

        /// <summary>
        /// The current sort column
        /// </summary>
        ChatColumn CurrentSortColumn { get; set; }

        /// <summary>
        /// The direction of the list sort
        /// </summary>
        ListSortDirection CurrentListSortDirection { get; set; }

        /// <summary>
        /// The current item
        /// </summary>
        ChatViewModel CurrentItem { get; set; }

        /// <summary>
        /// Gets the ShowChatCommand property.
        /// Shows the currently selected chat in the chat edit control.
        /// </summary>
        ICommand ShowChatCommand { get; }

        /// <summary>
        /// Gets the SearchOrderCommand property.
        /// Shows the currently selected order in the normal portalclient (mainwindow) or cart (cartwindow).
        /// </summary>
        ICommand SearchOrderCommand { get; }

        /// <summary>
        /// Gets the DeleteChatCommand property.
        /// Deletes the currently selected chat and closes the chat edit control.
        /// </summary>
        ICommand DeleteChatCommand { get; }

        /// <summary>
        /// Gets the SortChatListCommand property.
        /// Sorts the currently selected chat entries asc/desc by the criteria specified in a column header.
        /// </summary>
        ICommand SortChatListCommand { get; }

        /// <summary>
        /// Initializes the specified chat mode.
        /// </summary>
        /// <param name="chatMode">The chat mode.</param>
        /// <param name="userGuid">The user identifier.</param>
        void Init(ChatModes chatMode, Guid userGuid);

        /// <summary>
        /// Cleanup method for ChatList.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Shows the chat according to the given parameter.
        /// </summary>
        /// <param name="chat">The chat which shall be shown; may be null.</param>
        Task ShowChatAsync(Object chat);

        /// <summary>
        /// Takes the chat id of the newly created chat and adds it to the chat overview.
        /// </summary>
        /// <param name="chatId">The new chat identifier.</param>
        Task NewChatCreatedAsync(Guid chatId);

        /// <summary>
        /// Switches the chat overview to the order list, which shows the currently
        /// chatted about order or shows it in a separate window.
        /// </summary>
        /// <param name="chat">The chat whose order to search for. May be null.</param>
        Task SearchOrderAsync(Object chat);


        /// <summary>
        /// Shows Messagebox for Chat Deletion, deletes the currently selected chat in object Cvm from CollectionView
        /// and from Database via Backend,which includes ChatMessages and ActiveChatmembers
        /// </summary>
        /// <param name="chat">The chat which shall be deleted.</param>
        Task DeleteChatAsync(Object chat);


        /// <summary>
        /// Marks the chat as read.
        /// </summary>
        /// <param name="chatId">The chat identifier.</param>
        void MarkChatAsRead(Guid chatId);

        /// <summary>
        /// Refreshes the complete chat list.
        /// </summary>
        Task RefreshChatListAsync();

        /// <summary>
        /// Gets a list with the recent chats or a list of all chat history entries depending on the whether isReload is true or false respectively.
        /// </summary>
        /// <param name="isReload"> determines the retrieved chat orders. If isReload is false, the chats dated from recent are retrieved. Otherwise, the chat history is retrieved.</param>
        /// <param name="userRole"> the role of the current user; either Customer, Receiver or LabAdmin</param>
        /// <param name="chatOverviewViewModel"> the chat overview viewmodel which holds some control properties; is set to null per default if no other value is held over.</param> 
        Task GetChatOrdersAsync(bool isReload, UserRole userRole, IChatOverviewViewModel chatOverviewViewModel = null);
        
        /// <summary>
        /// Gets the chat lab orders according to the passed parameters.
        /// </summary>
        /// <param name="isReload"> determines the retrieved chat orders. If isReload is false, the chats dated from recent are retrieved. Otherwise, the chat history is retrieved.</param>
        /// <param name="chatOverviewViewModel"> the chat overview viewmodel which holds some control properties; is set to null per default if no other value is held over.</param> 
        Task GetChatLabOrdersAsync(bool isReload, IChatOverviewViewModel chatOverviewViewModel = null);
    }
}
