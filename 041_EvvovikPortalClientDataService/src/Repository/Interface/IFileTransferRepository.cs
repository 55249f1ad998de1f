using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Non-streaming file calls: work tickets, download preparation, thumbnails and file data. File
    /// here is the domain model type, not System.IO.File. The thumbnail width and height are upper
    /// limits.
    /// </summary>
    public interface IFileTransferRepository
    {
        /// <summary>
        /// Fetches the work ticket of the requested type for one order.
        /// </summary>
        Task<GetWorkTicketResult> GetWorkTicketAsync(Guid sessionId, Guid orderId, WorkTicketType workTicketType);

        /// <summary>
        /// Prepares download of a file
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <returns>Response <see cref="PrepareDownloadResult"/></returns>
        Task<PrepareDownloadResult> PrepareDownloadAsync(Guid sessionId, File file, CancellationToken cancellationToken);

        /// <summary>
        /// Load Thumbnail file by file Id
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="maxThumbWidth">maximum width of the thumbnail</param>
        /// <param name="maxThumbHeight">maximum height of the thumbnail</param>
        Task<GetThumbnailPreviewResult> GetThumbnailPreviewAsync(Guid sessionId, Guid fileId, Int32 maxThumbWidth, Int32 maxThumbHeight);


        /// <summary>
        /// Load GetAvatarThumbnailResult by user Id
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="userId">userId</param>
        /// <param name="maxThumbWidth">maximum width of the thumbnail</param>
        /// <param name="maxThumbHeight">maximum height of the thumbnail</param>
        /// <param name="useFlatDefaultIcon">Use flat default icon if set to true</param>
        /// <returns>Response <see cref="GetThumbnailPreviewResult"/></returns>
        Task<GetThumbnailPreviewResult> GetAvatarThumbnailAsync(Guid sessionId, Guid userId, Int32 maxThumbWidth, Int32 maxThumbHeight, Boolean useFlatDefaultIcon);

        /// <summary>
        /// Get file data by file id
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="notifyUserOnNegativeResult">If set to true the worst service message will be sent to the current client (if any)</param>
        /// <returns>Response <see cref="GetFileResult"/></returns>
        Task<GetFileResult> GetFileAsync(Guid sessionId, Guid fileId, bool notifyUserOnNegativeResult);
    }
}
