using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetFavoritesListResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetFavoritesListResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetFavoritesListSuccessful = 1,
        GetFavoritesListFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3
    }
}
