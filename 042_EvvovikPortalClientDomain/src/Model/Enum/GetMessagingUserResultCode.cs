using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetMessagingUserResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetMessagingUserResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetMessagingUserSuccessful = 1,
        GetMessagingUserFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3
    }
}
