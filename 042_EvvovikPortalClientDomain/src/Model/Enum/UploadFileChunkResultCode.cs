/*
 * Outcome codes for uploading one file chunk; ChecksumIncorrect is 3, before InvalidSession (4).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UploadFileChunkResultCode
    {
        unknownError = -1,
        unknown = 0,
        UploadFileChunkSuccessful = 1,
        UploadFileChunkFailed = 2,
        ChecksumIncorrect = 3,
        InvalidSession = 4,
        InsufficientPermission = 5,
    }
}
