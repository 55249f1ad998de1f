using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetFileResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetFileResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetFileSuccessful = 1,
        GetFileFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4
    }
}
