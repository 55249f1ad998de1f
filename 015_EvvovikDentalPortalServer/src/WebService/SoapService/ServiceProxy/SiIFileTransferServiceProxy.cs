/*
 * Wraps a WCF client channel for the SiIFileTransfer contract so callers can upload and download
 * file data in chunks and fetch files, work tickets, file Guids and thumbnails through one object.
 * Each constructor hands its endpoint choice to ClientBase. Each operation passes its arguments
 * unchanged, in the same order, to base.Channel and returns the service's reply without checking
 * or converting it. The channel is created on first use of Channel, and each call blocks until a
 * reply arrives or the binding's timeout ends. FaultException and communication errors reach the
 * caller, and once the underlying channel has faulted the instance cannot be reused, so a new
 * proxy is needed.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIFileTransferServiceProxy : System.ServiceModel.ClientBase<SiIFileTransfer>, SiIFileTransfer
    {
        /// <summary>
        /// Reads the endpoint for the SiIFileTransfer contract from application configuration.
        /// </summary>
        public SiIFileTransferServiceProxy()
        {
        }

        /// <summary>
        /// Selects a named endpoint element from configuration. The overloads below can also
        /// replace that element's address while keeping its binding.
        /// </summary>
        public SiIFileTransferServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIFileTransferServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIFileTransferServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint entirely from code, so this overload needs no configuration entry at
        /// all.
        /// </summary>
        public SiIFileTransferServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The chunk bytes, their checksum, the offset and the lastChunk flag reach the service
        /// exactly as given. Nothing here checks for null or length, so a large chunkData array can
        /// exceed the binding's message size quota and make the call throw.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUploadFileChunkResult UploadFileChunk(System.Guid sessionId, System.Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum)
        {
            return base.Channel.UploadFileChunk(sessionId, fileId, offset, lastChunk, chunkData, chunkChecksum);
        }

        /// <summary>
        /// offset and chunkLength are forwarded without any range check, so zero, negative or
        /// oversized values go to the service as they are.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunk(System.Guid sessionId, System.Guid fileId, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength)
        {
            return base.Channel.DownloadFileChunk(sessionId, fileId, requiredFileType, offset, chunkLength);
        }

        /// <summary>
        /// Same shape as DownloadFileChunk, but the file is named by a long fileNumber where that
        /// method takes a Guid fileId.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunkByFileNumber(System.Guid sessionId, long fileNumber, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength)
        {
            return base.Channel.DownloadFileChunkByFileNumber(sessionId, fileNumber, requiredFileType, offset, chunkLength);
        }

        /// <summary>
        /// Adds only the trailing sortOrder int to DownloadFileChunkByFileNumber's parameters.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunkByFileNumberWithSortOrder(System.Guid sessionId, long fileNumber, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength, int sortOrder)
        {
            return base.Channel.DownloadFileChunkByFileNumberWithSortOrder(sessionId, fileNumber, requiredFileType, offset, chunkLength, sortOrder);
        }

        /// <summary>
        /// Unlike the chunk methods, this takes no offset or length, so the service decides the
        /// extent of the reply in one call.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetFileResult GetFile(System.Guid sessionId, System.Guid fileId)
        {
            return base.Channel.GetFile(sessionId, fileId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetFileResult GetFileByFileNumber(System.Guid sessionId, long fileNumber)
        {
            return base.Channel.GetFileByFileNumber(sessionId, fileNumber);
        }

        /// <summary>
        /// workTicketType is forwarded as given; the proxy adds no default when the caller passes
        /// an unexpected enum value.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetWorkTicketResult GetWorkTicket(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsWorkTicketType workTicketType)
        {
            return base.Channel.GetWorkTicket(sessionId, orderId, workTicketType);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetFileGuidResult GetFileGuid(System.Guid sessionId, long fileNumber)
        {
            return base.Channel.GetFileGuid(sessionId, fileNumber);
        }

        public Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult PrepareDownload(System.Guid sessionId, System.Guid fileId)
        {
            return base.Channel.PrepareDownload(sessionId, fileId);
        }

        /// <summary>
        /// Differs from PrepareDownload only by the trailing sortOrder argument.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult PrepareDownloadWithSortOrder(System.Guid sessionId, System.Guid fileId, int sortOrder)
        {
            return base.Channel.PrepareDownloadWithSortOrder(sessionId, fileId, sortOrder);
        }

        /// <summary>
        /// maxThumbWidth and maxThumbHeight are plain ints passed unchecked, so zero or negative
        /// limits reach the service unchanged.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetThumbnailPreview(System.Guid sessionId, System.Guid fileId, int maxThumbWidth, int maxThumbHeight)
        {
            return base.Channel.GetThumbnailPreview(sessionId, fileId, maxThumbWidth, maxThumbHeight);
        }

        /// <summary>
        /// Here userId comes after the two size limits, whereas fileId in GetThumbnailPreview comes
        /// before them. Callers must keep this order.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetAvatarThumbnail(System.Guid sessionId, int maxThumbWidth, int maxThumbHeight, System.Guid userId)
        {
            return base.Channel.GetAvatarThumbnail(sessionId, maxThumbWidth, maxThumbHeight, userId);
        }

        /// <summary>
        /// Adds the defaultType string as the last argument to GetAvatarThumbnail's parameters; a
        /// null string is forwarded as null.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetAvatarThumbnailWithDefaultType(System.Guid sessionId, int maxThumbWidth, int maxThumbHeight, System.Guid userId, string defaultType)
        {
            return base.Channel.GetAvatarThumbnailWithDefaultType(sessionId, maxThumbWidth, maxThumbHeight, userId, defaultType);
        }
    }
}
