namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines result codes for subscribing a customer to the chat
    /// </summary>
    public enum SubscribeCustomerToChatResultCode
    {
        unknownError = -1,
        unknown = 0,
        SubscriptionSuccessful = 1,
        /// <summary>
        /// Values do not follow declaration order. SubscriptionFailed is 5, above AlreadySubscribed
        /// at 4, so compare by name or value.
        /// </summary>
        SubscriptionFailed = 5,
        InvalidSession = 2,
        InsufficientPermission = 3,
        AlreadySubscribed = 4
    }
}
