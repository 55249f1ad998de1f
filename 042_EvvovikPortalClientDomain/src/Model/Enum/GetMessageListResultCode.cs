using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetMessageListResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetMessageListResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetMessageListSuccessful = 1,
        GetMessageListFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3
    }
}
