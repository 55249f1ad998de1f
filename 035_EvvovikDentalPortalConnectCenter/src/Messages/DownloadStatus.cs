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
        InstallationStarted = 10
    }

}
