/*
 * Outcome codes for subscribing a company to chat; SubscriptionFailed is 5 and AlreadySubscribed
 * is 4.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SubscribeCompanyToChatResultCode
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
