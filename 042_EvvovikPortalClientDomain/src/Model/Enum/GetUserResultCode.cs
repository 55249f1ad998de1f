/*
 * Outcome codes for a user request; the success member is GetUserDetailSuccessful, with value 1.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetUserResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetUserDetailSuccessful = 1,
        GetUserDetailFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
