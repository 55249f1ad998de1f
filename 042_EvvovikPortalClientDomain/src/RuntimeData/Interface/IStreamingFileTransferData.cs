using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Streamed transfer of order files. GetDownloadedBytes is a byte count: for a 10,485,760-byte
    /// file, 5,242,880 means half done. A retryCount of 0 means a single attempt. Cancelled uploads
    /// are not retried. CloseConnections runs while the portal closes.
    /// </summary>
    public interface IStreamingFileTransferData
    {
        /// <summary>
        /// Returns file download progress, only planed to be used for additional order files.
        /// </summary>
        /// <param name="file">Target file to calculate progress for.</param>
        long GetDownloadedBytes(File file);

        /// <summary>
        /// Initializes a filedownload and downloads the file into the rootpath.
        /// </summary>
        /// <param name="file">Target file to download.</param>
        Task DownloadFileAsync(File file);

        /// <summary>
        /// Upload a given file, and signals to server that everything is done.
        /// </summary>
        /// <param name="file">Target file to be uploaded.</param>
        /// <param name="order">Parent order of target file.</param>
        /// <param name="cancellationToken">Cancellationtoken for caller to control process abortion.</param>
        /// <param name="retryCount">How many times we should try to upload again if an non-cancelled upload fails.</param>
        Task<UploadFileResult> UploadFileAsync(File file, Order order, CancellationToken cancellationToken, int retryCount = 0);
        Task UploadInfiniDentFileAsync(File file, Order order);

        /// <summary>
        /// Returns the full local path to target file.
        /// </summary>
        string GetLocalFileName(File file);

        /// <summary>
        /// Forces all stream connections to shutdown (or abort if times out). Called during portal closing.
        /// </summary>
        void CloseConnections();
        
    }
}
