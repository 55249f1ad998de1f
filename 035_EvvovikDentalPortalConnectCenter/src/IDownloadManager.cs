using System;
using System.IO;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;

// ReSharper disable InconsistentNaming
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    /// <summary>
    /// Downloads, verifies and runs installer files.
    /// </summary>
    public interface IDownloadManager : IComponent
    {
        /// <summary>
        /// processExited, when given, is the handler for the started installer process exiting.
        /// </summary>
        ExecuteDownloadedFileResultCode ExecuteDownloadedFile(SoftwareUpdate softwareUpdate, EventHandler processExited = null);

        /// <summary>
        /// returns (in this order)
        ///     * true if the hash of the file is correctly
        ///     * false if the hash is invalid
        ///     * null if the file cannot be found
        /// </summary>
        /// <param name="softwareUpdate"></param>
        /// <returns></returns>
        bool? HashCheckSoftwareUpdate(SoftwareUpdate softwareUpdate);
        /// <summary>
        /// Opens a downloaded file by name.
        /// </summary>
        Stream GetFileStream(string downloadedFileName);

        IReactiveList<IDownloadJob> DownloadJobs { get; }
        StartDownloadResultCode StartDownload(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct, Guid sessionId, string downloadUri);
        void CancelAndDeleteDownload(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct);
        void RemoveJobAndMoveFileToTrash(SoftwareUpdate softwareUpdate);
        void AddDownloadNotStarted(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct, Guid sessionId);

        void SetInstallationStarted(string filename);
    }

    /// <summary>
    /// Result of starting a download; Undefined should never be returned.
    /// </summary>
    public enum StartDownloadResultCode
    {
        /// <summary>
        /// This is an error case: Where it should never happen, that this code 
        /// is present. Normally other result codes would be returned eg 'Started'
        /// </summary>
        Undefined = 0,
        Started = 1,
        FileAlreadyExists = 2,
        AlreadyRunning = 3,
        NotEnoughDiskSpace = 4,
        FailedWithException = 5,

        // Names that 033 and 034 use, each mapped to the result it stands for.
        Ok = Started, Success = Started,
        AlreadyDownloaded = FileAlreadyExists,
        DownloadAlreadyInProgress = AlreadyRunning,
        NotEnoughFreeDiskSpace = NotEnoughDiskSpace, FreeSpaceDiskFullError = NotEnoughDiskSpace,
        ErrorOccured = FailedWithException, StartFailedWithException = FailedWithException,
    }

    /// <summary>
    /// Undefined is -1 here, so Ok is the zero value, unlike the other result enums.
    /// </summary>
    public enum ExecuteDownloadedFileResultCode
    {
        // This is an error case: Where it should never happen, that this code 
        // is present. Normally other result codes would be returned eg 'Ok'
        Undefined = -1,
        Ok = 0,
        FileNotFound = 1,
        ExternalProcessThrewException = 2,
        UnknownFileExtension = 3,

        // Names that 033 and 034 use, each mapped to the result it stands for.
        Success = Ok, StartedWithSuccess = Ok,
        ErrorOccured = ExternalProcessThrewException, SystemControlInstallerException = ExternalProcessThrewException,
        NotSupported = UnknownFileExtension, UnknownFileExtensionException = UnknownFileExtension,
    }

}
