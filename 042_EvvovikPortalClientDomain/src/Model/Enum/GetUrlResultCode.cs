/*
 * Outcome codes for a URL request, with fixed values from -1 to 4.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetUrlResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetUrlSuccessful = 1,
        GetUrlFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
