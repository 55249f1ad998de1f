using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for chat history.
    /// </summary>
    public interface IChatHistoryViewModel : IViewModelBase
    {
        /// <summary>
        /// Action used for showing the edit view of chat
        /// </summary>
        Func<Guid, Task> ShowChatEdit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this chat has the initial focus.
        /// </summary>
        /// <value><c>true</c>if this chat has the initial focus; otherwise, <c>false</c>.</value>
        bool SearchHasInitialFocus { get; set; }

        /// <summary>
        /// Gets or sets the system search string.
        /// </summary>
        /// <value>The system search string.</value>
        string SearchString { get; set; }

        /// <summary>
        /// Gets or sets the value whether subscriptions should be collected via mail.
        /// </summary>
        /// <value>The values whether subscriptions should be collected via mail.</value>
        bool IsAutoFill{ get; set; }

        /// <summary>
        /// Gets or sets the chat mode.
        /// </summary>
        /// <value>The chat mode.</value>
        ChatModes ChatMode { get; set; }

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
        /// The chats.
        /// </summary>
        ObservableCollection<ChatViewModel> Chats { get; set; }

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
        /// Gets the SortHistoryCommand property.
        /// Sorts the currently selected chat entries asc/desc by the criteria specified in a column header.
        /// </summary>
        ICommand SortHistoryCommand { get; }

        /// <summary>
        /// Cleanup method for ChatHistory.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Gets the chat history.
        /// </summary>
        /// <returns>Task.</returns>
        Task GetChatHistoryAsync(bool isReload, IChatOverviewViewModel covm = null);

        /// <summary>
        /// Initializes the specified chat mode.
        /// </summary>
        /// <param name="chatMode">The chat mode.</param>
        /// <param name="userGuid">The user identifier.</param>
        void Init(ChatModes chatMode, Guid userGuid);

        /// <summary>
        /// Reinits all Remember-Previous UI-Settings and Last Used Filters.
        /// </summary>
        void Reinit();
        
    }
}
