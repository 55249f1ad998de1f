/*
 * Outcome codes for subscribing a user to chat, with the same names and integers as the company
 * subscription enum.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SubscribeUserToChatResultCode
    {
        unknownError = -1,
        unknown = 0,
        SubscriptionSuccessful = 1,
        SubscriptionFailed = 5,
        InvalidSession = 2,
        InsufficientPermission = 3,
        AlreadySubscribed = 4,
    }
}
