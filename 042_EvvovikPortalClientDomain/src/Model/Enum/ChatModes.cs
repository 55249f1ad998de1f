using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum ChatModes
    {
        ChatCaseInfo = 0,
        ChatCerecConnect = 1,
        ChatInLab = 2,
        ChatDual = 3,
        // named by the portal client's states managers (043)
        User,
        Management,
        Administration,
    }
}
