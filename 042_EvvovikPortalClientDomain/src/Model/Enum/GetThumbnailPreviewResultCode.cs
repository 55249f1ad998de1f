/*
 * Outcome codes for a thumbnail preview request; InvalidFileId is 4, and an unset value reads as
 * unknown (0).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetThumbnailPreviewResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetThumbnailPreviewSuccessful = 1,
        GetThumbnailPreviewFailed = 2,
        InvalidSession = 3,
        InvalidFileId = 4,
        InsufficientPermission = 5,
    }
}
