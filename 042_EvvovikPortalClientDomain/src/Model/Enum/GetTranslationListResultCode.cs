/*
 * Outcome codes for fetching a translation list, with fixed integers from unknownError (-1) to
 * InsufficientPermission (4).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetTranslationListResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetTranslationListSuccessful = 1,
        GetTranslationListFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
