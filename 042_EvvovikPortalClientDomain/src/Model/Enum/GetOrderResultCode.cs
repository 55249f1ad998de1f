/*
 * Outcome codes for fetching one order, including InvalidOrderId (4); an unset value reads as
 * unknown (0).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetOrderSuccessful = 1,
        GetOrderFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        InsufficientPermission = 5,
    }
}
