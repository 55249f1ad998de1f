/*
 * Outcome codes for storing the last chosen favorite lab; the success member is
 * SetLastSelectedFavoriteLabSuccesful, with value 1.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetLastSelectedFavoriteLabResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        SetLastSelectedFavoriteLabSuccesful = 1,
	    SetLastSelectedFavoriteLabFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4
    }
}
