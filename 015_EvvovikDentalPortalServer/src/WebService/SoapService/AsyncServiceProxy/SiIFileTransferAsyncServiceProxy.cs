/*
 * Gives callers a client for the SiIFileTransferAsync contract on top of the WCF ClientBase, with
 * the same five endpoint-selection constructors as the other proxies. Each operation forwards its
 * arguments unchanged to Channel and returns the channel's Task without awaiting it. The proxy
 * keeps no per-file or per-transfer state, so chunk offsets, chunk lengths and the last-chunk flag
 * are entirely the caller's to track across calls.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// Channel settings such as message size quotas come from the binding chosen at construction,
    /// and they are fixed once the first call opens the channel.
    /// </summary>
    public class SiIFileTransferAsyncServiceProxy : ClientBase<SiIFileTransferAsync>, SiIFileTransferAsync
    {
        public SiIFileTransferAsyncServiceProxy() { }

        public SiIFileTransferAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public SiIFileTransferAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiIFileTransferAsyncServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiIFileTransferAsyncServiceProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// Each chunk is a separate, independent request. The caller supplies the offset, the data,
        /// its checksum and whether this is the final chunk, and the proxy does not check whether
        /// the offsets follow on from one another.
        /// </summary>
        public Task<wsUploadFileChunkResult> UploadFileChunkAsync(Guid sessionId, Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum)
        {
            return Channel.UploadFileChunkAsync(sessionId, fileId, offset, lastChunk, chunkData, chunkChecksum);
        }

        /// <summary>
        /// The file is addressed by Guid here. The next two overloads address it by a long file
        /// number, and the last of those adds a sortOrder argument.
        /// </summary>
        public Task<wsDownloadFileChunkResult> DownloadFileChunkAsync(Guid sessionId, Guid fileId, wsFileType requiredFileType, long offset, long chunkLength)
        {
            return Channel.DownloadFileChunkAsync(sessionId, fileId, requiredFileType, offset, chunkLength);
        }

        public Task<wsDownloadFileChunkResult> DownloadFileChunkByFileNumberAsync(Guid sessionId, long fileNumber, wsFileType requiredFileType, long offset, long chunkLength)
        {
            return Channel.DownloadFileChunkByFileNumberAsync(sessionId, fileNumber, requiredFileType, offset, chunkLength);
        }

        /// <summary>
        /// sortOrder is forwarded untouched as the final argument, so its meaning lies entirely
        /// with the service.
        /// </summary>
        public Task<wsDownloadFileChunkResult> DownloadFileChunkByFileNumberWithSortOrderAsync(Guid sessionId, long fileNumber, wsFileType requiredFileType, long offset, long chunkLength, int sortOrder)
        {
            return Channel.DownloadFileChunkByFileNumberWithSortOrderAsync(sessionId, fileNumber, requiredFileType, offset, chunkLength, sortOrder);
        }

        public Task<wsGetFileResult> GetFileAsync(Guid sessionId, Guid fileId)
        {
            return Channel.GetFileAsync(sessionId, fileId);
        }

        public Task<wsGetFileResult> GetFileByFileNumberAsync(Guid sessionId, long fileNumber)
        {
            return Channel.GetFileByFileNumberAsync(sessionId, fileNumber);
        }

        public Task<wsGetWorkTicketResult> GetWorkTicketAsync(Guid sessionId, Guid orderId, wsWorkTicketType workTicketType)
        {
            return Channel.GetWorkTicketAsync(sessionId, orderId, workTicketType);
        }

        public Task<wsGetFileGuidResult> GetFileGuidAsync(Guid sessionId, long fileNumber)
        {
            return Channel.GetFileGuidAsync(sessionId, fileNumber);
        }

        /// <summary>
        /// The file is named by its Guid. The WithSortOrder variant below only adds the sortOrder
        /// value.
        /// </summary>
        public Task<wsPrepareDownloadResult> PrepareDownloadAsync(Guid sessionId, Guid fileId)
        {
            return Channel.PrepareDownloadAsync(sessionId, fileId);
        }

        public Task<wsPrepareDownloadResult> PrepareDownloadWithSortOrderAsync(Guid sessionId, Guid fileId, int sortOrder)
        {
            return Channel.PrepareDownloadWithSortOrderAsync(sessionId, fileId, sortOrder);
        }

        /// <summary>
        /// The maximum width and height go through as given, and the proxy does no scaling or
        /// bounds check.
        /// </summary>
        public Task<wsGetThumbnailPreviewResult> GetThumbnailPreviewAsync(Guid sessionId, Guid fileId, int maxThumbWidth, int maxThumbHeight)
        {
            return Channel.GetThumbnailPreviewAsync(sessionId, fileId, maxThumbWidth, maxThumbHeight);
        }

        public Task<wsGetThumbnailPreviewResult> GetAvatarThumbnailAsync(Guid sessionId, int maxThumbWidth, int maxThumbHeight, Guid userId)
        {
            return Channel.GetAvatarThumbnailAsync(sessionId, maxThumbWidth, maxThumbHeight, userId);
        }

        /// <summary>
        /// This call is the same as GetAvatarThumbnailAsync but adds a defaultType string as the
        /// last argument.
        /// </summary>
        public Task<wsGetThumbnailPreviewResult> GetAvatarThumbnailWithDefaultTypeAsync(Guid sessionId, int maxThumbWidth, int maxThumbHeight, Guid userId, string defaultType)
        {
            return Channel.GetAvatarThumbnailWithDefaultTypeAsync(sessionId, maxThumbWidth, maxThumbHeight, userId, defaultType);
        }
    }
}
