/*
 * Outcome codes for unsubscribing a user from chat; UnsubscriptionFailed is 5 and
 * UserNotSubscribed is 4, as in UnsubscriptionResultCode.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UnsubscribeUserFromChatResultCode
    {
        unknownError = -1,
        unknown = 0,
        UnsubscriptionSuccessful = 1,
        UnsubscriptionFailed = 5,
        InvalidSession = 2,
        InsufficientPermission = 3,
        UserNotSubscribed = 4,
    }
}
