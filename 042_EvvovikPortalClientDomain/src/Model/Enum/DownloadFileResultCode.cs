using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie DownloadFileResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum DownloadFileResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        DownloadFileSuccessful = 1,
        DownloadFileFailed = 2,
        InvalidSession = 3,
        InvalidFileId = 4,
        InvalidOffset = 5,
        InsufficientPermission = 6,
        IsArchived = 7
    }
}
