/*
 * Outcome codes for an online-state query, with explicit values: GetOnlineStateFailed is 4 though
 * listed before InvalidSession (2).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetOnlineStateResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetOnlineStateSuccessful = 1,
        GetOnlineStateFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3,
    }
}
