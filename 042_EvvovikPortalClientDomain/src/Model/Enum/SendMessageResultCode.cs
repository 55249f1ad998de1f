/*
 * Outcome codes for sending a chat message; here InvalidSession is 2 and SendMessageFailed is 6.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SendMessageResultCode
    {
        unknownError = -1,
        unknown = 0,
        SendMessageSuccessful = 1,
        InvalidSession = 2,
        InsufficientPermission = 3,
        UserNotSubscribed = 4,
        ConnectionClosed = 5,
        SendMessageFailed = 6,
    }
}
