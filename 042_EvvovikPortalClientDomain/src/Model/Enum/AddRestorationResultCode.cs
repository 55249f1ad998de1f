using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie AddRestorationResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum AddRestorationResultCode
    {
        unknownError = -1,
        unknown = 0,
        AddRestorationSuccessful = 1,
        AddRestorationFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        InvalidOrderId = 5
    }
}
