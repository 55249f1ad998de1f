/*
 * Outcome codes for removing an order from the cart, including OrderNotInCart (5) besides invalid
 * session and order id.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum RemoveOrderFromCartResultCode
    {
        unknownError = -1,
        unknown = 0,
        RemoveOrderFromCartSuccessful = 1,
        RemoveOrderFromCartFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        OrderNotInCart = 5,
        InsufficientPermission = 6,
    }
}
