using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetFavoriteLabsResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetFavoriteLabsResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetFavoriteLabsSuccessful = 1,
        GetFavoriteLabsFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4
    }
}
