/*
 * Outcome codes for InfiniDent chunk uploads, with the same integers as UploadFileChunkResultCode
 * but different names for success and failure.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UploadInfiniDentFileChunkResultCode
    {
        unknownError = -1,
        unknown = 0,
        UploadChunkSuccessful = 1,
        UploadChunkFailed = 2,
        InvalidSession = 4,
        ChecksumIncorrect = 3,
        InsufficientPermission = 5,
    }
}
