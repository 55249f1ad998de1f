using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Unity;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using wsFileType = Evvovik.DentalPortal.Server.Interface.wsFileType;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Moves order and assembly files to and from the server as WCF streams. One instance tracks
    /// one active client and a single closed flag, which UploadFileAsync clears when it starts.
    /// </summary>
    public class StreamingFileTransferRepository : IStreamingFileTransferRepository
    {
        private readonly IMessageHandler messageHandler;
        private readonly IUnityContainer unityContainer;
        private SiIStreamingFileTransferAsync streamingFileTransferWcfClient;
        private bool communicationClosed;

        public StreamingFileTransferRepository(IUnityContainer unityContainer, IMessageHandler messageHandler)
        {
            this.unityContainer = unityContainer;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Builds the streaming upload message. The caller keeps ownership of the stream, which
        /// this class never disposes.
        /// </summary>
        private wsUploadFileRequest getUploadFileRequest(Guid sessionId, Domain.Model.File file, Guid orderId, System.IO.Stream stream)
        {
            return new wsUploadFileRequest()
            {
                FileId = file.Uid,
                FileName = file.FileName,
                Checksum = file.Checksum,
                OrderId = orderId,
                SessionId = sessionId,
                FileByteStream = stream
            };
        }

        /// <param name="sessionId">sessionId of current user</param>
        /// <param name="file">information about file which is to be downloaded have been preseved in this object</param>
        /// <param name="bytesLoaded">to resume failed downloads, offset from which to resume download </param>
        /// <returns>Result of download operation, which contains all metadata of file if the download is successful</returns>
        public async Task<DownloadFileResult> DownloadAssemblyFileAsync(Guid sessionId, Domain.Model.AssemblyFile file, long bytesLoaded = 0)
        {
            var request = new wsDownloadFileRequest();
            request.RequestedFileType = AutoMapperWrapper.Mapper.Map<wsFileType>(file.FileType);
            request.SessionId = sessionId;
            request.FileId = file.AssemblyFileId;
            // Offset lets a failed download resume. Zero starts at the first byte; for example,
            // 4096 asks the server to send from byte 4096 onward.
            request.Offset = bytesLoaded;

            // A new client is resolved for every transfer and kept in the field, so
            // CloseConnection always aborts the most recently started transfer.
            streamingFileTransferWcfClient = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            var result = await streamingFileTransferWcfClient.DownloadAssemblyFileAsync(request);

            return AutoMapperWrapper.Mapper.Map<DownloadFileResult>(result);
        }

        /// <param name="sessionId">sessionId of current user</param>
        /// <param name="file">information about file which is to be downloaded have been preseved in this object</param>
        /// <param name="bytesLoaded">to resume failed downloads, offset from which to resume download </param>
        /// <returns>Result of download operation, which contains all metadata of file if the download is successful</returns>
        public async Task<DownloadFileResult> DownloadFileAsync(Guid sessionId, Domain.Model.File file, long bytesLoaded = 0)
        {
            var request = new wsDownloadFileRequest();
            request.RequestedFileType = AutoMapperWrapper.Mapper.Map<wsFileType>(file.FileType);
            request.SessionId = sessionId;
            request.FileId = file.Uid;
            request.Offset = bytesLoaded;

            streamingFileTransferWcfClient = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            var result = await streamingFileTransferWcfClient.DownloadFileAsync(request);

            return AutoMapperWrapper.Mapper.Map<DownloadFileResult>(result);
        }

        /// <param name="sessionId">sessionId of current user</param>
        /// <param name="file">information about file which is to be uploaded have been preseved in this object</param>
        /// <param name="orderId">orderId of order to which this file is belongs or connected</param>
        /// <param name="stream">it is a FileStream of file which is to be uploaded</param>
        /// <returns>UploadResult which indicates whether the upload was sucessul or not. If the upload was not sucessful, indicates failure details</returns>
        public async Task<UploadFileResult> UploadFileAsync(Guid sessionId, Domain.Model.File file, Guid orderId, System.IO.Stream stream)
        {
            communicationClosed = false;
            streamingFileTransferWcfClient = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            var request = getUploadFileRequest(sessionId, file, orderId, stream);

            wsUploadFileResult wsResult = null;
            try
            {
                wsResult = await streamingFileTransferWcfClient.UploadFileAsync(request);
            }
            catch (Exception)
            {
                if(!communicationClosed)
                {
                    // Reached when the upload call throws. If CloseConnection set
                    // communicationClosed, the exception comes from aborting the channel and is
                    // swallowed. Any other failure is rethrown to the caller with its stack trace
                    // kept.
                    throw;     // if invalid offset exception during the upload | it also occurs when we close the channel, so just handle the last block if the communication 
                }
            }

            var result = new UploadFileResult();
            // After a cancelled upload, wsResult may be null, so it is not mapped. The returned
            // result is a fresh UploadFileResult with its default Status, which may match no case
            // in the switch below.
            if(communicationClosed)
            {
                file.CurrentFileState = FileState.UploadCanceled;      
            }
            else
            {
                result = AutoMapperWrapper.Mapper.Map<UploadFileResult>(wsResult);
                file.CurrentFileState = result.Status == UploadFileResultCode.Successful ? FileState.UploadFinished : FileState.UploadFailed;
            }

            // handle results
            var message = string.Format("file = {0} | orderId = {1} | result = {2} | "
                , file, orderId, result);

            // The user is notified about an access-denied result only if the file's own
            // cancellation token has not been triggered.
            var result1 = !file.CancellationTokenSource.IsCancellationRequested;
            // result2 and result3 hold the same value: true only for a DesignData file that was
            // not cancelled. They feed different flag positions of the handler calls.
            var result2 = file.FileType == FileType.DesignData && !file.CancellationTokenSource.IsCancellationRequested;
            var result3 = file.FileType == FileType.DesignData && !file.CancellationTokenSource.IsCancellationRequested;

            // Only these statuses are reported. Any other status, including UnexpectedError, is
            // returned without notifying the user or writing to the log here.
            switch (result.Status)
            {
                case UploadFileResultCode.Successful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.SiEStrRes_LowLevelFileActions, message);
                    break;
                case UploadFileResultCode.AccessDenied:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.SiEStrRes_LowLevelFileActions, SiEStringResource.SiEStrRes_FileTransferAccessDeniedMessage, result1, true, LogType.Error, result3, result2, message);
                    break;
                case UploadFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.SiEStrRes_LowLevelFileActions, result3, result2, message);
                    break;
                case UploadFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.SiEStrRes_LowLevelFileActions, result2, message);
                    break;
            }

            return result;
        }

        /// <param name="sessionId">sessionId of current user</param>
        /// <param name="file">information about file which is to be uploaded have been preseved in this object</param>
        /// <param name="orderId">orderId of order to which this file is belongs or connected</param>
        /// <param name="stream">it is a FileStream of file which is to be uploaded</param>
        /// <returns>UploadResult which indicates whether the upload was sucessul or not. If the upload was not sucessful, indicates failure details</returns>
        public async Task<UploadFileResult> UploadInfiniDentFileAsync(Guid sessionId, Domain.Model.File file, Guid orderId, System.IO.Stream stream)
        {
            streamingFileTransferWcfClient = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            var request = getUploadFileRequest(sessionId, file, orderId, stream);

            // Unlike UploadFileAsync, any exception here propagates, and the communicationClosed
            // flag is not consulted.
            var wsResult = await streamingFileTransferWcfClient.UploadInfiniDentFileAsync(request);

            var result = AutoMapperWrapper.Mapper.Map<UploadFileResult>(wsResult);
            // Any status other than Successful marks the file as UploadFailed, including Unknown.
            file.CurrentFileState = result.Status == UploadFileResultCode.Successful ? FileState.UploadFinished : FileState.UploadFailed;

            // handle results
            var message = string.Format("file = {0} | orderId = {1} | result = {2} | "
                , file, orderId, result);

            // Each case passes fixed flags rather than values derived from cancellation state, so
            // a design-finalize notice is reported the same way whether or not the file was
            // cancelled.
            switch (result.Status)
            {
                case UploadFileResultCode.Successful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.SiEStrRes_NotifyDesignFinalized, message);
                    break;
                case UploadFileResultCode.UnexpectedError:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.SiEStrRes_NotifyDesignFinalized, SiEStringResource.SiEStrRes_FileTransferError, true, true, LogType.Error, false, false, message);
                    break;
                case UploadFileResultCode.AccessDenied:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.SiEStrRes_NotifyDesignFinalized, SiEStringResource.SiEStrRes_FileTransferAccessDeniedMessage, true, true, LogType.Error, false, false, message);
                    break;
                case UploadFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.SiEStrRes_NotifyDesignFinalized, false, false, message);
                    break;
                case UploadFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.SiEStrRes_NotifyDesignFinalized, false, message);
                    break;
                case UploadFileResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.SiEStrRes_NotifyDesignFinalized, true, false, false, message);
                    break;
                case UploadFileResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.SiEStrRes_NotifyDesignFinalized, true, false, false, message);
                    break;
            }

            return result;
        }

        public void CloseConnection()
        {
            // The flag must be set before Abort so that the exception Abort causes in a pending
            // UploadFileAsync is treated as a cancellation. If no transfer has resolved a client
            // yet, the field is null and the cast-and-Abort throws.
            communicationClosed = true;
            ((ICommunicationObject)streamingFileTransferWcfClient).Abort();
        }
    }
}
