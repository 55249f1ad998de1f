/*
 * Outcome codes for the unread-messages query; the integers run from -1 to 4, and an unset value
 * is Unknown (0).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetUnreadMessagesResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetUnreadMessagesSuccessful = 1,
        GetUnreadMessagesFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
