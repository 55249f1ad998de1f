/*
 * Outcome codes for changing the online state; SetOnlineStateFailed is 4, after InvalidSession (2)
 * and InsufficientPermission (3).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetOnlineStateResultCode
    {
        unknownError = -1,
        unknown = 0,
        SetOnlineStateSuccessful = 1,
        SetOnlineStateFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3,
    }
}
