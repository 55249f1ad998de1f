using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetCartResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetCartResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetCartSuccessful = 1,
        GetCartFailed = 2,
        InvalidSession = 3,
        CartEmpty = 4,
        InsufficientPermission = 5
    }
}
