using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetChatsWithUnreadMessagesResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetChatsWithUnreadMessagesResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetChatsWithUnreadMessagesSuccessful = 1,
        GetChatsWithUnreadMessagesFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4
    }
}
