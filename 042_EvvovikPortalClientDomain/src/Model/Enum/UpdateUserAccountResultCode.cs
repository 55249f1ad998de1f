/*
 * Outcome codes for updating a user account, including InvalidCompanyId (5) and IsLastContactUser
 * (6).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UpdateUserAccountResultCode
    {
        unknownError = -1,
        unknown = 0,
        UpdateAccountSuccessful = 1,
        UpdateAccountFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        InvalidCompanyId = 5,
        IsLastContactUser = 6,
    }
}
