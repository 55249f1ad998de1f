/*
 * Moves files to and from the streaming file-transfer service, resolving a fresh client from the
 * Unity container for each download or upload and keeping the portal transfers' clients in a
 * shared list so CloseConnections can abort whatever is still open. Uploads read the local file
 * through a StreamProgressWrapper whose callback pushes byte counts and percentages into the File
 * and the order's upload info as the stream is read. Portal uploads also register a cancellation
 * callback that marks the file canceled and aborts its client, after which the failed call is
 * swallowed and the outcome is reported through the message handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using File = Evvovik.PortalClient.Domain.Model.File;
using Application = System.Windows.Application;
using UploadFileResultCode = Evvovik.PortalClient.Domain.Model.Enum.UploadFileResultCode;

namespace Evvovik.PortalClient.DataService.Repository
{
    public class StreamingFileTransferRepository : IStreamingFileTransferRepository
    {
        /// <summary>
        /// Entries are added just before each portal call and removed once its result is mapped or
        /// when closeConnection aborts the client, so the list holds the clients CloseConnections
        /// may still need to abort.
        /// </summary>
        private List<SiIStreamingFileTransferAsync> streamingFileTransferWcfClients = new List<SiIStreamingFileTransferAsync>();
        private readonly IMessageHandler messageHandler;
        private readonly IUnityContainer unityContainer;

        public StreamingFileTransferRepository(IUnityContainer unityContainer, IMessageHandler messageHandler)
        {
            this.unityContainer = unityContainer;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Builds the request shared by both upload methods; the stream is passed through as given
        /// and is null when the local file is missing.
        /// </summary>
        private wsUploadFileRequest getUploadFileRequest(Guid sessionId, File file, Guid orderId, System.IO.Stream stream)
        {
            return new wsUploadFileRequest
            {
                FileId = file.Uid,
                FileName = file.FileName,
                Checksum = file.Checksum,
                OrderId = orderId,
                SessionId = sessionId,
                FileByteStream = stream
            };
        }

        /// <summary>
        /// Offset lets a partial download continue: with bytesLoaded 4096 the request starts at
        /// offset 4096, and the default 0 fetches the whole file. The assembly file is identified
        /// by AssemblyFileId rather than by Uid.
        /// </summary>
        public async Task<DownloadFileResult> DownloadAssemblyFileAsync(Guid sessionId, AssemblyFile file, long bytesLoaded = 0)
        {
            wsDownloadFileRequest request = new wsDownloadFileRequest
            {
                RequestedFileType = AutoMapperWrapper.Mapper.Map<wsFileType>(file.FileType),
                SessionId = sessionId,
                FileId = file.AssemblyFileId,
                Offset = bytesLoaded
            };
            
            var client = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            streamingFileTransferWcfClients.Add(client);
            wsDownloadFileResult wsResult = await client.DownloadAssemblyFileAsync(request);
            DownloadFileResult result = AutoMapperWrapper.Mapper.Map<DownloadFileResult>(wsResult);
            streamingFileTransferWcfClients.Remove(client);

            return result;
        }

        /// <summary>
        /// Same flow as DownloadAssemblyFileAsync, except that the request identifies the file by
        /// its Uid.
        /// </summary>
        public async Task<DownloadFileResult> DownloadFileAsync(Guid sessionId, File file, long bytesLoaded = 0)
        {
            wsDownloadFileRequest request = new wsDownloadFileRequest
            {
                RequestedFileType = AutoMapperWrapper.Mapper.Map<wsFileType>(file.FileType),
                SessionId = sessionId,
                FileId = file.Uid,
                Offset = bytesLoaded
            };

            var client = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            streamingFileTransferWcfClients.Add(client);
            var wsResult = await client.DownloadFileAsync(request);
            var result = AutoMapperWrapper.Mapper.Map<DownloadFileResult>(wsResult);
            streamingFileTransferWcfClients.Remove(client);

            return result;


        }

        /// <summary>
        /// Resolves a client, ties cancellation of the file's token to aborting that client, and
        /// streams the local file with progress reporting. It then sets the file's state and the
        /// order's upload info from the mapped status before reporting it.
        /// </summary>
        public async Task<UploadFileResult> UploadFileAsync(Guid sessionId, File file, Order order, int retryCount)
        {
            var client = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            streamingFileTransferWcfClients.Add(client);
            wsUploadFileResult wsResult = null;
            // If the token is already canceled, Register runs the callback at once, so the file is
            // marked canceled and the client aborted before the upload starts.
            file.CancellationTokenSource.Token.Register(() => handleUploadCancellation(client, file, order));
            
            using (var fileStream = getStreamWithProgressForFile(file, order, retryCount))
            {
                var request = getUploadFileRequest(sessionId, file, order.Uid, fileStream);

                try
                {
                    wsResult = await client.UploadFileAsync(request);
                }
                catch (Exception)
                {                    
                    // Aborting the client in handleUploadCancellation makes the pending call
                    // throw; that exception is swallowed only when the file is marked
                    // UploadCanceled, and any other failure is rethrown to the caller.
                    if (file.CurrentFileState != FileState.UploadCanceled)                    
                    {
                        throw;
                    }
                }
            }

            // When the call was canceled, wsResult stays null and this default result is what the
            // rest of the method works with.
            UploadFileResult result = new UploadFileResult();

            if (wsResult != null)
            {
                result = AutoMapperWrapper.Mapper.Map<UploadFileResult>(wsResult);
                streamingFileTransferWcfClients.Remove(client);
            }

            // A canceled file keeps its UploadCanceled state; otherwise only UploadFileSuccessful
            // leads to UploadCompleted, and every other status leads to ErrorOccured.
            if (file.CurrentFileState != FileState.UploadCanceled)
            {
                file.CurrentFileState = (result.Status == UploadFileResultCode.UploadFileSuccessful)
                    ? FileState.UploadCompleted
                    : FileState.ErrorOccured;
            }

            // Sets the final figures to 100 percent and the full file size, so the order's upload
            // info shows a finished file whatever value the last progress callback left.
            if (result.Status == UploadFileResultCode.UploadFileSuccessful)
            {
                file.TransferProgress = 100;
                file.TransferredBytes = file.FileSize;
                order.OrderUploadInfo.UpdateProgressForFile(file.Uid, file.TransferProgress, file.TransferredBytes, file.FileSize, retryCount);
                order.OrderUploadInfo.UploadState = FileState.UploadCompleted;
                order.OrderUploadInfo.UploadProgressStateString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.StrUploadSubTaskNameUploaded);
            }

            var info = string.Format("file = {0} | orderId = {1} | result = {2} | ", file, order.Uid, result);
            var userAborted = !file.CancellationTokenSource.IsCancellationRequested;
            var wasCaseFile = file.FileType == FileType.DentalCaseFile && !file.CancellationTokenSource.IsCancellationRequested;
            var wasCaseFileCancelled = file.FileType == FileType.DentalCaseFile && !file.CancellationTokenSource.IsCancellationRequested;

            // Statuses not listed here get no handler call, and a canceled upload reaches this
            // switch with the Status of the default UploadFileResult.
            switch (result.Status)
            {
                case UploadFileResultCode.UploadFileSuccessful:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, info);
                    break;
                
                case UploadFileResultCode.UploadFileFailed:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, PortalClientResourceManager.SiEStringResource.StrSsUploadFileUploadFailed, userAborted, true, LogType.Info, wasCaseFileCancelled, wasCaseFile, info);                    
                    break;
 
                case UploadFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, wasCaseFileCancelled, wasCaseFile, info);
                    break;

                case UploadFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, wasCaseFile, info);
                    break;
            }

            return result;
        }        

        /// <summary>
        /// Uploads the file through the service's `UploadInfiniDentFileAsync`, as UploadFileAsync does
        /// to the portal, but without the cancellation handling: any exception propagates.
        /// </summary>
        public async Task<UploadFileResult> UploadInfiniDentFileAsync(Guid sessionId, File file, Order order)
        {
            // Unlike UploadFileAsync, this client is never added to the list, so CloseConnections
            // cannot abort it.
            var client = unityContainer.Resolve<SiIStreamingFileTransferAsync>();
            wsUploadFileResult wsResult;
            using (var fileStream = getStreamWithProgressForFile(file, order, 0))
            {
                wsResult = await client.UploadInfiniDentFileAsync(getUploadFileRequest(sessionId, file, order.Uid, fileStream));
            }

            var result = AutoMapperWrapper.Mapper.Map<UploadFileResult>(wsResult);
            // No cancellation state is checked here: any status except UploadFileSuccessful marks
            // the file ErrorOccured, and the handler calls pass fixed flags, with LogType.Error on
            // failure.
            file.CurrentFileState = result.Status == UploadFileResultCode.UploadFileSuccessful ? FileState.UploadCompleted : FileState.ErrorOccured;
            var info = string.Format("file = {0} | orderId = {1} | result = {2} | ", file, order.Uid, result);
            switch (result.Status)
            {
                case UploadFileResultCode.UploadFileSuccessful:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, info);
                    break;
                case UploadFileResultCode.UploadFileFailed:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, PortalClientResourceManager.SiEStringResource.StrSsUploadFileUploadFailed, true, true, LogType.Error, false, false, info);
                    break;
                case UploadFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, false, false, info);
                    break;
                case UploadFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.StrSsUploadFileUpload, false, info);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Walks the list backwards because closeConnection removes each client from it; a forward
        /// loop would skip the entry that shifts into the removed slot.
        /// </summary>
        public void CloseConnections()
        {
            for (int i = streamingFileTransferWcfClients.Count - 1; i >= 0; i--)
            {
                closeConnection(streamingFileTransferWcfClients[i]);
            }
        }

        /// <summary>
        /// Returns null when the local file does not exist, so the callers' using blocks dispose
        /// nothing and the request is built without a stream.
        /// </summary>
        private StreamProgressWrapper getStreamWithProgressForFile(File file, Order order, int retryCount)
        {
            StreamProgressWrapper streamWithProgress = null;

            if (System.IO.File.Exists(file.LocalFileName))
            {
                streamWithProgress = new StreamProgressWrapper(file.LocalFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, Application.Current.Dispatcher, file.CancellationTokenSource)
                {
                    ProgressAction = (transferredBytes, totalSize) =>
                    {
                        file.TransferredBytes = transferredBytes;
                        // Percentages are rounded to the nearest integer, so 512 of 2048 bytes
                        // gives 25. TransferredBytes is updated on every callback, but
                        // TransferProgress and the order's upload info change only when the
                        // percentage rises.
                        var currentProgress = Convert.ToInt32((double)transferredBytes / totalSize * 100);
                        if (currentProgress > file.TransferProgress)
                            {
                            file.TransferProgress = currentProgress;
                            order.OrderUploadInfo?.UpdateProgressForFile(file.Uid, file.TransferProgress, file.TransferredBytes, file.FileSize, retryCount);
                        }
                    }
                };
            }

            return streamWithProgress;
        }

        /// <summary>
        /// Runs from the cancellation token callback. It marks the file canceled, and it flags the
        /// whole order canceled only when at least one additional file has not reached 100 percent
        /// and the dental case file is not yet UploadCompleted. It then aborts the client.
        /// </summary>
        private void handleUploadCancellation(SiIStreamingFileTransferAsync streamingFileClient, File file, Order order)
        {
            file.CurrentFileState = FileState.UploadCanceled;
            var uploadInfo = order.OrderUploadInfo;
            if (uploadInfo?.AdditionalFileUploadInfoList?.Count(x => x.Progress != 100) >= 1 &&
                order.DentalCaseFile.CurrentFileState != FileState.UploadCompleted)
            {
                order.OrderUploadInfo.UploadState = FileState.UploadCanceled;
            }
            closeConnection(streamingFileClient);            
        }

        /// <summary>
        /// Removes the client before aborting it; Abort drops the channel at once without waiting
        /// for a pending call, which makes that call fail.
        /// </summary>
        private void closeConnection(SiIStreamingFileTransferAsync streamingFileClient)
        {
            streamingFileTransferWcfClients.Remove(streamingFileClient);
            ((ICommunicationObject)streamingFileClient).Abort();
        }
    }
}
