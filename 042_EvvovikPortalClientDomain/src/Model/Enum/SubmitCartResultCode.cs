/*
 * Outcome codes for submitting the cart; the values skip 5, 6 and 8, so NoElementsInCart is 7.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SubmitCartResultCode
    {
        unknownError = -1,
        unknown = 0,
        SubmitCartSuccessful = 1,
        SubmitCartFailed = 2,
        InvalidSession = 3,
        InvalidUser = 4,
        NoElementsInCart = 7,
        InsufficientPermission = 9,
    }
}
