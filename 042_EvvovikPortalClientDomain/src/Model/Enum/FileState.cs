using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie FileState von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum FileState
    {
        /// <summary>
        /// Numbers come from the server; do not renumber.
        /// </summary>
        None = 0,
        Uploading = 1,
        Downloading = 2,
        UploadCompleted = 3,
        DownloadCompleted = 4,
        UploadCanceled = 5,
        DownloadCanceled = 6,
        FileSizeTooLarge = 7,
        ErrorOccured = 8,
        PreparingDownload = 9,
        // named by the portal client's states managers (043)
        PENDING,
        Pending,
        WAITING,
    }
}
