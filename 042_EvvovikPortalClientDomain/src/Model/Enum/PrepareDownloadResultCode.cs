/*
 * Outcome codes for preparing a download; UserCancelled (-2) sits below unknownError, and
 * IsArchived (7) is the highest value.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum PrepareDownloadResultCode
    {
        UserCancelled = -2,
        unknownError = -1,
        unknown = 0,
        PrepareDownloadSuccessful = 1,
        PrepareDownloadFailed = 2,
        InvalidSession = 3,
        InvalidFileId = 4,
        NoDxdSlavesOnline = 5,
        InsufficientPermission = 6,
        IsArchived = 7,
    }
}
