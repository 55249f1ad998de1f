/*
 * Outcome codes for removing a file, separating database (5) and file system (6) delete errors
 * from invalid file (4) and order (7) ids.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum RemoveFileResultCode
    {
        unknownError = -1,
        unknown = 0,
        RemoveFileSuccessful = 1,
        RemoveFileFailed = 2,
        InvalidSession = 3,
        InvalidFileId = 4,
        DeleteDBError = 5,
        DeleteFilesystemError = 6,
        InvalidOrderId = 7,
        InsufficientPermission = 8,
    }
}
