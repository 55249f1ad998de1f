/*
 * Downloads and uploads portal files through a streaming repository, keeping each file object's
 * state, progress and byte counts current for the UI. DownloadFileAsync resolves a local path with
 * GetLocalFileName, then runs up to three tries. Each try resumes from the size of a partial local
 * file, asks the repository for the remaining bytes, appends them with saveFileAsync and checks
 * the MD5 checksum. Uploads open the local file through getStreamWithProgressForFile, so each read
 * updates both the file and the order's upload info. The download and both upload methods first
 * require a non-empty session id and a repository.
 */
using Microsoft.Win32;
using Evvovik.Administration.ReceiverPackageExport;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Internal;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.ViewData;
using Evvovik.PortalClient.Domain.ViewData.Interface;
using Evvovik.PortalClient.DataService.Repository;
using Evvovik.PortalClient.DataService.Repository.Interface;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Wpf.Util;
using Evvovik.PortalClient.Domain.StringResource;
using System.Security.Cryptography;
using System.Management;
using Evvovik.PortalClient.Domain.StringConstant;
using Evvovik.PortalClient.DataService.Helper;


namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class StreamingFileTransferData : Domain.RuntimeData.Interface.IStreamingFileTransferData
    {
        private readonly IStreamingFileTransferRepository repository;
        private readonly Domain.RuntimeData.Interface.IRuntimeData runtimeData;
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Stores the collaborators without null checks; a missing repository only surfaces later,
        /// as the RepositoryException thrown by the transfer methods.
        /// </summary>
        public StreamingFileTransferData(IStreamingFileTransferRepository repository, Domain.RuntimeData.Interface.IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            this.repository = repository;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Appends the response stream to the local file in 64 KiB chunks, so a resumed download
        /// continues after the bytes already on disk. Progress is pushed to the file object on the
        /// dispatcher thread after every chunk.
        /// </summary>
        private async Task saveFileAsync(Domain.Model.File file, Stream stream, long fileLength, Dispatcher threadingDispatcher)
        {
            var path = System.IO.Path.GetDirectoryName(file.LocalFileName);

            // The folder is created first because opening a FileStream in Append mode creates a
            // missing file but not a missing directory.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            using (var writeStream = new FileStream(file.LocalFileName, FileMode.Append, FileAccess.Write))
            {
                // The read buffer must have a byte limit
                byte[] buffer = new byte[65536];
                int bytesReadCount;

                try
                {
                    // ReadAsync returns 0 only at the end of the stream, which ends the loop; a
                    // short read still writes just bytesReadCount bytes.
                    while ((bytesReadCount = await stream.ReadAsync(buffer, 0, 65536)) != 0)
                    {
                        // Cancellation is checked after a chunk is read but before it is written,
                        // so that chunk is dropped and the partial file stays on disk. Returning
                        // inside the try still runs the finally, which disposes both streams.
                        if (file.CancellationTokenSource.IsCancellationRequested)
                        {
                            file.CurrentFileState = FileState.Canceled;
                            return;
                        }

                        // Captured before the write, so TransferredBytes holds the length on disk
                        // before this chunk was added.
                        long downloadedBytes = writeStream.Position;

                        writeStream.Write(buffer, 0, bytesReadCount);

                        // The multiplication and division run in long arithmetic before the value
                        // becomes a double, so the percentage is a whole number: position 65536 of
                        // a 200000-byte file gives 6553600 / 200000 = 32.
                        double progress = writeStream.Position * 100 / fileLength;

                        void action() { file.TransferProgress = Convert.ToInt32(progress); file.TransferredBytes = downloadedBytes; }

                        // Invoke runs synchronously on the dispatcher, so the property changes
                        // happen on the UI thread and the read loop waits until each update has
                        // been applied.
                        threadingDispatcher.Invoke(DispatcherPriority.Normal, new Action(action));
                    }

                }
                finally
                {
                    // The response stream is disposed here as well, so the caller must not read
                    // result.FileByteStream after this method returns.
                    stream.Dispose();
                    writeStream.Close();
                }
            }
        }

        /// <summary>
        /// Opens the local file for reading inside a StreamProgressWrapper that reports each read
        /// back to the file and the order. Returns null when the file does not exist, which is why
        /// both upload methods check that the file exists before calling this.
        /// </summary>
        private StreamProgressWrapper getStreamWithProgressForFile(Domain.Model.File file, Order order, int retryCount, CancellationToken cancellationToken)
        {
            StreamProgressWrapper streamProgressWrapper = null;

            if (System.IO.File.Exists(file.LocalFileName))
            {
                FileStream fileStream = new FileStream(file.LocalFileName, FileMode.Open, FileAccess.Read);

                streamProgressWrapper = new StreamProgressWrapper(fileStream, Application.Current.Dispatcher, file.CancellationTokenSource);

                // Defines an action which should be triggered on every read.
                streamProgressWrapper.ProgressAction = delegate (long transferredBytes, long totalSize)
                {
                    file.TransferredBytes = transferredBytes;

                    // Example: 512 of 2048 bytes gives 0.25 * 100 = 25. The double cast keeps the
                    // fraction; integer division would give 0 until the last byte.
                    int progressInPercet = Convert.ToInt32((transferredBytes / (double)totalSize) * 100);

                    // Progress and the order's upload info change only when the whole percentage
                    // grows. Repeated callbacks within the same percent therefore cause no extra
                    // order updates, and the value never moves backwards.
                    if (progressInPercet > file.TransferProgress)
                    {
                        file.TransferProgress = progressInPercet;

                        // Update order upload progress form local file
                        order.OrderUploadInfo?.UpdateProgressForFile(file.Uid, file.TransferProgress, file.TransferredBytes, file.FileSize, retryCount);
                    }

                    // This only marks the file as Aborted; the delegate itself does not stop the
                    // read.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        file.CurrentFileState = FileState.Aborted;
                    }
                };
            }

            return streamProgressWrapper;
        }

        /// <summary>
        /// Builds the single pipe-separated line that goes with every download success or failure
        /// message, for example "tryCount = 2 | bytesLoaded = 400 | ...".
        /// </summary>
        private string getDownloadLogParameters(Domain.Model.File file, DownloadFileResult result, long bytesLoaded, int tryCount)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("tryCount = {0} | ", tryCount);
            sb.AppendFormat("bytesLoaded = {0} | ", bytesLoaded);
            sb.AppendFormat("file.Uid = {0} | ", file.Uid);
            sb.AppendFormat("file.FileName = {0} | ", file.FileName);
            sb.AppendFormat("file.FileType = {0} | ", file.FileType);
            sb.AppendFormat("result = {0} | ", result);

            return sb.ToString();
        }

        /// <summary>
        /// Chooses the local path by file kind. An AssemblyFile keeps the path it already has. A
        /// provider file goes to the restoration download folder, named session id, underscore, uid
        /// and the original extension, for example "{SessionId}_{Uid}.png" for "scan.png". Captiva
        /// and InfiniDent files go to the portal client temp folder as uid, underscore, file name.
        /// Any other file type gets an empty string. Because the session id is part of a provider
        /// file's name, its partial download is resumed only within the same session.
        /// </summary>
        public string GetLocalFileName(Domain.Model.File file)
        {
            string filePath = string.Empty;

            // The is check also matches types derived from AssemblyFile, while DownloadFileAsync
            // picks its repository call with an exact type comparison.
            if (file is AssemblyFile)
            {
                filePath = file.LocalFileName;
            }
            else if (file.FileType == FileType.ProviderFile)
            {
                filePath = Path.Combine(runtimeData.RestorationDownloadPath, $"{runtimeData.SessionId}_{file.Uid}{Path.GetExtension(file.FileName)}");
            }
            else if (file.FileType == Domain.Model.Enum.FileType.CaptivaFile || file.FileType == Domain.Model.Enum.FileType.InfiniDentFile)
            {
                filePath = Path.Combine(DirectoryHelper.GetPortalClientTempDirectory(runtimeData), $"{file.Uid}_{file.FileName}");
            }
            return filePath;
        }

        /// <summary>
        /// Downloads one file with resume and checksum verification and reports server-side
        /// failures through the message handler instead of throwing them. A missing session,
        /// repository or file argument throws before anything changes. The outcome is left on the
        /// file object in CurrentFileState, LocalFileName, TransferProgress and TransferredBytes.
        /// </summary>
        public async Task DownloadFileAsync(Domain.Model.File file)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("streamingfiletransfer");
            }

            if (file == null)
            {
                throw new ArgumentException("file is null");
            }

            file.TransferProgress = 0;

            file.CurrentFileState = FileState.Running;
            // Set before the loop, since every try reads, appends to and may delete the file at
            // this path.
            file.LocalFileName = GetLocalFileName(file);

            long bytesLoaded = 0;

            int tryCount = 0;

            // Declared outside the loop because the checks after the loop read the status of the
            // last try.
            DownloadFileResult result = new DownloadFileResult();

            do
            {
                // Incremented first, so with the loop condition tryCount < 3 the body runs at most
                // three times: tries 1, 2 and 3.
                tryCount++;      

                // Each try starts as running again, so an error from the previous try is retried.
                file.CurrentFileState = FileState.Running;

                // This is the resume point: an existing file's length is sent as the byte offset
                // of the request. Example: 400 bytes on disk for a 1000-byte file sends offset
                // 400, and the new bytes are appended. A file at or beyond the expected size is
                // first verified against file.Checksum, so a complete earlier download is reused
                // without a request.
                if (System.IO.File.Exists(file.LocalFileName))
                {
                    FileInfo fi = new FileInfo(file.LocalFileName);

                    bytesLoaded = fi.Length;

                    if (bytesLoaded >= file.FileSize)
                    {
                        if (Md5HashHelper.CompareChecksum(file.LocalFileName, file.Checksum))
                        {
                            file.CurrentFileState = FileState.Successed;

                            result.Status = DownloadFileResultCode.Success;
                        }
                        else
                        {
                            // reset state if local checksum is not equal to the source checksum
                            bytesLoaded = 0;
                            file.TransferProgress = 0;
                            // Deleting makes this try download from offset 0 into a new file
                            // instead of appending to the bad one.
                            System.IO.File.Delete(file.LocalFileName);
                        }
                    }
                }

                // A file already verified above, or marked Error by an exception in this try,
                // skips the request for this try.
                if (file.CurrentFileState == FileState.Running)
                {
                    // A fresh result for each try keeps the previous try's status from leaking
                    // into this one when the repository call throws.
                    result = new DownloadFileResult();

                    // Exact type check: assembly files use their own repository call and all other
                    // files use the general one. Both pass the resume offset.
                    if (file.GetType() == typeof(AssemblyFile))
                    {
                        try
                        {
                            result = await repository.DownloadAssemblyFileAsync(runtimeData.SessionId, (AssemblyFile)file, bytesLoaded);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex, false, PortalMessageBoxType.OKOnly, SiEStringResource.Error, SiEStringResource.DownloadfileFailed, SiEStringResource.FileDownloadFailReason, true, true, LogType.Error, "");

                            file.CurrentFileState = FileState.Error;
                        }
                    }
                    else
                    {
                        try
                        {
                            result = await repository.DownloadFileAsync(runtimeData.SessionId, file, bytesLoaded);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex, true, PortalMessageBoxType.OKOnly, SiEStringResource.Error, SiEStringResource.Downloadfile, SiEStringResource.FileDownloadFailReason);

                            file.CurrentFileState = FileState.Error;
                        }
                    }

                    // Any status other than Success discards the partial file, so the next try
                    // starts from zero instead of resuming.
                    if (result.Status != DownloadFileResultCode.Success)
                    {
                        // reset state if download is not OK
                        bytesLoaded = 0;
                        file.TransferProgress = 0;
                        // The file is only deleted when it exists, so this is harmless
                        // when nothing was written yet.
                        if (System.IO.File.Exists(file.LocalFileName))
                        {
                            System.IO.File.Delete(file.LocalFileName);
                        }
                    }

                    if (result.Status == DownloadFileResultCode.Success)
                    {
                        try
                        {
                            // Save the file locally
                            await saveFileAsync(file, result.FileByteStream, result.FileLength, Application.Current.Dispatcher);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex, true, PortalMessageBoxType.OKOnly, SiEStringResource.Error, SiEStringResource.SaveFileFailed, SiEStringResource.FileDownloadFailReason);

                            file.CurrentFileState = FileState.Error;
                        }

                        // A cancelled save ends all tries at once and skips the checksum. The
                        // partial file stays on disk, so a later call resumes from its length.
                        if (file.CurrentFileState == FileState.Canceled)
                        {
                            break;
                        }

                        // Verified against the checksum from this response, not file.Checksum,
                        // which the on-disk check at the start of a try uses. A mismatch sets
                        // Error, and the next try, if one remains, handles the file through that
                        // on-disk check.
                        if (Md5HashHelper.CompareChecksum(file.LocalFileName, result.Checksum))
                        {
                            file.CurrentFileState = FileState.Successed;

                            messageHandler.HandleResultSuccessful(SiEStringResource.Downloadfile, getDownloadLogParameters(file, result, bytesLoaded, tryCount));  
                        }
                        else
                        {
                            file.CurrentFileState = FileState.Error;
                        }
                    }
                    else if (result.Status == DownloadFileResultCode.DocumentNotFound)
                    {
                        // These four statuses only report this try. The state stays Running, so
                        // the loop asks again until three tries are used, and the final Error
                        // state and message come from the block after the loop.
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_DocumentNotFound, false, false, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
                    }
                    else if (result.Status == DownloadFileResultCode.DocumentIsEmpty)
                    {
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_DocumentIsEmpty, false, false, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
                    }
                    else if (result.Status == DownloadFileResultCode.DocumentNotReady)
                    {
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_DocumentNotReady, false, false, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
                    }
                    else if(result.Status == DownloadFileResultCode.MissingParameter)
                    {
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_MissingParameter, false, false, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
                    }
                    else if (result.Status == DownloadFileResultCode.Aborted)
                    {
                        // These four statuses stop retrying at once: the state becomes Error, the
                        // handler is told, and break leaves the loop.
                        file.CurrentFileState = FileState.Error;

                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownloadAborted, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));

                        break;
                    }
                    else if(result.Status == DownloadFileResultCode.Connectionlost)
                    {
                        file.CurrentFileState = FileState.Error;

                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.ConnectionlostRun, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));

                        break;
                    }
                    else if (result.Status == DownloadFileResultCode.InsuffiecentParameterConfiguration)
                    {
                        file.CurrentFileState = FileState.Error;

                        await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Downloadfile, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));

                        break;
                    }
                    else if (result.Status == DownloadFileResultCode.FailedDueInvalidSession)
                    {
                        file.CurrentFileState = FileState.Error;

                        await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Downloadfile, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));

                        break;
                    }
                }

            } while (tryCount < 3 && file.CurrentFileState != FileState.Successed);

            // A Success status with an Error state means the last try received data but did not
            // end verified, so one checksum error is reported after the tries.
            if (result.Status == DownloadFileResultCode.Success && file.CurrentFileState == FileState.Error)
            {
                await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.CheckSummErrorRun, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
            }
            else if(result.Status == DownloadFileResultCode.DocumentNotFound)
            {
                // Statuses that were retried without a break get their final Error state and
                // message here. A provider file and an order file are reported with different
                // texts.
                file.CurrentFileState = FileState.Error;

                if (file.FileType == FileType.ProviderFile)
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.ImageFileFailed, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.OrderFileFailed, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
                }
            }
            else if (result.Status == DownloadFileResultCode.DocumentNotReady)
            {
                file.CurrentFileState = FileState.Error;

                await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_DocumentNotReady, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
            }
            else if(result.Status == DownloadFileResultCode.MissingParameter)
            {
                file.CurrentFileState = FileState.Error;

                await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_MissingParameter, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
            }
            else if (result.Status == DownloadFileResultCode.DocumentIsEmpty)
            {
                file.CurrentFileState = FileState.Error;

                await messageHandler.HandleResultFailedAsync(SiEStringResource.Downloadfile, SiEStringResource.FileDownload_Failed_DocumentIsEmpty, true, true, LogType.Error, false, false, getDownloadLogParameters(file, result, bytesLoaded, tryCount));
            }
        }

        /// <summary>
        /// This method uploads a Captiva File
        /// </summary>
        public virtual async Task<UploadFileResult> UploadFileAsync(Domain.Model.File file, Order order, CancellationToken cancellationToken, int retryCount = 0)
        {
            // Checks the session, the repository, the file, the order and then that the local file
            // exists, in that order, and each failure throws. There is no retry loop here;
            // retryCount is only passed on to the order's progress records.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("streamingfiletransfer");
            }

            if (file == null)
            {
                throw new ArgumentException("file is null");
            }

            if (order == null)
            {
                throw new ArgumentException("order is null");
            }

            if (!System.IO.File.Exists(file.LocalFileName))
            {
                throw new FileNotFoundException($"file {file.LocalFileName} not found");
            }

            UploadFileResult result = new UploadFileResult();

            file.TransferProgress = 0;
            file.CurrentFileState = FileState.Pending;

            // The existence check above guarantees that a stream, not null, is returned here.
            using (Stream fileStream = getStreamWithProgressForFile(file, order, retryCount, cancellationToken))
            {
                try
                {
                    result = await repository.UploadFileAsync(runtimeData.SessionId, file, order.Uid, fileStream);

                    // On success the progress is forced to 100 and the full size, whatever the
                    // callbacks last reported, and the order's record and upload state are updated
                    // when it has upload info. Any other status leaves the callback values and is
                    // only returned. Repository exceptions propagate to the caller.
                    if (result.Status == UploadFileResultCode.Success)
                    {
                        file.TransferProgress = 100;
                        file.TransferredBytes = file.FileSize;

                        // Update order upload progress form local file
                        if (order.OrderUploadInfo != null)
                        {
                            order.OrderUploadInfo.UpdateProgressForFile(file.Uid, file.TransferProgress, file.TransferredBytes, file.FileSize, retryCount);
                            order.OrderUploadInfo.UploadState = FileState.Uploaded;
                        }
                    }
                }
                finally
                {
                    // Runs even when the repository throws; the using block then disposes the
                    // already closed stream.
                    fileStream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same checks and progress stream as UploadFileAsync, but with retry count 0 and
        /// the file's own cancellation token. Nothing is returned, and no final progress or order
        /// state is set here.
        /// </summary>
        public async Task UploadInfiniDentFileAsync(Domain.Model.File file, Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("streamingfiletransfer");
            }

            if (file == null)
            {
                throw new ArgumentException("file is null");
            }

            if (order == null)
            {
                throw new ArgumentException("order is null");
            }

            if (!System.IO.File.Exists(file.LocalFileName))
            {
                throw new FileNotFoundException($"file {file.LocalFileName} not found");
            }

            file.TransferProgress = 0;
            file.CurrentFileState = FileState.Pending;

            using (Stream fileStream = getStreamWithProgressForFile(file, order, 0, file.CancellationTokenSource.Token))
            {
                try
                {
                    await repository.UploadInfiniDentFileAsync(runtimeData.SessionId, file, order.Uid, fileStream);
                }
                finally
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Sets file.LocalFileName as a side effect, as DownloadFileAsync does, then returns the
        /// number of bytes already on disk, or 0 when the file is missing.
        /// </summary>
        public long GetDownloadedBytes(Domain.Model.File file)
        {
            long bytesLoaded = 0;

            file.LocalFileName = GetLocalFileName(file);

            if (System.IO.File.Exists(file.LocalFileName))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(file.LocalFileName);

                    bytesLoaded = fileInfo.Length;
                }
                catch (Exception ex)
                {
                    // we cannot get the file size and return 0 so we try to download the file completely.
                    messageHandler.HandleException(ex, false, PortalMessageBoxType.OKOnly, SiEStringResource.Error, SiEStringResource.DownloadfileFailed, SiEStringResource.FileDownloadFailReason);
                }
            }

            return bytesLoaded;
        }

        /// <summary>
        /// Passes the call straight to the repository; nothing else in this class changes.
        /// </summary>
        public void CloseConnection()
        {
            repository.CloseConnection();
        }
    }
}
