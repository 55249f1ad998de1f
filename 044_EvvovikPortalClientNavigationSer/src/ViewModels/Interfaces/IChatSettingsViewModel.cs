using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for chat settings.
    /// </summary>
    public interface IChatSettingsViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the state of the current online.
        /// </summary>
        /// <value>The state of the current online.</value>
        OnlineStates CurrentOnlineState { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether [show notifications].
        /// </summary>
        /// <value><c>true</c> if [show notifications]; otherwise, <c>false</c>.</value>
        bool ShowNotifications { get; set; }

        /// <summary>
        /// Gets the SetOnlineStateCommand property.
        /// Adjusts the display of a chat partners online state in the chat edit and chat partner selection control.
        /// </summary>
        ICommand SetOnlineStateCommand { get; }

        /// <summary>
        /// Initializes this viewmodel and retrieves the necessary UI settings.
        /// </summary>
        void Init();

        /// <summary>
        /// Refreshes the online state of the specified userid
        /// (that means if the other one is online/offline ; which is only checked at the beginning of a chat session per default)
        /// </summary>
        /// <param name="userId">the id of the user whose state is to refresh</param>
        /// <param name="state">the new online state</param>
        void RefreshOnlineState(Guid userId, OnlineStates state);
    }
}
