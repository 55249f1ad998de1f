/*
 * Client-side file handling for orders and chat: open-file dialogs pick local files, which are
 * checked for content, allowed extension and size, then wrapped in File objects carrying an MD5
 * checksum. The Add*Async methods take such a File and pass it to addFileAsync, which picks the
 * order or message service by FileType and, on success, stores the server id on the file and in
 * the order's upload info. The five repository-backed methods all refuse to run without a session
 * id or a repository, and pass the current session id along with each request. The thumbnail,
 * avatar and work ticket helpers wrap those calls, report exceptions through the message handler,
 * and turn returned bytes into frozen BitmapImages or a file on disk. For dental case files, a
 * "<local name>.md5" file next to the download keeps the last server checksum, and expired files
 * under the client temp directory are collected and deleted on request.
 */
namespace Evvovik.PortalClient.DataService.RuntimeData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    using Domain;
    using Domain.Exceptions;
    using Domain.Helper;
    using Domain.Model;
    using Domain.Model.Enum;
    using Domain.Model.Results;
    using DataService;
    using Repository.Interface;
    using Domain.RuntimeData.Interface;
    using Evvovik.PortalClient.DataService.Helper;

    using File = Domain.Model.File;
    using PortalMessageBoxType = Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;
    using SiEStringResource = Domain.PortalClientResourceManager.SiEStringResource;

    /// <summary>
    /// Stateless apart from the injected services; every File and Order it works on is owned by the
    /// caller and changed in place.
    /// </summary>
    public class FileTransferData : IFileTransferData
    {
        /// <summary>
        /// Target of the session-bound server calls; it is null-checked on each call rather than in
        /// the constructor, and a null value surfaces as a RepositoryException.
        /// </summary>
        private readonly IFileTransferRepository repository;
        /// <summary>
        /// Registers additional and dental case files with an order in addFileAsync; chat files go
        /// through messageData instead.
        /// </summary>
        private readonly IOrderData orderData;
        private readonly IMessageData messageData;
        /// <summary>
        /// Supplies the session id checked by every repository-backed method, plus the extension
        /// lists, size limits, file count limit and image preview filter used during validation.
        /// </summary>
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Used both for plain logging and for HandleException, which turns a caught exception into
        /// a log entry and, depending on its arguments, a message box.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Only stores the dependencies; nothing is validated here, so a missing service fails
        /// later, at its first use.
        /// </summary>
        public FileTransferData(
            IFileTransferRepository fileTransferRepository,
            IOrderData orderData,
            IMessageData messageData,
            IRuntimeData runtimeData,
            IMessageHandler messageHandler)
        {
            this.repository = fileTransferRepository;
            this.orderData = orderData;
            this.messageData = messageData;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
        }

        #region private

        /// <summary>
        /// Bounds for the local preview built by AddAdditionalFileAsync and the defaults of
        /// GetFileThumbnail; calcThumbnailDimensions can make the longer side exceed them.
        /// </summary>
        private const int defaultThumbnailWidth = 44;
        private const int defaultThumbnailHeight = 44;

        /// <summary>
        /// Returns false when the file does not exist or has no extension. The filter is a
        /// comma-separated list of extensions that include the leading dot, because
        /// Path.GetExtension returns ".stl" for "scan.stl".
        /// </summary>
        private bool checkFileExtension(string localFileName, string fileExtensionFilter)
        {
            bool isExtensionValid = false;

            if (System.IO.File.Exists(localFileName))
            {
                string localFileExtension = Path.GetExtension(localFileName);
                if (!string.IsNullOrWhiteSpace(localFileExtension))
                {
                    // Both sides are upper-cased, so ".stl" matches a filter entry ".STL". Entries
                    // are not trimmed, though, so a filter written as ".stl, .ply" would never
                    // match ".ply" because of the space.
                    isExtensionValid = fileExtensionFilter.ToUpper().Split(',').Contains(localFileExtension.ToUpper());
                }
            }

            return isExtensionValid;
        }

        /// <summary>
        /// A missing file counts as invalid. maxFileSize is in bytes, because FileInfo.Length is.
        /// </summary>
        private bool checkFileSize(string localFileName, int maxFileSize)
        {
            bool isFileSizeValid = false;

            if (System.IO.File.Exists(localFileName))
            {
                FileInfo fileInfo = new FileInfo(localFileName);
                // Strictly less than the limit: a file exactly maxFileSize bytes long is rejected.
                isFileSizeValid = fileInfo.Length < maxFileSize;
            }

            return isFileSizeValid;
        }

        /// <summary>
        /// Builds an OpenFileDialog filter string in the form "description|patterns". For
        /// ".stl,.ply" the result is " *.stl, *.ply|*.stl;*.ply": the comma-joined part is the
        /// label, and the semicolon-joined part is what the dialog actually filters on.
        /// </summary>
        private string getFileDialogFilter(string allowedExtensions)
        {
            string[] splittedExtensions = allowedExtensions.Split(',');
            StringBuilder builder = new StringBuilder();
            builder.Append(string.Join(",", splittedExtensions.Select(i => string.Format(" *{0}", i))));
            builder.Append("|");
            builder.Append(string.Join(";", splittedExtensions.Select(i => string.Format("*{0}", i))));

            return builder.ToString();
        }

        /// <summary>
        /// Shared upload registration for all file types. It validates the arguments, reads the
        /// size and creation time from disk, calls the service that matches file.FileType, and
        /// copies the server result back onto the file and order only on success. A failure to read
        /// the file info, a remote exception, or a FileType with no branch all leave the freshly
        /// constructed result in place and are never rethrown.
        /// </summary>
        private async Task<AddFileResult> addFileAsync(Order order, File file)
        {
            if (order == null)
            {
                throw new ArgumentException("order is null");
            }

            if (file == null)
            {
                throw new ArgumentException("file is null");
            }

            if (string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                throw new ArgumentException("localFileName is null or whitespace");
            }

            // Returned unchanged whenever no remote call completes, so callers must check Status,
            // not just for an exception.
            AddFileResult retVal = new AddFileResult();

            FileInfo fileInfo = null;
            try
            {
                messageHandler.LogDebug(string.Format("addFileAsync - getting file info for file: {0}", file.LocalFileName));
                // Wrapped in try so an invalid path is logged and skips the upload, without
                // throwing to the caller.
                fileInfo = new FileInfo(file.LocalFileName);
            }
            catch (Exception ex)
            {
                messageHandler.LogError(string.Format("Could not get file info: {0}", ex.GetBaseException()));
            }

            if (fileInfo != null)
            {
                // Marked as uploading before the remote call, and stays so even if that call
                // fails.
                file.CurrentFileState = FileState.Uploading;

                switch (file.FileType)
                {
                    case FileType.AdditionalFile:
                        try
                        {
                            // fileInfo.Length is read inside the try, so a file deleted since
                            // selection throws here and is reported through HandleException.
                            retVal = await orderData.AddAdditionalFileAsync(order.Uid, file.FileName, file.LocalFileName, fileInfo.Length, fileInfo.CreationTime, file.Checksum);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex,
                                true,
                                PortalMessageBoxType.eMBT_Ok,
                                SiEStringResource.TextInformation,
                                SiEStringResource.ErrorAddFileAsync,
                                SiEStringResource.ErrorMarkerText);
                        }
                        break;

                    case FileType.DentalCaseFile:
                        try
                        {
                            retVal = await orderData.AddDentalCaseFileAsync(order.Uid, file.FileName, file.LocalFileName, fileInfo.Length, fileInfo.CreationTime, file.Checksum);
                        }
                        catch (Exception ex)
                        {
                           messageHandler.HandleException(ex,
                                true,
                                PortalMessageBoxType.eMBT_Ok,
                                SiEStringResource.TextInformation,
                                SiEStringResource.ErrorAddDentalCaseFileAsync,
                                SiEStringResource.ErrorMarkerText);
                        }
                        break;

                    case FileType.ChatFile:
                        try
                        {
                            // Chat files are registered against the order's message thread and are
                            // not added to order.OrderUploadInfo below.
                            retVal = await messageData.AddMessageFileAsync(order.Uid, file.FileName, file.LocalFileName, fileInfo.Length, fileInfo.CreationTime, file.Checksum);
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex,
                                true,
                                PortalMessageBoxType.eMBT_Ok,
                                SiEStringResource.TextInformation,
                                SiEStringResource.ErrorAddMessageFileAsync,
                                SiEStringResource.ErrorMarkerText);
                        }
                        break;
                }

                // Only a successful registration gives the local File its server id and size; any
                // other status leaves Uid and FileSize as they were.
                if (AddFileResultCode.AddFileSuccessful == retVal.Status)
                {
                    file.Uid = retVal.FileId;
                    file.CurrentFileState = FileState.Uploading;
                    file.FileSize = fileInfo.Length;
                    if (file.FileType == FileType.AdditionalFile)
                    {
                        // Additional files are collected in the order's upload info, while the
                        // single dental case file replaces DentalCaseFileUploadInfo, together with
                        // the file's CancellationTokenSource.
                        order.OrderUploadInfo.AddAdditionalFile(file);
                    }
                    else if (file.FileType == FileType.DentalCaseFile)
                    {
                        order.OrderUploadInfo.DentalCaseFileUploadInfo = new UploadInfo(file.Uid, file.FileSize, file.CancellationTokenSource);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Scales the image so that its shorter side becomes the larger of the two bounds, keeping
        /// the aspect ratio; the incoming width and height are overwritten. Example: bounds 44x44
        /// with a 400x200 image give factor 44/200 = 0.22, so height 44 and width 88. The longer
        /// side can therefore exceed its bound. With a zero-sized image the factor becomes infinite
        /// and Convert.ToInt32 throws OverflowException.
        /// </summary>
        private void calcThumbnailDimensions(ref int width, ref int height, int maxThumbWidth, int maxThumbHeight, int imgWidth, int imgHeight)
        {
            double factor = 1d;
            if (maxThumbWidth < maxThumbHeight)
            {
                // calc thumbnail dimension by height
                factor = ((double)maxThumbHeight / Math.Min(imgWidth, imgHeight));
            }
            else
            {
                // calc thumbnail dimension by width
                factor = ((double)maxThumbWidth / Math.Min(imgWidth, imgHeight));
            }
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // rather than truncating.
            height = Convert.ToInt32(imgHeight * factor);
            width = Convert.ToInt32(imgWidth * factor);
        }

        /// <summary>
        /// Collects expired files from the client temp directory and from every directory below it
        /// at any depth. Each directory is listed non-recursively, so every file appears once. A
        /// missing temp directory yields an empty list.
        /// </summary>
        private List<string> getExpiredFiles(int additionalFilesExpirationDuration)
        {
            List<string> filesToDelete = new List<string>();

            string portalClientTempDirectory = DirectoryHelper.GetPortalClientTempDirectory(this.runtimeData);

            if (Directory.Exists(portalClientTempDirectory))
            {
                string[] subDirectories = null;
                try
                {
                    // AllDirectories returns the whole nested tree at once; if the listing fails,
                    // the error is reported and only the root is scanned below.
                    subDirectories = Directory.GetDirectories(portalClientTempDirectory, "*", System.IO.SearchOption.AllDirectories);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex,
                        false,
                        PortalMessageBoxType.eMBT_Ok,
                        SiEStringResource.TextInformation,
                        SiEStringResource.ErrorCleanTempFileAsync,
                        SiEStringResource.ErrorMarkerText,
                        true,
                        true,
                        LogType.Error,
                        string.Format("Could not get sub directories for directory {0}", portalClientTempDirectory));
                }

                if (subDirectories != null && subDirectories.Count() > 0)
                {
                    foreach (string subDir in subDirectories)
                    {
                        filesToDelete.AddRange(this.getExpiredFilesFromDirectory(subDir, additionalFilesExpirationDuration));
                    }
                }
                // The root is scanned last and is also scanned when it has no subdirectories.
                filesToDelete.AddRange(this.getExpiredFilesFromDirectory(portalClientTempDirectory, additionalFilesExpirationDuration));
            }
            return filesToDelete;
        }

        /// <summary>
        /// Returns paths in this directory, but not in its subdirectories, whose creation time is
        /// before local midnight today minus the given number of days. Listing or per-file errors
        /// are reported and skip the affected entries without stopping the scan.
        /// </summary>
        private List<string> getExpiredFilesFromDirectory(string directory, int additionalFilesExpirationDuration)
        {
            List<string> filesToDelete = new List<string>();

            string[] files = null;
            try
            {
                files = Directory.GetFiles(directory);
            }
            catch (Exception ex)
            {
                this.messageHandler.HandleException(ex,
                    false,
                    PortalMessageBoxType.eMBT_Ok,
                    SiEStringResource.TextInformation,
                    SiEStringResource.ErrorCleanTempFileAsync,
                    SiEStringResource.ErrorMarkerText,
                    true,
                    true,
                    LogType.Error,
                    string.Format("Could not get files from directory {0}", directory));
            }

            if (files != null && files.Count() > 0)
            {
                foreach (string filePath in files)
                {
                    FileInfo fileInfo = null;
                    try
                    {
                        fileInfo = new FileInfo(filePath);
                    }
                    catch (Exception ex)
                    {
                        this.messageHandler.HandleException(ex,
                            false,
                            PortalMessageBoxType.eMBT_Ok,
                            SiEStringResource.TextInformation,
                            SiEStringResource.ErrorCleanTempFileAsync,
                            SiEStringResource.ErrorMarkerText,
                            true,
                            true,
                            LogType.Error,
                            string.Format("Could not get file info for file {0}", filePath));
                    }
                    if (fileInfo != null)
                    {
                        // Since the cutoff is today's midnight, a duration of 7 treats a file
                        // created late seven days ago as still valid and one created the day
                        // before that as expired. A duration of 0 expires everything created
                        // before today.
                        if (fileInfo.CreationTime < DateTime.Now.Date.AddDays(-additionalFilesExpirationDuration))
                        {
                            this.messageHandler.LogDebugFormat("File {0} is expired, creation time: {1}", LogHelper.Args(filePath, fileInfo.CreationTime));
                            filesToDelete.Add(filePath);
                        }
                    }
                }
            }

            return filesToDelete;
        }

        /// <summary>
        /// Reads the server checksum that was stored beside the local file as
        /// "&lt;LocalFileName&gt;.md5". It returns an empty string when no such file exists, which
        /// PrepareDownloadAsync treats as a different checksum. Non-dental-case files are rejected
        /// with ArgumentException.
        /// </summary>
        protected virtual string getServerHashForDentalCaseFile(File file)
        {
            string retVal = string.Empty;

            if (string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                throw new ArgumentNullException("file.LocalFileName is null or whitespace");
            }

            if (file.FileType != FileType.DentalCaseFile)
            {
                throw new ArgumentException("File is not a dental case file");
            }

            string fileHashName = string.Format("{0}.md5", file.LocalFileName);
            if (System.IO.File.Exists(fileHashName))
            {
                using (TextReader reader = new StreamReader(fileHashName))
                {
                    retVal = reader.ReadToEnd();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Overwrites the "&lt;LocalFileName&gt;.md5" file with the given checksum, creating it if
        /// needed. It accepts only dental case files with a non-blank local path.
        /// </summary>
        protected virtual void saveServerHashForDentalCaseFile(File file, string serverHash)
        {
            if (string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                throw new ArgumentNullException("file.LocalFileName is null or whitespace");
            }

            if (file.FileType != FileType.DentalCaseFile)
            {
                throw new ArgumentException("File is not a dental case file");
            }

            using (TextWriter writer = new StreamWriter(string.Format("{0}.md5", file.LocalFileName), false))
            {
                writer.Write(serverHash);
            }
        }

        #endregion private

        #region interface

        /// <summary>
        /// Guard order: session first, then repository, then the argument. The remote call gets the
        /// current session id, not one supplied by the caller.
        /// </summary>
        public virtual async Task<GetWorkTicketResult> GetWorkTicketAsync(Guid orderId, WorkTicketType workTicketType)
        {
            GetWorkTicketResult retVal;

            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ermSessionExceptionMessage));
            }

            if (repository == null)
            {
                throw new RepositoryException("filetransfer");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            retVal = await repository.GetWorkTicketAsync(runtimeData.SessionId, orderId, workTicketType);

            return retVal;
        }

        /// <summary>
        /// Asks the repository to prepare the file, then compares the server checksum with the
        /// stored sidecar. When the two differ, the local copy is deleted and the new checksum is
        /// stored, so the next download fetches current content. On a successful status,
        /// getServerHashForDentalCaseFile throws ArgumentException for any file that is not a
        /// dental case file.
        /// </summary>
        public virtual async Task<PrepareDownloadResult> PrepareDownloadAsync(File file, System.Threading.CancellationToken cancellationToken)
        {
            PrepareDownloadResult retVal;

            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ermSessionExceptionMessage));
            }

            if (repository == null)
            {
                throw new RepositoryException("filetransfer");
            }

            if (file == null)
            {
                throw new ArgumentNullException("file is null");
            }

            if (string.IsNullOrWhiteSpace(file.LocalFileName))
            {
                throw new ArgumentException("file.LocalFileName is null or whitespace");
            }

            retVal = await repository.PrepareDownloadAsync(runtimeData.SessionId, file, cancellationToken);

            // The stored hash is read before anything is deleted. A missing sidecar reads as an
            // empty string, so the first successful prepare always deletes any existing local file
            // and writes the sidecar.
            if ((PrepareDownloadResultCode.PrepareDownloadSuccessful == retVal.Status)
             && !getServerHashForDentalCaseFile(file).Equals(retVal.Checksum))
            {
                //checksum is different... file has to be downloaded!
                //download only DentalCaseFiles, because AdditionalFiles have to be saved and OrderMails uses attachments only for transfer. These files must not be saved !!!

                //delete downloaded file if exists
                if (System.IO.File.Exists(file.LocalFileName))
                {
                    // Deleted before the sidecar is rewritten: if the delete throws, the old
                    // checksum remains and the next call detects the mismatch again.
                    System.IO.File.Delete(file.LocalFileName);
                }

                //Update the ChecksumFile
                saveServerHashForDentalCaseFile(file, retVal.Checksum);
            }

            return retVal;
        }

        /// <summary>
        /// Only zero bounds are rejected; any other value, including a negative one, is passed
        /// straight to the repository.
        /// </summary>
        public virtual async Task<GetThumbnailPreviewResult> GetThumbnailPreviewAsync(Guid fileId, int maxThumbWidth, int maxThumbHeight)
        {
            GetThumbnailPreviewResult retVal;

            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ermSessionExceptionMessage));
            }

            if (repository == null)
            {
                throw new RepositoryException("filetransfer");
            }

            if (fileId == Guid.Empty)
            {
                throw new ArgumentException("fileId is empty");
            }

            if (maxThumbWidth == 0)
            {
                throw new ArgumentException("maxThumbWidth is 0");
            }

            if (maxThumbHeight == 0)
            {
                throw new ArgumentException("maxThumbHeight is 0");
            }

            retVal = await repository.GetThumbnailPreviewAsync(runtimeData.SessionId, fileId, maxThumbWidth, maxThumbHeight);

            return retVal;
        }

        /// <summary>
        /// Same guards as GetThumbnailPreviewAsync. useFlatDefaultIcon is passed through to the
        /// repository unchanged, with no local handling.
        /// </summary>
        public virtual async Task<GetThumbnailPreviewResult> GetAvatarThumbnailAsync(Guid userId, int maxThumbWidth, int maxThumbHeight, bool useFlatDefaultIcon)
        {
            GetThumbnailPreviewResult retVal;

            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ermSessionExceptionMessage));
            }

            if (repository == null)
            {
                throw new RepositoryException("filetransfer");
            }

            if (userId == Guid.Empty)
            {
                throw new ArgumentException("userId is empty");
            }

            if (maxThumbWidth == 0)
            {
                throw new ArgumentException("maxThumbWidth is 0");
            }

            if (maxThumbHeight == 0)
            {
                throw new ArgumentException("maxThumbHeight is 0");
            }

            retVal = await repository.GetAvatarThumbnailAsync(runtimeData.SessionId, userId, maxThumbWidth, maxThumbHeight, useFlatDefaultIcon);

            return retVal;
        }

        /// <summary>
        /// notifyUserOnNegativeResult is handed to the repository, and this method adds no user
        /// notification of its own.
        /// </summary>
        public virtual async Task<GetFileResult> GetFileAsync(Guid fileId, bool notifyUserOnNegativeResult)
        {
            GetFileResult retVal;

            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ermSessionExceptionMessage));
            }

            if (repository == null)
            {
                throw new RepositoryException("filetransfer");
            }

            if (Guid.Empty.Equals(fileId))
            {
                throw new ArgumentException("fileId is empty");
            }

            retVal = await repository.GetFileAsync(runtimeData.SessionId, fileId, notifyUserOnNegativeResult);

            return retVal;
        }

        /// <summary>
        /// Shows a multi-select dialog filtered to the allowed additional-file extensions and
        /// returns one File per selected file that passes all checks. Cancelling, or choosing more
        /// than MaxAdditionalFiles files, returns an empty list; in the second case the whole
        /// selection is dropped after a message. Rejected files are listed together in a single
        /// info box.
        /// </summary>
        public List<File> CreateAdditionalFiles()
        {
            List<File> retVal = new List<File>();

            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Multiselect = true;
            fileDialog.Filter = this.getFileDialogFilter(this.runtimeData.AllowedAdditionalFileExtensions);

            Nullable<bool> result = fileDialog.ShowDialog();

            if (result == true)
            {
                // The count limit applies to the whole selection before any file is checked, so
                // one file too many rejects all of them.
                if (fileDialog.FileNames.Count() <= runtimeData.MaxAdditionalFiles)
                {
                    int counterFileSizeExceeded = 0;
                    StringBuilder filesExceedLimit = new StringBuilder();

                    foreach (string fileName in fileDialog.FileNames)
                    {
                        bool isFileValid = true;
                        // All three checks run for every file, so one file can add up to three
                        // lines and raise the counter up to three times; the counter counts failed
                        // checks, not failed files.
                        if (new FileInfo(fileName).Length <= 0)
                        {
                            // File is empty, cannot be uploaded
                            filesExceedLimit.AppendLine(string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorNoContentFile), fileName));
                            messageHandler.LogWarn(string.Format("File has no content: {0}", fileName));
                            ++counterFileSizeExceeded;
                            isFileValid = false;
                        }
                        if (!this.checkFileExtension(fileName, this.runtimeData.AllowedAdditionalFileExtensions))
                        {
                            // Extension of file not allowed
                            filesExceedLimit.AppendLine(string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorExtensionNotAllowedFile), fileName));
                            messageHandler.LogWarn(string.Format("Extension not allowed: {0}", fileName));
                            ++counterFileSizeExceeded;
                            isFileValid = false;
                        }
                        if (!this.checkFileSize(fileName, this.runtimeData.AdditionalFilesMaxFileSize))
                        {
                            // File exceeds the file size limit
                            filesExceedLimit.AppendLine(string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorFileSizeExceeded), (this.runtimeData.AdditionalFilesMaxFileSize / 1024) / 1024, fileName));
                            messageHandler.LogWarn(string.Format("File is too large: {0}", fileName));
                            ++counterFileSizeExceeded;
                            isFileValid = false;
                        }
                        if (isFileValid)
                        {
                            //Create File
                            File file = new File();
                            // The MD5 checksum is computed from the file content at selection time
                            // and later passed to the service in addFileAsync.
                            file.Checksum = Md5HashHelper.GetMd5Hash(fileName);
                            file.LocalFileName = fileName;
                            file.FileName = Path.GetFileName(fileName);
                            file.CurrentFileState = FileState.Uploading;
                            file.FileType = FileType.AdditionalFile;
                            retVal.Add(file);
                        }
                    }

                    // The info box appears once, after the loop, only when at least one check
                    // failed; valid files are still returned.
                    if (counterFileSizeExceeded > 0)
                    {
                        messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.TextInformation), filesExceedLimit.ToString());
                    }
                }
                else
                {
                    messageHandler.LogWarn(string.Format("More than {0} AdditionalFiles for Upload selected.", runtimeData.MaxAdditionalFiles));
                    messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.TextInformation), PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.UploadMaxAdditionalFiles));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Single-file version for chat attachments, using the chat extension list and chat size
        /// limit. Unlike CreateAdditionalFiles, it stops at the first failed check, shows one
        /// message for it and returns null. Cancelling the dialog also returns null.
        /// </summary>
        public File CreateAdditionalChatFile()
        {
            File file = null;

            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Title = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.FileTransferChatDataOpenFileDialog);
            fileDialog.Filter = this.getFileDialogFilter(this.runtimeData.ChatAdditionalFileExtensions);

            Nullable<bool> result = fileDialog.ShowDialog();
            if (result == true)
            {
                // File is empty, cannot be uploaded
                if (new FileInfo(fileDialog.FileName).Length <= 0)
                {
                    messageHandler.LogWarn(string.Format("File has no content: {0}", fileDialog.FileName));
                    messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.TextInformation), string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorNoContentFile), fileDialog.FileName) + Environment.NewLine);
                    return null;
                }
                // Extension of file not allowed
                if (!this.checkFileExtension(fileDialog.FileName, this.runtimeData.ChatAdditionalFileExtensions))
                {
                    messageHandler.LogWarn(string.Format("Extension not allowed: {0}", fileDialog.FileName));
                    messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.TextInformation), string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorExtensionNotAllowedFile), fileDialog.FileName) + Environment.NewLine);
                    return null;
                }
                // File exceeds the file size limit
                if (!this.checkFileSize(fileDialog.FileName, this.runtimeData.ChatMaxFileSize))
                {
                    messageHandler.LogWarn(string.Format("File is too large: {0}", fileDialog.FileName));
                    // Integer division, so the message shows whole megabytes rounded down.
                    int maxSizeMb = (this.runtimeData.ChatMaxFileSize / 1024) / 1024;
                    messageHandler.ShowInfoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.TextInformation), string.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorFileSizeExceeded), maxSizeMb, fileDialog.FileName) + Environment.NewLine);
                    return null;
                }

                //Create File
                file = new File
                {
                    Checksum = Md5HashHelper.GetMd5Hash(fileDialog.FileName),
                    LocalFileName = fileDialog.FileName,
                    FileName = Path.GetFileName(fileDialog.FileName),
                    CurrentFileState = FileState.Uploading,
                    FileType = FileType.AdditionalFile
                };
            }

            // The file is created with FileType AdditionalFile; addFileAsync chooses its remote
            // call from this value, so the type decides which service receives the upload.
            return file;
        }

        /// <summary>
        /// Lets the user pick a single dental case file, with the dialog filter and title taken
        /// from resources. No empty, extension or size check is applied here. Cancelling returns
        /// null.
        /// </summary>
        public File CreateInfiniDentFile()
        {
            File retVal = null;

            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Filter = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.InfiniDent3shapeFileDialogFilter);
            fileDialog.Title = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.InfiniDent3shapeFileDialogTitle);
            fileDialog.Multiselect = false;

            Nullable<bool> result = fileDialog.ShowDialog();

            if (result == true)
            {
                string fileName = fileDialog.FileName;

                retVal = new File();
                retVal.Checksum = Md5HashHelper.GetMd5Hash(fileName);
                retVal.LocalFileName = fileName;
                retVal.FileName = Path.GetFileName(fileName);
                retVal.CurrentFileState = FileState.Uploading;
                retVal.FileType = FileType.DentalCaseFile;
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the order's work ticket and, on success, saves the bytes to a file named after
        /// the order number in the current working directory, overwriting any earlier copy. The
        /// saved file is then passed to Process.Start for the system to open. Request errors are
        /// reported through HandleException, while write errors are only logged and skip the
        /// opening step.
        /// </summary>
        public async Task ShowWorkticket(Order order)
        {
            GetWorkTicketResult workticketResult = new GetWorkTicketResult();
            try
            {
                // If this throws, workticketResult keeps its initial value and the status check
                // below decides whether anything is written.
                workticketResult = await this.GetWorkTicketAsync(order.Uid, WorkTicketType.PDF);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex,
                    true,
                    PortalMessageBoxType.eMBT_Ok,
                    SiEStringResource.TextInformation,
                    SiEStringResource.ErrorDownloadWorkticket,
                    SiEStringResource.ErrorMarkerText);
            }

            if (GetWorkTicketResultCode.GetWorkTicketSuccessful == workticketResult.Status)
            {
                string fileName = string.Format("EVVOVIK_Connect_{0}_{1}.xps",
                    PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.FileTransferShippingConfirmation),
                    order.OrderNumber);

                bool fileCreated = false;
                try
                {
                    System.IO.File.WriteAllBytes(fileName, workticketResult.WorkTicket);
                    fileCreated = true;
                }
                catch (Exception ex)
                {
                    this.messageHandler.LogWarn(string.Format("Could not save workticket: {0}", ex.GetBaseException()));
                }

                if (fileCreated)
                {
                    // Reached only after a successful write, so a file that was never written is
                    // not opened.
                    System.Diagnostics.Process.Start(fileName);
                }
            }
        }

        /// <summary>
        /// Rejects anything but an additional file, builds a local preview with the default 44x44
        /// bounds, then registers the upload. The preview is set before the upload starts, so it is
        /// available even when registration fails.
        /// </summary>
        public async Task<AddFileResult> AddAdditionalFileAsync(Order order, File file)
        {
            if (order == null)
            {
                throw new ArgumentException("order is null");
            }

            if (file == null)
            {
                throw new ArgumentException("file is null");
            }

            if (file.FileType != FileType.AdditionalFile)
            {
                throw new ArgumentException("file is not an additional file");
            }

            GetFileThumbnail(file, defaultThumbnailWidth, defaultThumbnailHeight);

            AddFileResult resultAddFile = await this.addFileAsync(order, file);

            return resultAddFile;
        }

        /// <summary>
        /// Uploads the order's own DentalCaseFile instead of a separate argument.
        /// </summary>
        public async Task<AddFileResult> AddDentalCaseFileAsync(Order order)
        {
            if (order == null)
            {
                throw new ArgumentException("order is null");
            }

            if (order.DentalCaseFile == null)
            {
                throw new ArgumentException(string.Format("dental case file in order {0} is null ", order.Uid));
            }

            if (order.DentalCaseFile.FileType != FileType.DentalCaseFile)
            {
                throw new ArgumentException("file is not an dental case file");
            }

            // The checksum is computed again right before upload, so it matches the file's current
            // content even if the file changed after CreateInfiniDentFile first hashed it.
            order.DentalCaseFile.Checksum = Md5HashHelper.GetMd5Hash(order.DentalCaseFile.LocalFileName);

            AddFileResult resultAddFile = await this.addFileAsync(order, order.DentalCaseFile);

            return resultAddFile;
        }

        /// <summary>
        /// Requests a server thumbnail for file.Uid and returns it as a frozen BitmapImage. The
        /// file-type icon is returned on unknownError, and null on any other unsuccessful status.
        /// Request exceptions are handled here and leave the default result in place.
        /// </summary>
        public async Task<BitmapImage> DownloadThumbnailPreviewAsync(File file, int maxThumbWidth, int maxThumbHeight)
        {
            BitmapImage bitmap = null;

            /** request thumbnail preview from server - if one exists it will be returned, otherwise an empty result
             * the client has to detect if thumbnail was returned or not
             * **/
            GetThumbnailPreviewResult thumbResult = new GetThumbnailPreviewResult();

            try
            {
                thumbResult = await GetThumbnailPreviewAsync(file.Uid, maxThumbWidth, maxThumbHeight);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex,
                    true,
                    PortalMessageBoxType.eMBT_Ok,
                    SiEStringResource.TextInformation,
                    SiEStringResource.ErrorGetThumbnailPreview,
                    SiEStringResource.ErrorMarkerText);
            }

            // thumbnail successfully downloaded - convert to image
            if (thumbResult.Status == GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful)
            {
                using (MemoryStream strm = new MemoryStream(thumbResult.Thumbnail))
                {
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad makes EndInit read the whole stream, so the bitmap stays valid after
                    // the using block disposes the MemoryStream.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = strm;
                    bitmap.EndInit();
                    // A frozen bitmap is read-only and can be used from threads other than the one
                    // that created it.
                    bitmap.Freeze();
                }
            }
            // if not successful use flat filetype icon for preview
            else if (thumbResult.Status == GetThumbnailPreviewResultCode.unknownError)
            {
                // if this was not possible flat file type icon is set as preview
                bitmap = Domain.Helper.FileIconHelper.GetFileIcon(file);
            }

            return bitmap;
        }

        /// <summary>
        /// Sets file.Thumbnail from the local file: image types listed in ImagePreviewFilter are
        /// loaded and scaled, and other extensions get the file-type icon. If the file is missing
        /// or has no extension, Thumbnail is left untouched. Load or scaling errors are reported
        /// through HandleException and also leave it untouched.
        /// </summary>
        public void GetFileThumbnail(File file, int maxThumbnailWidth = defaultThumbnailWidth, int maxThumbnailHeight = defaultThumbnailHeight)
        {
            if (System.IO.File.Exists(file.LocalFileName))
            {
                // Empty entries are removed, so a trailing comma in the filter does not add a
                // blank extension.
                var filterString = runtimeData.ImagePreviewFilter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var thumbnailImageFilterExtension = filterString.ToList();

                string localFileExtension = Path.GetExtension(file.LocalFileName);
                if (!string.IsNullOrWhiteSpace(localFileExtension))
                {
                    if (thumbnailImageFilterExtension.ContainsString(localFileExtension))
                    {
                        //create image thumbnail using file
                        try
                        {
                            using (System.Drawing.Image image = System.Drawing.Image.FromFile(file.LocalFileName))
                            {
                                // Seeded with the bounds, but calcThumbnailDimensions overwrites
                                // both values from the image size.
                                int width = maxThumbnailWidth;
                                int height = maxThumbnailHeight;
                                calcThumbnailDimensions(ref width, ref height, maxThumbnailWidth, maxThumbnailHeight, image.Width, image.Height);

                                using (var thumbnailimage = image.GetThumbnailImage(width, height, null, IntPtr.Zero))
                                {
                                    file.Thumbnail = thumbnailimage.ToBitmapImage();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            messageHandler.HandleException(ex,
                                true,
                                PortalMessageBoxType.eMBT_Ok,
                                SiEStringResource.TextInformation,
                                SiEStringResource.ErrorCleanTempFileAsync,
                                SiEStringResource.ErrorMarkerText,
                                true,
                                true,
                                LogType.Error,
                                "",
                                false);
                        }

                    }
                    else
                    {
                        // Non-image extensions get a generic icon, not a scaled preview.
                        file.Thumbnail = Domain.Helper.FileIconHelper.GetFileIcon(file);
                    }
                }
            }
        }

        /// <summary>
        /// Fire-and-forget variant of DownloadThumbnailPreviewAsync that assigns the result to
        /// file.Thumbnail when it arrives. The request runs on the thread pool, and the assignment
        /// runs on the synchronization context that is current at the call.
        /// TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException if
        /// there is none, so the method must be called from a thread that has one, such as the UI
        /// thread.
        /// </summary>
        public void DownloadThumbnailPreview(File file, int maxThumbWidth, int maxThumbHeight)
        {
            /** request thumbnail preview from server - if one exists it will be returned, otherwise an empty result
             * the client has to detect if thumbnail was returned or not
             * **/
            GetThumbnailPreviewResult thumbResult = new GetThumbnailPreviewResult();

            // download thumbnail asynchronously and assign when ready
            Task.Run(async () =>
            {
                    // first download thumbnail - if it exists on server it will be returned
                    try
                    {
                        // Task.Run with an async lambda returns a task that finishes only when
                        // this await completes, so the continuation sees the assigned thumbResult.
                        thumbResult = await GetThumbnailPreviewAsync(file.Uid, maxThumbWidth, maxThumbHeight);
                    }
                    catch (Exception ex)
                    {
                        messageHandler.HandleException(ex,
                            true,
                            PortalMessageBoxType.eMBT_Ok,
                            SiEStringResource.TextInformation,
                            SiEStringResource.ErrorGetThumbnailPreview,
                            SiEStringResource.ErrorMarkerText);
                    }
            }
            ).ContinueWith(assignThumbnailPreview =>
            {
                BitmapImage bitmap = null;

                // thumbnail successfully downloaded - convert to image
                if (thumbResult.Status == GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful)
                {
                    using (MemoryStream strm = new MemoryStream(thumbResult.Thumbnail))
                    {
                        bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = strm;
                        bitmap.EndInit();
                        bitmap.Freeze();
                    }
                    file.Thumbnail = bitmap;
                }
                // if not successful use flat filetype icon for preview
                else if (thumbResult.Status == GetThumbnailPreviewResultCode.unknownError)
                {
                    // if this was not possible flat file type icon is set as preview
                    bitmap = Domain.Helper.FileIconHelper.GetFileIcon(file);
                }
                // Assigned for every outcome: the icon on unknownError, and null for any other
                // unsuccessful status, which clears whatever thumbnail the file had before.
                file.Thumbnail = bitmap;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Returns the user's avatar as a frozen BitmapImage, or null for any unsuccessful status.
        /// It has no local icon fallback; any default icon depends on useFlatDefaultIcon being
        /// handled by the server. Failures are logged with the user id.
        /// </summary>
        public async Task<BitmapImage> DownloadAvatarThumbnailAsync(Guid userId, int maxThumbWidth, int maxThumbHeight, bool useFlatDefaultIcon)
        {
            BitmapImage retVal = null;

            GetThumbnailPreviewResult thumbResult = new GetThumbnailPreviewResult();

            try
            {
                thumbResult = await GetAvatarThumbnailAsync(userId, maxThumbWidth, maxThumbHeight, useFlatDefaultIcon);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex,
                    true,
                    PortalMessageBoxType.eMBT_Ok,
                    SiEStringResource.TextInformation,
                    SiEStringResource.GetCommunicationErrorMessage,
                    SiEStringResource.ErrorMarkerText);
            }

            // thumbnail successfully downloaded - convert to image
            if (thumbResult.Status == GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful)
            {
                using (MemoryStream strm = new MemoryStream(thumbResult.Thumbnail))
                {
                    retVal = new BitmapImage();
                    retVal.BeginInit();
                    retVal.CacheOption = BitmapCacheOption.OnLoad;
                    retVal.StreamSource = strm;
                    retVal.EndInit();
                    retVal.Freeze();
                }
            }
            else
            {
                this.messageHandler.LogWarn(string.Format("GetAvatarThumbnailAsync failed for userId: {0}", userId));
            }
            return retVal;
        }

        /// <summary>
        /// Collects every expired file first and then deletes them one by one. A failed delete is
        /// reported and the loop moves on to the next file. Only files are removed; emptied
        /// directories stay in place.
        /// </summary>
        public void CleanUpTemporaryFiles(int additionalFilesExpirationDuration)
        {
            List<string> filesToDelete = getExpiredFiles(additionalFilesExpirationDuration);

            foreach (var file in filesToDelete)
            {
                try
                {
                    System.IO.File.Delete(file);
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex,
                        false,
                        PortalMessageBoxType.eMBT_Ok,
                        SiEStringResource.TextInformation,
                        SiEStringResource.ErrorCleanTempFileAsync,
                        SiEStringResource.ErrorMarkerText,
                        true,
                        true,
                        LogType.Error,
                        string.Format("Could not delete file \"{0}\"", file));
                }
            }
        }

        #endregion interface
    }
}
