/*
 * Outcome codes for fetching an order list; an unset field of this type reads as unknown (0).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetOrderListResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetOrderListSuccessful = 1,
        GetOrderListFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
