/*
 * Checks an update service for a newer build of the portal client assembly or of a plugin variant
 * of it, downloads that build into a versioned folder and prunes older versioned folders.
 * DoCheckForSoftwareUpdateAsync hashes the local assembly, queries the service and fills the
 * returned AssemblyFile with a local "Rev<version>" path. DownloadAssemblyAsync then removes older
 * sibling folders, streams the file and deletes the folder's user.log once an approved download
 * completes. The updateAssemblyFile field links a running download to CancelRunningDownload. Most
 * failures are passed to the message handler instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Serialization;

using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

using File = System.IO.File;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// ApplicationName decides the mode throughout: when it contains '@', the text after the first
    /// '@' is taken as a plugin name and the plugin-specific assembly and folder names are used.
    /// </summary>
    public class SoftwareUpdateManager : ISoftwareUpdateManager
    {

        #region CONST

        private const string portalClientAssemblyFileName = "Evvovik.PortalClient.dll";
        private const string updateFolderPrefix = "Rev";
        /// <summary>
        /// Name of the XML-serialized UpdateLogFileData kept inside a download folder.
        /// </summary>
        private const string userLogFileName = "user.log";

        #endregion CONST

        #region MEMBERS

        private readonly IRuntimeData runtimeData;
        private readonly ISoftwareUpdateData updateData;
        private readonly IMessageHandler messageHandler;
        private readonly IStreamingFileTransferData streamingFileTransferData;

        /// <summary>
        /// Holds only the most recent file passed to DownloadAssemblyAsync, which is the file
        /// CancelRunningDownload acts on.
        /// </summary>
        protected AssemblyFile updateAssemblyFile;

        #endregion MEMBERS

        #region PROPERTIES

        public Guid SessionId { get; set; }

        public virtual string ApplicationName { get; set; }

        public string ApplicationVersion { get; set; }

        public string ApplicationCulture { get; set; }

        public virtual string PortalClientVersion { get; set; }

        public virtual string CurrentPluginVersion { get; set; }

        /// <summary>
        /// Root under which the "Rev" folders are created; falls back to the entry executable's
        /// folder when no download folder is configured.
        /// </summary>
        public string DownloadDictionary { get; set; }

        #endregion PROPERTIES

        #region CTOR

        public SoftwareUpdateManager(IRuntimeData runtimeData, ISoftwareUpdateData updateData, IStreamingFileTransferData streamingFileTransferData, IMessageHandler messageHandler)
        {
            SessionId = runtimeData.SessionId;
            ApplicationName = runtimeData.ControlData.ComProductInfo.Product;
            ApplicationVersion = runtimeData.ControlData.ComProductInfo.Version;
            ApplicationCulture = runtimeData.EnvironmentData.Culture;
            PortalClientVersion = runtimeData.AssemblyVersion;
            CurrentPluginVersion = runtimeData.CurrentlyUsedPluginVersion;
            // The null-coalescing fallback is resolved once here, so later changes to the
            // configured folder are not reflected in this property.
            DownloadDictionary = runtimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly ?? Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            this.runtimeData = runtimeData;
            this.updateData = updateData;
            this.streamingFileTransferData = streamingFileTransferData;
            this.messageHandler = messageHandler;
        }

        #endregion CTOR

        #region METHODS

        /// <summary>
        /// Returns an empty string when hashing fails; DoCheckForSoftwareUpdateAsync treats that as
        /// "do not ask the service". Virtual, like doesFileExist, so file access can be overridden.
        /// </summary>
        protected virtual string getMd5Hash(string fileName)
        {
            var result = string.Empty;
            try
            {
                result = Md5HashHelper.GetMd5Hash(fileName);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, false, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.ErrorWhileDeletingFile, SiEStringResource.Close);
            }
            return result;
        }

        protected virtual bool doesFileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// updateMain forces the main-assembly path even for a plugin application, and
        /// updateMainVersion is then the second version component the server must offer. When the
        /// local file is missing, hashing fails or the service call throws, the freshly constructed
        /// result is returned unchanged.
        /// </summary>
        public async Task<UpdatePortalClientResult> DoCheckForSoftwareUpdateAsync(bool updateMain = false, int updateMainVersion = 0)
        {
            var updateResult = new UpdatePortalClientResult();

            // First check if the file exists
            var applicationNameSplitted = ApplicationName.Split('@');
            // Starts as the main assembly name and is replaced by the plugin variant only in
            // plugin mode.
            var currentAssemblyName = portalClientAssemblyFileName;

            // Application name has split charakter and if it is a plugin -> get plugin name
            if (applicationNameSplitted.Count() > 1 && !updateMain)
            {
                // Only the segment after the first '@' is used; further '@' segments are ignored.
                var pluginName = applicationNameSplitted[1];
                var dllParts = portalClientAssemblyFileName.Split('.');
                currentAssemblyName = dllParts[0] + "." + dllParts[1] + "@" + pluginName + "." + dllParts[2];
            }

            // The path is built from the configured folder, or from the fallback above when none is configured.
            var pathToFile = Path.Combine(runtimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly ?? DownloadDictionary, currentAssemblyName);
            // The service is only contacted when a local copy exists, because its MD5 hash is part
            // of the request.
            if (doesFileExist(pathToFile))
            {
                var md5Hash = getMd5Hash(pathToFile);
                if (!string.IsNullOrWhiteSpace(md5Hash))
                {
                    try
                    {
                        if (applicationNameSplitted.Count() > 1 && !updateMain)
                        {
                            // Plugin requests send the full "name@plugin" string and the plugin
                            // version, falling back to the client version when no plugin version
                            // is known.
                            updateResult =
                                await updateData.PortalClientUpdateAsync(SessionId, ApplicationName, ApplicationVersion, CurrentPluginVersion ?? PortalClientVersion, md5Hash);
                        }
                        else
                        {
                            // Main requests send only the text before '@', so a plugin application
                            // asking for a main update still identifies as the main product.
                            updateResult =
                                await updateData.PortalClientUpdateAsync(SessionId, applicationNameSplitted[0], ApplicationVersion, PortalClientVersion, md5Hash);
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a failure, updateResult keeps its initial value, so the status
                        // check below runs against that default.
                        messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.PortalClientUpdateServiceNotAvailable, SiEStringResource.Close);
                    }

                    // If update is needed, a download directory should have been sent other wise use the default folder
                    if (updateResult.Status == UpdatePortalClientResultCode.UpdateNeeded)
                    {
                        // A result without a real file id gets no local path, leaving FilePath and
                        // LocalFileName as the service returned them.
                        if (DownloadDictionary != null && updateResult.PortalClientAssemblyFile != null && updateResult.PortalClientAssemblyFile.AssemblyFileId != Guid.Empty)
                        {
                            // First we get the download dictionary and set the folder
                            if (applicationNameSplitted.Count() > 1 && !updateMain)
                            {
                                updateResult.PortalClientAssemblyFile.FilePath = Path.Combine(DownloadDictionary, updateFolderPrefix + updateResult.PortalClientAssemblyFile.Version + "@" + applicationNameSplitted[1]);
                            }
                            else
                            {
                                updateResult.PortalClientAssemblyFile.FilePath = Path.Combine(DownloadDictionary, updateFolderPrefix + updateResult.PortalClientAssemblyFile.Version);
                            }
                            updateResult.PortalClientAssemblyFile.FileName = currentAssemblyName;
                            updateResult.PortalClientAssemblyFile.LocalFileName = Path.Combine(updateResult.PortalClientAssemblyFile.FilePath, updateResult.PortalClientAssemblyFile.FileName);

                            // Now check versions - plugin needs main assembly update when intern version is bigger then our own version
                            var ownVersionParts = PortalClientVersion.Split('.');
                            var serverVersionParts = updateResult.PortalClientAssemblyFile.Version.Split('.');
                            if (!updateMain)
                            {
                                // A plugin whose server build has a higher second component than
                                // the running client is flagged so the caller knows the main
                                // assembly must be updated as well.
                                if (applicationNameSplitted.Count() > 1 && int.Parse(serverVersionParts[1]) > int.Parse(ownVersionParts[1]))
                                {
                                    updateResult.NeedsMainAssemblyUpdate = true;
                                }
                            }
                            else
                            {
                                // When a main update was requested for a specific version, any
                                // other server version downgrades the status to
                                // LatestVersionInstalled so nothing is installed.
                                var serverVersion = int.Parse(serverVersionParts[1]);
                                if (serverVersion != updateMainVersion)
                                {
                                    // other update than expected -> Abbruch
                                    updateResult.Status = UpdatePortalClientResultCode.LatestVersionInstalled;
                                }
                            }
                        }
                    }
                }
            }
            return updateResult;
        }

        /// <summary>
        /// Does nothing when no download was started or the stored file is no longer in the
        /// Downloading state.
        /// </summary>
        public void CancelRunningDownload()
        {
            if (updateAssemblyFile != null && updateAssemblyFile.CurrentFileState == FileState.Downloading)
            {
                updateAssemblyFile.CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Expects LocalFileName to sit inside a "Rev" folder whose parent is the download root, as
        /// DoCheckForSoftwareUpdateAsync builds it. Old-folder cleanup runs before the try below,
        /// so its exceptions reach the caller and the download is skipped.
        /// </summary>
        public async Task DownloadAssemblyAsync(AssemblyFile assemblyToDownload)
        {
            // Delete old update folders
            var parentFolder = Directory.GetParent(assemblyToDownload.LocalFileName);
            var root = parentFolder.Parent;
            if (root != null)
            {
                // Every sibling of the target folder is considered, including the target folder
                // itself, which deleteOldUpdateFolders keeps because its version is not lower.
                var allUpdateFolders = Directory.GetDirectories(root.FullName);

                var splitDllName = assemblyToDownload.FileName.Split('@');
                string[] updateFolderPluginParts = null;
                if (splitDllName.Count() > 1)
                {
                    updateFolderPluginParts = splitDllName[1].Split('.');
                }

                var oSAssemblyFolders = new List<string>();
                var pluginFolders = new List<string>();

                foreach (var folder in allUpdateFolders)
                {
                    var name = new DirectoryInfo(folder).Name;
                    var splitName = name.Split('@');
                    // Main mode collects folders without '@'; plugin mode collects folders whose
                    // name ends with the plugin name. One of the two lists therefore stays empty.
                    if (updateFolderPluginParts == null)
                    {
                        if (splitName.Count() == 1)
                        {
                            oSAssemblyFolders.Add(folder);
                        }
                    }
                    else
                    {
                        if (name.EndsWith(updateFolderPluginParts[0]))
                        {
                            pluginFolders.Add(folder);
                        }
                    }

                }

                deleteOldUpdateFolders(assemblyToDownload, oSAssemblyFolders, false);
                deleteOldUpdateFolders(assemblyToDownload, pluginFolders, true);
            }

            // Stored before the transfer starts so CancelRunningDownload can reach the token while
            // the download is in progress.
            this.updateAssemblyFile = assemblyToDownload;
            try
            {
                await streamingFileTransferData.DownloadFileAsync(assemblyToDownload);

                // Delete Log file when done with order to not download the same thing again. The SiAuto when starting will look if log file is there if yes it will try to connect to Portal
                if (assemblyToDownload.CurrentFileState == FileState.DownloadCompleted)
                {
                    var downloadFolder = Directory.GetParent(assemblyToDownload.LocalFileName).FullName;
                    var logFile = ReadUserLogFile(downloadFolder);
                    // The log file is kept unless it was read successfully and marks the update as
                    // approved.
                    if (logFile != null && logFile.UpdateApproved)
                    {
                        DeleteUserLogFile(downloadFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers transfer errors as well as errors from the log file handling after a
                // completed download.
                this.messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.CouldNotCopyFile, SiEStringResource.Close);
            }
        }

        /// <summary>
        /// Deletes every folder in the list whose version is strictly lower than the downloaded
        /// one; an equal or higher version is kept. Example: new "6.2" deletes "Rev6.1@Foo" (plugin
        /// mode compares "Rev6.1") but keeps "Rev6.2" and "Rev6.3".
        /// </summary>
        private void deleteOldUpdateFolders(AssemblyFile assemblyToDownload, List<string> folders, bool plugin)
        {
            // Both Version constructions are outside the try, so a version or folder name Version
            // cannot parse throws out of this method.
            var newVersion = new Version(assemblyToDownload.Version);
            foreach (var folder in folders)
            {
                var folderName = new DirectoryInfo(folder).Name;
                if (folderName.StartsWith(updateFolderPrefix))
                {
                    if (plugin)
                    {
                        // Drops the "@plugin" suffix so only the version part is parsed.
                        folderName = folderName.Split('@')[0];
                    }
                    var oldVersion = new Version(folderName.Replace(updateFolderPrefix, ""));

                    try
                    {
                        // Delete folders when version is smaller than the new version (update) if it is a plugin, then only delete when the plugin is equal
                        if (newVersion > oldVersion)
                        {
                            Directory.Delete(folder, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Deletion failures are logged with both versions and the loop continues
                        // with the next folder.
                        messageHandler.HandleException(ex, false, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.ErrorWhileDeletingFile, SiEStringResource.Close, true, true, LogType.Info, string.Format("Versioning not correct: {0} or {1}", assemblyToDownload.Version, oldVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the user log file. Will be null if error 
        /// </summary>
        public UpdateLogFileData ReadUserLogFile(string folder)
        {
            // Stays null when the file is absent or cannot be deserialized; callers must check for
            // null.
            UpdateLogFileData info = null;
            try
            {
                var serializer = new XmlSerializer(typeof(UpdateLogFileData));
                var logFile = Path.Combine(folder, userLogFileName);
                // A missing file is not an error and produces no message.
                if (File.Exists(logFile))
                {
                    using (TextReader textReader = new StreamReader(logFile))
                    {
                        info = (UpdateLogFileData)serializer.Deserialize(textReader);
                        textReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, false, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.ErrorWhileDeletingFile, SiEStringResource.Close, true, false, LogType.Info, "Error while reading userLogFile");
            }
            return info;
        }

        /// <summary>
        /// Checks whether the assembly has already been downloaded
        /// </summary>
        public bool UpdateHasBeenDownloaded(AssemblyFile fileToCheck)
        {

            // True only when the file exists and its MD5 equals the expected checksum. A
            // mismatching file at least as large as FileSize is deleted; a smaller mismatching
            // file is left in place. Hashing and deletion errors are not caught here.
            var alreadyDownloaded = false;
            if (File.Exists(fileToCheck.LocalFileName))
            {
                var hashResult = Md5HashHelper.GetMd5Hash(fileToCheck.LocalFileName);
                var fileInfo = new FileInfo(fileToCheck.LocalFileName);
                if (fileToCheck.Checksum.Equals(hashResult))
                {
                    alreadyDownloaded = true;
                }
                else if (fileInfo.Length >= fileToCheck.FileSize)
                {
                    File.Delete(fileToCheck.LocalFileName);
                }
            }
            return alreadyDownloaded;
        }

        /// <summary>
        /// Gets the update folder for the local assembly
        /// </summary>
        public DirectoryInfo GetUpdateFolder(List<string> folders, string plugin = null)
        {
            // Keeps the newest matching "Rev" folder and deletes the held one each time a newer
            // one appears; returns null if none matches. Example with the order Rev6.1, Rev6.3,
            // Rev6.2: 6.1 is held, then deleted for 6.3, and 6.2 is not newer so it stays on disk.
            // The Version constructions run before the try, so a name that cannot be parsed throws
            // to the caller.
            DirectoryInfo updateFolder = null;
            foreach (var folder in folders)
            {
                var dirInfo = new DirectoryInfo(folder);

                // Delete / Log old folders -> Normally we updating to newest Version so we can delete the older folders
                if (dirInfo.Name.StartsWith(updateFolderPrefix))
                {
                    // Versions can be like that: Rev6.1@PluginName or Rev6.1 -> So in plugin case we need to compare version for the current plugin (logic not as easy as copy and delete folders in Installer)
                    // Main Assembly first
                    if (plugin == null)
                    {
                        if (updateFolder == null)
                        {
                            // The first matching folder becomes the candidate without any version
                            // check.
                            updateFolder = new DirectoryInfo(folder);
                        }
                        else
                        {
                            var folderVersion = new Version(dirInfo.Name.Replace(updateFolderPrefix, ""));
                            var masterVersion = new Version(updateFolder.Name.Replace(updateFolderPrefix, ""));
                            try
                            {
                                if (folderVersion > masterVersion)
                                {
                                    Directory.Delete(updateFolder.FullName, true);
                                    updateFolder = new DirectoryInfo(folder);
                                }
                            }
                            catch (Exception ex)
                            {
                                messageHandler.LogWarn("Error while parsing Version number", ex);
                            }
                        }
                    }
                    else
                    {
                        // Plugin is looking for its updatefolder.. only take into account folder that have the plugin in it and take the newest - delete all other
                        if (dirInfo.Name.EndsWith(plugin))
                        {
                            if (updateFolder == null)
                            {
                                updateFolder = new DirectoryInfo(folder);
                            }
                            else
                            {
                                // Plugin folders are compared by the part before '@', e.g.
                                // "Rev6.1@Foo" is compared as "6.1".
                                var splittedName = updateFolder.Name.Split('@');
                                var folderVersion = new Version(dirInfo.Name.Split('@')[0].Replace(updateFolderPrefix, ""));
                                var masterVersion = new Version(splittedName[0].Replace(updateFolderPrefix, ""));
                                try
                                {
                                    if (folderVersion > masterVersion)
                                    {
                                        Directory.Delete(updateFolder.FullName, true);
                                        updateFolder = new DirectoryInfo(folder);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    messageHandler.LogWarn("Error while parsing Version number", ex);
                                }
                            }
                        }
                    }
                }
            }
            return updateFolder;
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted; a missing file returns false
        /// without a message.
        /// </summary>
        public bool DeleteUserLogFile(string folder)
        {
            var deleted = false;
            var logFile = Path.Combine(folder, userLogFileName);
            if (File.Exists(logFile))
            {
                try
                {
                    File.Delete(logFile);
                    deleted = true;
                }
                catch (Exception ex)
                {
                    messageHandler.HandleException(ex, false, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.ErrorWhileDeletingFile, SiEStringResource.Close);
                }
            }
            return deleted;
        }

        /// <summary>
        /// Creates the folder if needed and overwrites any existing user.log; returns false after
        /// reporting any failure.
        /// </summary>
        public bool SaveUserLogFile(UpdateLogFileData logFileData, string folder)
        {
            var saved = false;
            try
            {
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                var serializer = new XmlSerializer(typeof(UpdateLogFileData));
                using (TextWriter writer = new StreamWriter(Path.Combine(folder, userLogFileName)))
                {
                    serializer.Serialize(writer, logFileData);
                    writer.Close();
                    saved = true;
                }
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, false, MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, SiEStringResource.PortalClient, SiEStringResource.ErrorWhileDeletingFile, SiEStringResource.Close);
            }
            return saved;
        }
        #endregion METHODS

    }
}
