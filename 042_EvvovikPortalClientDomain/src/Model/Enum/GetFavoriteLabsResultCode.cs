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
        InsufficientPermission = 4,

        // Other names of the same codes used by the portal client plugins (011, 014, 045, 046).
        ResultSuccessful = GetFavoriteLabsSuccessful,
        Success = GetFavoriteLabsSuccessful,
        ResultFailed = GetFavoriteLabsFailed,
        Failed = GetFavoriteLabsFailed,
        ErrorInvalidSession = InvalidSession,
        ErrorInsufficiantPermission = InsufficientPermission,
        ResultUnknown = unknown,
        Unknown = unknown,
        ErrorUnknown = unknownError,
        UnknownError = unknownError
    }
}
