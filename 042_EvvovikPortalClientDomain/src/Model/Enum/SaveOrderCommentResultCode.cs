/*
 * Outcome codes for saving an order comment; InvalidOrderId is 5, after InsufficientPermission
 * (4).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SaveOrderCommentResultCode
    {
        unknownError = -1,
        unknown = 0,
        SaveOrderCommentSuccessful = 1,
        SaveOrderCommentFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        InvalidOrderId = 5,
    }
}
