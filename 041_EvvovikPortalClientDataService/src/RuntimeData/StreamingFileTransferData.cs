/*
 * Moves session files between the local disk and a streaming repository, writing state, progress
 * and local path onto each File object so the UI can follow the transfer. A download resolves the
 * local path and reuses or verifies bytes already on disk. It then asks the repository for the
 * rest at that byte offset, appends the returned stream to the file while pushing progress through
 * the WPF dispatcher, and confirms the result by MD5 checksum, making at most three passes.
 * Failures go to the message handler, and a final message is chosen from the last repository
 * status. Uploads check the session, arguments and local file, mark the file's state and hand off
 * to the repository.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using File = Evvovik.PortalClient.Domain.Model.File;
using Application = System.Windows.Application;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Keeps no per-transfer state of its own: progress, state and the local path live on the File
    /// passed to each call.
    /// </summary>
    public class StreamingFileTransferData : IStreamingFileTransferData
    {
        private readonly IStreamingFileTransferRepository repository;
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Exceptions thrown by the repository or while streaming during a download are passed to
        /// this handler and turned into ErrorOccured instead of reaching the caller.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        public StreamingFileTransferData(IStreamingFileTransferRepository repository, IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            this.repository = repository;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Appends the response stream to the local file in 64 KiB chunks until the stream reports
        /// end of data, updating progress after each chunk. It returns early with DownloadCanceled
        /// when the file's cancellation token is set. The response stream is disposed here in every
        /// case, so the caller must not reuse it.
        /// </summary>
        private async Task saveFileAsync(File file, Stream stream, long fileLength, System.Windows.Threading.Dispatcher threadingDispatcher)
        {
            // The target folder may not exist yet on a first download, so it is created before the
            // file is opened.
            var path = Path.GetDirectoryName(file.LocalFileName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Append mode keeps bytes from an earlier partial pass, so resumed data lands after
            // them rather than overwriting the start of the file.
            using (var writeStream = new FileStream(file.LocalFileName, FileMode.Append, FileAccess.Write))
            {
                var buffer = new byte[65536];
                try
                {
                    int readBytes;
                    while ((readBytes = await stream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                    {
                        // The check runs after a read but before the write, so the chunk just read
                        // is dropped; the finally block still closes both streams.
                        if (file.CancellationTokenSource.IsCancellationRequested)
                        {
                            file.CurrentFileState = FileState.DownloadCanceled;
                            return;
                        }

                        // Captured before the write, so TransferredBytes reports the position at
                        // the start of this chunk and lags the file by one chunk.
                        var downloadedBytes = writeStream.Position;
                        writeStream.Write(buffer, 0, readBytes);
                        // Integer arithmetic: with fileLength 200000 and 65536 bytes written,
                        // 6553600 / 200000 gives 32. A fileLength of 0 makes this division throw
                        // DivideByZeroException, which the caller's catch turns into ErrorOccured.
                        var progress = writeStream.Position * 100 / fileLength;
                        // Invoke is synchronous, so the copy loop waits until the UI thread has
                        // applied the new progress values before reading the next chunk.
                        threadingDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            file.TransferProgress = Convert.ToInt32(progress);
                            file.TransferredBytes = downloadedBytes;
                        }));
                    }
                }
                finally
                {
                    // Runs on normal end, on cancellation and on a read or write exception, so
                    // neither the network stream nor the file handle stays open.
                    stream.Dispose();
                    writeStream.Close();
                }
            }
        }

        /// <summary>
        /// Builds one pipe-separated line for the log, for example "tryCount = 2 | bytesLoaded = 0
        /// | file.Uid = ... | ", with a trailing separator after the result.
        /// </summary>
        private string getDownloadLogParameters(Evvovik.PortalClient.Domain.Model.File file, Evvovik.PortalClient.Domain.Model.Results.DownloadFileResult result, long bytesLoaded, int tryCount)
        {
            var logParams = new System.Text.StringBuilder();
            logParams.AppendFormat("tryCount = {0} | ", tryCount);
            logParams.AppendFormat("bytesLoaded = {0} | ", bytesLoaded);
            logParams.AppendFormat("file.Uid = {0} | ", file.Uid);
            logParams.AppendFormat("file.FileName = {0} | ", file.FileName);
            logParams.AppendFormat("file.FileType = {0} | ", file.FileType);
            logParams.AppendFormat("result = {0} | ", result);
            return logParams.ToString();
        }

        /// <summary>
        /// Picks the local path from the kind of file. An AssemblyFile keeps whatever LocalFileName
        /// it already has, an AdditionalFile gets a name derived from the session, and any other
        /// file gets an empty string. Callers assign the returned value to file.LocalFileName.
        /// </summary>
        public string GetLocalFileName(File file)
        {
            var localFileName = string.Empty;

            // Uses "is", so subclasses of AssemblyFile also keep their existing path.
            if (file is AssemblyFile)
            {
                localFileName = file.LocalFileName;
            }
            else if (file.FileType == FileType.AdditionalFile) // ITK files
            {
                // Example: SessionId S, Uid 42 and FileName "scan.stl" give "S_42.stl" in
                // RestorationDownloadPath, keeping only the extension of the remote name.
                localFileName = Path.Combine(runtimeData.RestorationDownloadPath,
                    string.Format("{0}_{1}{2}", runtimeData.SessionId, file.Uid,
                        Path.GetExtension(file.FileName))); //Uids aren't unique, but Sessions only have one session
            }
            else if (file.FileType == FileType.AdditionalFile) // PREP-Files
            {
                var tempDirectory = DirectoryHelper.GetPortalClientTempDirectory(runtimeData);
                localFileName = Path.Combine(tempDirectory, string.Format("{0}_{1}", file.Uid, file.FileName));

                if (!isInsideDirectory(tempDirectory, localFileName))
                {
                    throw new ArgumentException(string.Format("file name {0} is not valid", file.FileName));
                }
            }

            return localFileName;
        }

        /// <summary>
        /// Tells whether path resolves to a location under baseDirectory, after both are
        /// normalised, so ".." segments cannot step outside it.
        /// </summary>
        private static bool isInsideDirectory(string baseDirectory, string path)
        {
            // Combining with "." and calling GetFullPath normalises the base; a null base becomes
            // the empty string and is combined with ".".
            var basePath = Path.GetFullPath(Path.Combine(baseDirectory ?? string.Empty, "."));
            // The trailing separator stops a sibling such as "C:\Tmp2\a" from matching the base
            // "C:\Tmp".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            var fullPath = Path.GetFullPath(path);
            // Example: base "C:\Tmp\" and path "C:\Tmp\..\x.txt" resolve to "C:\x.txt", which does
            // not start with the base, so the result is false. The comparison ignores case.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Downloads one file into its local path, resuming from bytes already on disk, and makes
        /// up to three passes until the file is complete. It returns normally in every case after
        /// the argument checks. The outcome is left in file.CurrentFileState, and failures are
        /// reported through messageHandler.
        /// </summary>
        public async Task DownloadFileAsync(File file)
        {
            // The session check runs before the file null check, so a missing session throws
            // SessionException even when file is null.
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
            file.CurrentFileState = FileState.PreparingDownload;
            // Set once before the loop; every later existence check, delete and write in this call
            // uses this path.
            file.LocalFileName = GetLocalFileName(file);

            long bytesLoaded = 0; // zero, go and download file from here
            // Counts passes, not repository calls: a pass that finds the file already complete on
            // disk also counts.
            int tryCount = 0;

            // file SessionData from remote server
            DownloadFileResult response = new DownloadFileResult();

            do
            {
                tryCount++;
                // Each pass starts in Startup again, so an error of the previous pass is retried.
                file.CurrentFileState = FileState.PreparingDownload;

                // already downloaded - set state to downloaded
                if (System.IO.File.Exists(file.LocalFileName))
                {
                    // A partial file from an earlier pass or run becomes the resume offset sent to
                    // the repository.
                    var localFileInfo = new FileInfo(file.LocalFileName);
                    bytesLoaded = localFileInfo.Length;

                    // Only a file at least as large as the expected size is verified here; a
                    // smaller one is treated as partial and resumed.
                    if (bytesLoaded >= file.FileSize)
                    {
                        // Compared against the checksum held on the File itself, whereas a fresh
                        // download is checked against the checksum in the response.
                        if (Md5HashHelper.CompareChecksum(file.LocalFileName, file.Checksum))
                        {
                            // check if Bytes on local and remote match
                            file.CurrentFileState = FileState.DownloadCompleted;
                            response.Status = DownloadFileResultCode.DownloadFileSuccessful;
                        }
                        else
                        {
                            // A full-size file with the wrong checksum is discarded, and this pass
                            // downloads the file again from byte 0.
                            bytesLoaded = 0;
                            file.TransferProgress = 0;
                            System.IO.File.Delete(file.LocalFileName);
                        }
                    }
                }

                // Only a file still in Startup is requested, so a file found complete on disk
                // is not requested again.
                if (file.CurrentFileState == FileState.PreparingDownload)
                {
                    // A fresh result each pass, so a status from the previous pass cannot decide
                    // this one.
                    response = new DownloadFileResult();

                    // Exact type match, unlike the "is" test in GetLocalFileName: a subclass of
                    // AssemblyFile goes through the general DownloadFileAsync call.
                    if (file.GetType() == typeof(AssemblyFile))
                    {
                        try
                        {
                            // bytesLoaded is the offset the repository is asked to continue from;
                            // 0 means the whole file.
                            response = await repository.DownloadAssemblyFileAsync(runtimeData.SessionId, (AssemblyFile)file, bytesLoaded);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex, false, PortalMessageBoxType.eMBT_Ok, SiEStringResource.Global_ErrorCaption,
                                SiEStringResource.Error_Global_Unknown, SiEStringResource.Error_DownloadFile_General,
                                true, true, LogType.Info, "", null, false, "");
                            // After a thrown exception, response stays the fresh result created
                            // for this pass, so the status checks below decide whether the partial
                            // file is kept.
                            file.CurrentFileState = FileState.ErrorOccured;
                        }
                    }
                    else
                    {
                        try
                        {
                            response = await repository.DownloadFileAsync(runtimeData.SessionId, file, bytesLoaded);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_Ok, SiEStringResource.Global_ErrorCaption,
                                SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_General,
                                true, true, LogType.Info, "", null, false, "");
                            file.CurrentFileState = FileState.ErrorOccured;
                        }
                    }

                    // Any status other than success drops the partial file, so the next pass
                    // starts again from byte 0.
                    if (response.Status != DownloadFileResultCode.DownloadFileSuccessful)
                    {
                        bytesLoaded = 0;
                        file.TransferProgress = 0;
                        if (System.IO.File.Exists(file.LocalFileName))
                        {
                            System.IO.File.Delete(file.LocalFileName);
                        }
                    }

                    if (response.Status == DownloadFileResultCode.DownloadFileSuccessful)
                    {
                        // starting to download - create local file
                        // and ask until FileLength is reached
                        try
                        {
                            // Needs a running WPF application, because progress updates are pushed
                            // through Application.Current.Dispatcher.
                            await this.saveFileAsync(file, response.FileByteStream, response.FileLength, Application.Current.Dispatcher);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_Ok, SiEStringResource.Global_ErrorCaption,
                                SiEStringResource.Error_Streaming_Read, SiEStringResource.Error_DownloadFile_General,
                                true, true, LogType.Info, "", null, false, "");
                            file.CurrentFileState = FileState.ErrorOccured;
                        }

                        // A cancelled download stops retrying. No closing message follows, because
                        // the state is DownloadCanceled rather than ErrorOccured.
                        if (file.CurrentFileState == FileState.DownloadCanceled)
                        {
                            break;
                        }

                        // check if Checksums match
                        if (Md5HashHelper.CompareChecksum(file.LocalFileName, response.Checksum))
                        {
                            file.CurrentFileState = FileState.DownloadCompleted;
                            messageHandler.HandleResultSuccessful(SiEStringResource.Global_ProgressText_FileDownload, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                        }
                        else
                        {
                            // Leaves the loop condition true, so another pass follows. That pass
                            // finds the full-size file, checks it against file.Checksum, and
                            // deletes and re-downloads it if it does not match.
                            file.CurrentFileState = FileState.ErrorOccured;
                        }
                    }
                    else if (response.Status == DownloadFileResultCode.UnknownError)
                    {
                        // These statuses are reported without blocking and leave the state as
                        // PreparingDownload, so the loop tries again while passes remain.
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_NullReference, false, false, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                    }
                    else if (response.Status == DownloadFileResultCode.InvalidFileId)
                    {
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_ExceptionOnStreaming, false, false, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                    }
                    else if (response.Status == DownloadFileResultCode.DownloadFileFailed)
                    {
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_BadResourceID, false, false, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                    }
                    else if (response.Status == DownloadFileResultCode.DownloadFileFailed)
                    {
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.ChecksumFailed, false, false, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                    }
                    else if (response.Status == DownloadFileResultCode.InsufficientPermission)
                    {
                        // A permission failure ends the retries at once, because another pass
                        // would get the same answer.
                        file.CurrentFileState = FileState.ErrorOccured;
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_Licence_MissingDownloadFile, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                        break;
                    }
                    else if (response.Status == DownloadFileResultCode.InvalidFileId)
                    {
                        file.CurrentFileState = FileState.ErrorOccured;
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_LabelDownload, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                        break;
                    }
                    else if (response.Status == DownloadFileResultCode.InsufficientPermission)
                    {
                        file.CurrentFileState = FileState.ErrorOccured;
                        await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Global_ProgressText_FileDownload, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                        break;
                    }
                    else if (response.Status == DownloadFileResultCode.InvalidSession)
                    {
                        // An invalid session also ends the retries immediately.
                        file.CurrentFileState = FileState.ErrorOccured;
                        await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Global_ProgressText_FileDownload, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                        break;
                    }
                }

            } while (tryCount < 3 && file.CurrentFileState != FileState.DownloadCompleted);

            // Check if the file could have been downloaded - if not SHOW AN ERROR because it's required for the session!
            if (response.Status == DownloadFileResultCode.DownloadFileSuccessful && file.CurrentFileState == FileState.ErrorOccured)
            {
                // Reached when the last request succeeded but the checksum check or the stream
                // copy still failed after the final pass.
                await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFileList_TransferComplete, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
            }
            else if (response.Status == DownloadFileResultCode.UnknownError)
            {
                // The retries ran out on UnknownError; the message depends on whether the file is
                // an additional file.
                file.CurrentFileState = FileState.ErrorOccured;

                if (file.FileType == FileType.AdditionalFile)
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_EmptyResourceId, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_EmptyDocumentId, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
                }
            }
            else if (response.Status == DownloadFileResultCode.DownloadFileFailed)
            {
                // Retries ran out on DownloadFileFailed; it is reported as a checksum failure with
                // the blocking flags set.
                file.CurrentFileState = FileState.ErrorOccured;
                await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.ChecksumFailed, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
            }
            else if (response.Status == DownloadFileResultCode.InvalidFileId)
            {
                // Retries ran out on InvalidFileId; this time it is reported with the blocking
                // flags set.
                file.CurrentFileState = FileState.ErrorOccured;
                await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_ExceptionOnStreaming, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
            }
            else if (response.Status == DownloadFileResultCode.DownloadFileFailed)
            {
                file.CurrentFileState = FileState.ErrorOccured;
                await messageHandler.HandleResultFailedAsync(SiEStringResource.Global_ProgressText_FileDownload, SiEStringResource.Error_DownloadFile_BadResourceID, true, true, LogType.Info, false, false, this.getDownloadLogParameters(file, response, bytesLoaded, tryCount));
            }
        }

        /// <summary>
        /// Checks the session, repository, arguments and local file, then marks the file as
        /// Uploading and returns the repository's result unchanged. retryCount is passed through to
        /// the repository.
        /// </summary>
        public virtual async Task<UploadFileResult> UploadFileAsync(File file, Domain.Model.Order order, System.Threading.CancellationToken cancellationToken, int retryCount = 0)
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

            // the local file doesn't exist, we can't continue
            if (!System.IO.File.Exists(file.LocalFileName))
            {
                // Thrown before any state change, so the file keeps its previous progress and
                // state.
                throw new System.IO.FileNotFoundException(string.Format("file {0} not found", file.LocalFileName));
            }

            file.TransferProgress = 0;
            file.CurrentFileState = FileState.Uploading;
            return await repository.UploadFileAsync(runtimeData.SessionId, file, order, retryCount);
        }

        /// <summary>
        /// Returns how many bytes of the file are already on disk, or 0 when no local file exists
        /// or its size cannot be read. It also overwrites file.LocalFileName with the path from
        /// GetLocalFileName.
        /// </summary>
        public long GetDownloadedBytes(File file)
        {
            long bytesLoaded = 0;
            file.LocalFileName = this.GetLocalFileName(file);

            // check if already exists
            if (System.IO.File.Exists(file.LocalFileName))
            {
                try
                {
                    var localFileInfo = new System.IO.FileInfo(file.LocalFileName);
                    bytesLoaded = localFileInfo.Length;
                }
                catch (Exception ex)
                {
                    // The error is handled here and not rethrown, so the caller sees 0 bytes.
                    messageHandler.HandleException(ex, false, PortalMessageBoxType.eMBT_Ok, SiEStringResource.Global_ErrorCaption,
                        SiEStringResource.Error_Global_Unknown, SiEStringResource.Error_DownloadFile_General,
                        true, true, LogType.Info, "", null, false, "");
                }
            }

            return bytesLoaded;
        }

        /// <summary>
        /// Passes straight through to the repository.
        /// </summary>
        public void CloseConnections()
        {
            this.repository.CloseConnections();
        }
    
        /// <summary>
        /// Uploads a file of the order through the repository's `UploadInfiniDentFileAsync`. Progress is
        /// reported with retry count 0; the repository's result is not inspected.
        /// </summary>
        public async Task UploadInfiniDentFileAsync(Domain.Model.File file, Order order)
        {
            // Same checks in the same order as UploadFileAsync: session, repository, file, order,
            // then the local file on disk.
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
            // Unlike UploadFileAsync, the file is marked Pending rather than Uploading before the
            // hand-off.
            file.CurrentFileState = FileState.Pending;
            await repository.UploadInfiniDentFileAsync(runtimeData.SessionId, file, order);
        }
    }
}
