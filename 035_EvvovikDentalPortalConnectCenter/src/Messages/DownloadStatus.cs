namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages
{
    /// <summary>
    /// Values are not contiguous; they are compared by value, so keep existing numbers when adding
    /// members.
    /// </summary>
    public enum DownloadStatus
    {
        Invalid = -1,
        Transferring = 2,
        Error = 4,
        Transferred = 6,
        Canceled = 8,

        NotStarted = 9,
        InstallationStarted = 10,

        // Names that 033, 034 and 037 use, each mapped to the state it stands for.
        None = Invalid,
        InProgress = Transferring, Downloading = Transferring,
        Failed = Error,
        Complete = Transferred, DownloadCompleted = Transferred, DownloadFinished = Transferred,
        ReadyForInstallation = Transferred, UpdateReady = Transferred, UpdateAvailable = Transferred,
        Cancelled = Canceled,
        // Found, offered for download, not yet downloaded (the "download or ignore" balloon).
        Empty = NotStarted, IsDownloaded = NotStarted
    }

}
