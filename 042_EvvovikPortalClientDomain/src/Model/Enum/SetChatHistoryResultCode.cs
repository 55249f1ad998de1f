/*
 * Outcome codes for moving a chat into or out of history, including AlreadyArchived (5).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetChatHistoryResultCode
    {
        unknownError = -1,
        unknown = 0,
        SetChatHistorySuccessful = 1,
        SetChatHistoryFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        AlreadyArchived = 5,
    }
}
