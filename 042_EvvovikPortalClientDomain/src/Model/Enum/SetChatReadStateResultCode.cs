/*
 * Outcome codes for marking a chat as seen, from UnknownError (-1) to InsufficientPermission (4).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetChatReadStateResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        SetChatReadStateSuccessful = 1,
        SetChatReadStateFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
