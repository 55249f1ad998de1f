/*
 * Outcome codes with explicit values; SetChatOrderFailed is 4 though listed before
 * InsufficientPermission (3).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetChatOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        SetChatOrderSuccessful = 1,
        InvalidSession = 2,
        SetChatOrderFailed = 4,
        InsufficientPermission = 3,
    }
}
