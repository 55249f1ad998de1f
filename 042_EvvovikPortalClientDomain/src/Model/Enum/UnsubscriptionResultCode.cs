/*
 * General unsubscription outcome codes, which carry the same values as
 * UnsubscribeUserFromChatResultCode but list the members in a different order.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UnsubscriptionResultCode
    {
        unknownError = -1,
        unknown = 0,
        UnsubscriptionSuccessful = 1,
        UnsubscriptionFailed = 5,
        InvalidSession = 2,
        UserNotSubscribed = 4,
        InsufficientPermission = 3,
    }
}
