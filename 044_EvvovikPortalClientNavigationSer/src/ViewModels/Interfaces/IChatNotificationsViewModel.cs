using Evvovik.PortalClient.Domain.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{

    /// <summary>
    /// Defines a viewmodel for chat notifications
    /// </summary>
    public interface IChatNotificationsViewModel : IViewModelBase
    {
        /// <summary>
        /// Action used for showing the edit view of a chat
        /// </summary>
        Func<Guid, Task> ShowChatEdit { get; set; }


        /// <summary>
        /// The chats.
        /// </summary>
        ObservableCollection<ChatMessageViewModel> Chats { get; set; }
        
        /// <summary>
        /// Gets or sets the value whether subscriptions should be collected via mail.
        /// </summary>
        /// <value>The values whether subscriptions should be collected via mail.</value>
        bool IsAutoFill { get; set; }
        
        /// <summary>
        /// Gets the current sort order of the list to either descending/ascending
        /// </summary>
        /// <value>The current sort order.</value>
        System.ComponentModel.ListSortDirection CurrentListSortDirection { get; }


        /// <summary>
        /// Cleanup method for ChatNotification.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Gets the chat notifications.
        /// </summary>
        /// <param name="isReload">If set to <c>true</c> [is reload].</param>
        /// <returns>Task.</returns>
        Task GetChatNotificationsAsync(bool isReload, IChatOverviewViewModel covm = null, string sortDirection = "descending");

        /// <summary>
        /// Adds a new notification.
        /// </summary>
        /// <param name="chatMessage">The chat message.</param>
        void AddNewNotification(ChatMessage chatMessage);

        /// <summary>
        /// Updates the ShowOrderEnabled value of each chatMessageViewModel to the given value.
        /// </summary>
        /// <param name="showOrderEnabled">if set to <c>true</c> [show order enabled].</param>
        void UpdateShowOrderEnabled(bool showOrderEnabled);
    }
}
