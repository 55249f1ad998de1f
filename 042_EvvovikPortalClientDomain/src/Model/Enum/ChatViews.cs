using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Möglichen Views im Chat(Ansichten des UserControls)
    /// </summary>
    public enum ChatViews
    {
        /// <summary>
        /// Values are explicit, so new views should take the next free number.
        /// </summary>
        Overview = 0,
        ChatList = 1,
        ChatDentist = 2,
        ChatLab = 3,
        Edit = 4,
        Notification = 5,
        History = 6,
        Settings = 7,
        None = 8,
        Login = 9,
        Members = 10,
        // named by the portal client's states managers (043)
        ChatInputDialog,
    }
}
