/*
 * Outcome codes for a file upload, with explicit values from UnknownError (-1) to GetFileFailed
 * (6).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UploadFileResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        UploadFileSuccessful = 1,
        UploadFileFailed = 2,
        ChecksumIncorrect = 3,
        InvalidSession = 4,
        InsufficientPermission = 5,
        GetFileFailed = 6,
        // named by the portal client's states managers (043)
        DiskFull,
        DownloadFileNotAvailable,
        FileSizeExceeded,
        NotReady,
        UnknownFile,
    }
}
