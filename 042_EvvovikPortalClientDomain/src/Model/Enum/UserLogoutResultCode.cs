/*
 * Outcome codes for user logout, from -1 to 2, defaulting to unknown.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UserLogoutResultCode
    {
        unknownError = -1,
        unknown = 0,
        UserLogoutSuccessful = 1,
        UserLogoutFailed = 2,
    }
}
