using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetChatResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetChatResultCode
    {
        unknownError = -1,
        unknown = 0,
        InitiateChatSuccessful = 1,
        /// <summary>
        /// Declaration order differs from numeric order; rely on the values, not the position.
        /// </summary>
        GetChatFailed = 5,
        InvalidSession = 2,
        NoChatFound = 4,
        InsufficientPermission = 3,
        NoSubscribers = 6
    }
}
