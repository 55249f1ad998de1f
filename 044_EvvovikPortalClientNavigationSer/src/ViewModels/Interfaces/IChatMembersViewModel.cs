using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel that holds the chatmembers (users) of a specific chat.
    /// </summary>
    public interface IChatMembersViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the show chat edit.
        /// </summary>
        /// <value>The show chat edit.</value>
        Func<Guid, ChatViews, Task> ShowChatEdit { get; set; }

        /// <summary>
        /// Initializes the view with the specified chat, and chat members.
        /// </summary>
        /// <param name="chat">The chat.</param>
        /// <param name="members">The members.</param>
        /// <param name="currentMainView">The current main view.</param>
        void Initialize(Chat chat, List<MessagingUser> members, ChatViews currentMainView);

        /// <summary>
        /// Refreshes the chatmembers online state
        /// </summary>
        /// <param name="userId">the user whose online state has to be refreshed.</param>
        /// <param name="state">the current chat members online state.</param>
        void RefreshOnlineState(Guid userId, OnlineStates state);
    }
}
