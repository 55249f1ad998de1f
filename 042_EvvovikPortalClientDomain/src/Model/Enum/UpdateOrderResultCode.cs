/*
 * Outcome codes for updating an order, with distinct invalid-id codes for the order (4), dental
 * case file (5) and lab (6), plus InvalidOrderState (7).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UpdateOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        UpdateOrderSuccessful = 1,
        UpdateOrderFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        InvalidDentalCaseFileId = 5,
        InvalidLabId = 6,
        InvalidOrderState = 7,
        InsufficientPermission = 8,
    }
}
