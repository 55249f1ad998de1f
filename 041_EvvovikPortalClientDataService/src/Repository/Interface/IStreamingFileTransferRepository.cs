using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Byte transfer for order files and assembly files. File is the domain model type. bytesLoaded
    /// is the count already received, so 0 starts from the beginning and 4096 continues after the
    /// first 4096 bytes. retryCount counts additional attempts, so 2 allows up to three uploads.
    /// </summary>
    public interface IStreamingFileTransferRepository
    {
        /// <summary>
        /// Queries file info and returns a stream with the file data
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="file">Object containing file information</param>
        /// <param name="bytesLoaded">the number of bytes of the file what have been downloaded already</param>
        /// <returns>Response <see cref="DownloadFileResult"/></returns>
        Task<DownloadFileResult> DownloadFileAsync(Guid sessionId, File file, long bytesLoaded = 0);

        /// <summary>
        /// Uploads file of a given order
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="file">Object containing file information</param>
        /// <param name="order">Order to which the file belongs</param>
        /// <param name="retryCount">Addional upload retry count</param>
        /// <returns>Response <see cref="UploadFileResult"/></returns>
        Task<UploadFileResult> UploadFileAsync(Guid sessionId, File file, Order order, int retryCount);
        Task<UploadFileResult> UploadInfiniDentFileAsync(Guid sessionId, File file, Order order);

        /// <summary>
        /// Downloads an assembly file
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="file">Object containing file information</param>
        /// <param name="bytesLoaded">the number of bytes of the file what have been downloaded already</param>
        /// <returns>Response <see cref="DownloadFileResult"/></returns>
        Task<DownloadFileResult> DownloadAssemblyFileAsync(Guid sessionId, AssemblyFile file, long bytesLoaded = 0);

        /// <summary>
        /// Synchronous, with no session id. It closes connections held by the repository itself.
        /// </summary>
        void CloseConnections();
    }
}
