/*
 * Outcome codes for setting the session culture, with no permission member; the values end at
 * InvalidSession (3).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetSessionCultureResultCode
    {
        unknownError = -1,
        unknown = 0,
        SetSessionCultureSuccessful = 1,
        SetSessionCultureFailed = 2,
        InvalidSession = 3,
    }
}
