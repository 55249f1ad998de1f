using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetMessageResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetMessageResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetMessageSuccessful = 1,
        GetMessageFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3
    }
}
