/*
 * Tracks software-update downloads as an observable list of download jobs, fetching each file into
 * a configured directory through either a BITS job or a WebClient HTTP transfer, then
 * hash-checking or running it. The constructor restores the list from an XML state file,
 * reconciles it with files already on disk and with existing BITS jobs, and starts a five-second
 * timer that repeats that reconciliation. Every added, removed or edited job re-saves the whole
 * list to the state file under a lock. BITS polling and the HTTP event handlers all report through
 * UpdateDownloadJob, which finds the job by file name. Zip downloads are unpacked to a temp
 * folder, and the executable named by the Open entry of their autorun.inf is started.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Timers;
using Ionic.Zip;
using ReactiveUI;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;
using Evvovik.Toolbox.Xml;
using SharpBits.Base;
using File = System.IO.File;

namespace Evvovik.DentalPortal.ConnectCenter.Components.DownloadManager
{
    /// <summary>
    /// Dispose(true) removes unfinished HTTP jobs and their .tmp files, while the finalizer path
    /// only sets the disposed flag.
    /// </summary>
    public class DownloadManager : AbstractComponent, IDownloadManager
    {
        #region Members

        /// <summary>
        /// The lock is static, so it is shared by every instance, and it serializes reconciliation
        /// runs started by the constructor, the timer thread and BITS transferred callbacks.
        /// </summary>
        private static readonly object UpdateJobsLog = new object();

        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by Dispose(bool) on its first call; every later call returns at once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// BITS object that manages all BITS jobs
        /// </summary>
        private BitsManager _bitsManager;

        /// <summary>Directory where downloaded files will be stored</summary>
        private readonly DirectoryInfo _downloadDirectory;

        /// <summary>Xml file that holds the last state of this object in order to be able to restore state it after restart</summary>
        private readonly FileInfo _stateFile;

        /// <summary>Dictionary to hold HTTP download jobs</summary>
        private Dictionary<string, WebClient> HttpDownloadDictionary;

        /// <summary>Timer that checks repeatedly if BITS download finished</summary>
        private Timer _updateJobsTimer;

        /// <summary>for synchronizing access to SerializeState/DeserializeState</summary>
        private readonly object _stateFileLock = new object();

        #endregion

        #region Properties
        /// <summary>
        /// Jobs are looked up by SoftwareUpdate.FileName (case-sensitive) or by SoftwareUpdate.Uid,
        /// taking the first match; any change to the list or to a job's properties rewrites the
        /// state file.
        /// </summary>
        public IReactiveList<IDownloadJob> DownloadJobs { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// The order of steps matters: the change subscriptions exist before RestoreLastState, so
        /// restoring already saves the state file, and the list must be filled before
        /// CompleteAndUpdateDownloads, which only updates jobs that are already in it. The
        /// BitsManager is created before configManager is checked, so a null config still throws
        /// ArgumentNullException, just after that object exists.
        /// </summary>
        public DownloadManager(IConfigManager configManager) : base()
        {
            HttpDownloadDictionary = new Dictionary<string, WebClient>();

            // With change tracking on, ItemChanged fires when a contained job raises a property
            // change, such as a new Progress or Status.
            DownloadJobs = new ReactiveList<IDownloadJob>()
            {
                ChangeTrackingEnabled = true
            };

            // Property edits include every progress tick, so each progress report of an HTTP or
            // BITS download rewrites the XML file.
            DownloadJobs.ItemChanged.Subscribe(args =>
            {
                // serialize state whenever something changes in download job list
                this.SerializeState();
            });

            // Changed covers Add, Remove and Clear on the list itself.
            DownloadJobs.Changed.Subscribe(args =>
            {
                // serialize state whenever something changes in download job list
                this.SerializeState();
            });

            _bitsManager = new BitsManager();

            if (configManager == null) { throw new ArgumentNullException("configManager"); }

            // The directory must exist at construction; if it disappears later, GetDownloadedFiles
            // logs it and reports no files instead of throwing.
            if (!configManager.DownloadDirectory.Exists)
            {
                throw new ArgumentException("The configured download directory does not exist, please correct the config file: " + configManager.DownloadDirectory.FullName);
            }

            _downloadDirectory = configManager.DownloadDirectory;
            // The state file lives inside the download directory, which is why GetDownloadedFiles
            // filters it out by name.
            _stateFile = new FileInfo(Path.Combine(_downloadDirectory.FullName, configManager.SccDownloadManagerStateFilename));

            this.RestoreLastState();
            this.CompleteAndUpdateDownloads();
            this.MonitorAllJobs();
        }

        /// <summary>
        /// The finalizer path releases nothing; it only marks the instance disposed.
        /// </summary>
        ~DownloadManager()
        {
            Dispose(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps only BITS jobs whose DisplayName equals the FileName of a tracked download job
        /// (exact, case-sensitive), since StartFileDownload names each BITS job after its file.
        /// Returns an empty sequence if building the query throws.
        /// </summary>
        internal IEnumerable<BitsJob> GetBitsJobsList()
        {
            try
            {
                // fileNames is a deferred query, so every Contains check below re-reads the
                // current DownloadJobs.
                IEnumerable<string> fileNames = this.DownloadJobs.Where(x => x.SoftwareUpdate != null).Select(x => x.SoftwareUpdate).Select(x => x.FileName);

                return _bitsManager.EnumJobs().Select(x => x.Value).Where(x => fileNames.Contains(x.DisplayName));
            }
            catch (Exception ex)
            {
                Log.Log.ErrorFormat("Could not get list of BITS jobs due to exception: " + ex);
            }

            return Enumerable.Empty<BitsJob>();
        }

        /// <summary>
        /// Attaches the transferred handler to BITS jobs that already exist, for example ones left
        /// from before a restart, and then starts periodic reconciliation.
        /// </summary>
        internal void MonitorAllJobs()
        {
            // error/transferred event
            foreach (var job in GetBitsJobsList())
            {
                this.MonitorJob(job);
            }

            // System.Timers.Timer repeats by default and raises Elapsed on a thread-pool thread,
            // so the reconciliation runs every 5000 ms alongside other callers, hence its lock.
            _updateJobsTimer = new Timer { Interval = 5000 };
            _updateJobsTimer.Elapsed += (sender, args) =>
            {
                this.CompleteAndUpdateDownloads();
            };
            _updateJobsTimer.Start();
        }

        /// <summary>
        /// Makes two passes. The first marks every file present on disk as Complete at 100 percent.
        /// The second finalizes, resumes and reports each tracked BITS job. Files with no matching
        /// download job are ignored, because UpdateDownloadJob only logs them.
        /// </summary>
        private void CompleteAndUpdateDownloads()
        {
            lock (UpdateJobsLog)
            {
                // update all files that are on disk (happens when files are copied into directory manually or files were downloaded with older version of dentalpoertal)
                foreach (FileInfo file in this.GetDownloadedFiles())
                {
                    // Keeps the InstallationStarted status set by SetInstallationStarted from
                    // being overwritten with Complete on every pass.
                    if (!IsInstallationStarted(file.Name))
                    {
                        this.UpdateDownloadJob(file.Name, 100, DownloadStatus.Complete);
                    }
                }

                foreach (var job in this.GetBitsJobsList())
                {
                    // In BITS, a transferred job's file only becomes available at its local path
                    // once the job is completed.
                    if (job.State == JobState.Transferred)
                    {
                        try
                        {
                            job.Complete();
                        }
                        catch (FileNotFoundException ex)
                        {
                            Log.Log.Error("Could not find a file downloaded via BITS on disk. Maybe the file has been moved or deleted from the download directory. Exception=" + ex);
                            job.Cancel();
                            // The job is skipped, so its download job keeps whatever status it had
                            // before.
                            continue;
                        }
                    }

                    // A suspended job is resumed on each pass; if the resume fails it is logged,
                    // and the job is still reported below.
                    if (job.State == JobState.Suspended)
                    {
                        try
                        {
                            job.Resume();
                        }
                        catch (Exception ex)
                        {
                            Log.Log.ErrorFormat("Exception while trying to resume a suspended BITS job. Name={0}, Exception={1}", job.DisplayName, ex);
                        }
                    }

                    // Both Transferred and Acknowledged map to Complete, so a job just completed
                    // above is reported Complete either way.
                    JobProgress progress = job.Progress;

                    // Example: 3,000,000 of 12,000,000 bytes gives 0.25 * 100 = 25. When both
                    // counts are 0, the float division gives NaN, and UpdateDownloadJob skips NaN,
                    // leaving the earlier progress in place.
                    double progres = Math.Round(((float)progress.BytesTransferred / progress.BytesTotal) * 100f);

                    DownloadStatus status = ConvertDownloadStatus(job.State);

                    this.UpdateDownloadJob(job.DisplayName, progres, status);
                }
            }
        }


        /// <summary>
        /// Returns false both when the job's status differs and when no job has that exact file
        /// name.
        /// </summary>
        private bool IsInstallationStarted(string filename)
        {
            var downloadJob = DownloadJobs.FirstOrDefault(x => x.SoftwareUpdate.FileName == filename);

            if (downloadJob != null)
            {
                return downloadJob.Status == DownloadStatus.InstallationStarted;
            }

            Log.Log.Debug("SetInstallationStarted was called with a filename for which no download job exists: " + filename);

            return false;
        }

        /// <summary>
        /// The name is matched case-insensitively among downloaded files, excluding .tmp files and
        /// the state file. Returns null when the file is missing or cannot be opened; otherwise the
        /// caller owns the open read stream and must dispose it.
        /// </summary>
        public Stream GetFileStream(string downloadedFileName)
        {
            FileInfo fileInfo = this.GetDownloadedFiles().FirstOrDefault(x => string.Equals(x.Name, downloadedFileName, StringComparison.OrdinalIgnoreCase));

            if (fileInfo == null)
            {
                Log.Log.ErrorFormat("GetFileStream failed: a file stream was requested for file '{0}' which was not found on disk.", downloadedFileName);
                return null;
            }

            Stream stream = null;

            try
            {
                stream = File.OpenRead(fileInfo.FullName);
            }
            catch (IOException ioex)
            {
                Log.Log.ErrorFormat("IOException occured trying to open a FileStream for file '{0}'. Exception={1}", fileInfo.FullName, ioex.ToString());
            }

            return stream;
        }

        /// <summary>
        /// Finds the first job whose file name matches exactly. It sets progress unless the value
        /// is NaN, then sets the status. Each assignment can raise ItemChanged and so save state.
        /// </summary>
        internal void UpdateDownloadJob(string filename, double progress, DownloadStatus status)
        {
            var downloadJob = this.DownloadJobs.FirstOrDefault(x => x.SoftwareUpdate.FileName == filename);

            if (downloadJob != null)
            {
                if (!double.IsNaN(progress))
                {
                    downloadJob.Progress = progress;
                }

                downloadJob.Status = status;

                // Forces 100 for finished jobs, including when the progress value was NaN and
                // therefore skipped.
                if (downloadJob.Status == DownloadStatus.Complete)
                {
                    downloadJob.Progress = 100;
                }
            }
            else
            {
                Log.Log.Debug("UpdateDownloadJob was called with a filename for which no download job exists: " + filename);
            }
        }

        /// <summary>
        /// Get all files that have been downloaded
        /// </summary>
        private IEnumerable<FileInfo> GetDownloadedFiles()
        {
            // Checked on every call because the directory can vanish after construction; the empty
            // result then means no file counts as downloaded.
            if (!_downloadDirectory.Exists)
            {
                Log.Log.Fatal("The configured download directory does not exist, no downloads will be possible: " + _downloadDirectory.FullName);
                return Enumerable.Empty<FileInfo>();
            }

            // Lists only the directory's top level. Example: "setup.exe.tmp" has the extension
            // ".tmp" and is skipped, while "setup.exe" is listed; both comparisons ignore case.
            return _downloadDirectory.GetFiles().Where(file =>
                !(string.Equals(file.Extension, ".tmp", StringComparison.OrdinalIgnoreCase)
                  || string.Equals(file.Name, _stateFile.Name, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Suspended and TransientError count as still in progress; the reconciliation pass resumes
        /// suspended jobs itself.
        /// </summary>
        private DownloadStatus ConvertDownloadStatus(JobState state)
        {
            switch (state)
            {
                case JobState.Queued:
                case JobState.Connecting:
                case JobState.Transferring:
                case JobState.Suspended:
                case JobState.TransientError:
                    return DownloadStatus.InProgress;
                case JobState.Error:
                    return DownloadStatus.Error;
                case JobState.Cancelled:
                    return DownloadStatus.Cancelled;
                case JobState.Transferred:
                case JobState.Acknowledged:
                    return DownloadStatus.Complete;
            }

            Log.Log.Error("ConvertDownloadStatus: unknown BITS state " + state);
            // Rather than throwing, it returns -1 cast to DownloadStatus, which none of the cases
            // above produce, and UpdateDownloadJob stores it as it is.
            return (DownloadStatus)(-1);
        }

        /// <summary>
        /// Only sees BITS jobs tracked by GetBitsJobsList, so a BITS job for a file with no
        /// download job is not found.
        /// </summary>
        private BitsJob GetBitsJob(string fileName)
        {
            return this.GetBitsJobsList().FirstOrDefault(job => job.DisplayName == fileName);
        }

        /// <summary>
        /// The passed filename will be verified if it exists in the download directory and matches the original SHA1 signature send by the SCC service
        /// </summary>
        public bool? HashCheckSoftwareUpdate(SoftwareUpdate softwareUpdate)
        {
            // Yields null when the file is missing or cannot be read, and removes its job in both
            // cases. Otherwise it yields true or false for whether the hash matches. The name
            // match ignores case.
            FileInfo fileInfo = this.GetDownloadedFiles().FirstOrDefault(file => string.Equals(file.Name, softwareUpdate.FileName, StringComparison.OrdinalIgnoreCase));

            if (fileInfo == null)
            {
                Log.Log.ErrorFormat("Could not hash check file because it was not found on disk, expected file name={0}", softwareUpdate.FileName);
                // With the job removed, the update no longer appears in DownloadJobs and must be
                // started again through StartDownload or AddDownloadNotStarted.
                this.RemoveDownloadJobFromList(softwareUpdate);
                return null;
            }

            string sha1 = this.CalculateSha1ForFile(fileInfo.FullName);

            if (sha1 == null)
            {
                this.RemoveDownloadJobFromList(softwareUpdate);
                return null;
            }

            // CalculateSha1ForFile yields uppercase hex, so the comparison ignores case, and
            // "a9f3..." matches "A9F3...".
            return string.Equals(sha1, softwareUpdate.ChecksumSha1, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A FileNotFound result removes the job from the list. For zips this includes the case
        /// where the zip exists but the exe named in its autorun.inf does not.
        /// </summary>
        public ExecuteDownloadedFileResultCode ExecuteDownloadedFile(SoftwareUpdate softwareUpdate, EventHandler processExited = null)
        {
            if (softwareUpdate == null) { throw new ArgumentNullException("softwareUpdate"); }

            var executeResult = this.ExecuteDownloadedFile(softwareUpdate.FileName, processExited);

            if (executeResult == ExecuteDownloadedFileResultCode.FileNotFound)
            {
                this.RemoveDownloadJobFromList(softwareUpdate);
            }

            return executeResult;
        }

        /// <summary>
        /// Unlike the other lookups, the name must match exactly, including case. The lowercased
        /// extension then picks the path: .exe runs directly, .zip is unpacked first, and anything
        /// else is NotSupported.
        /// </summary>
        internal ExecuteDownloadedFileResultCode ExecuteDownloadedFile(string softwareUpdateFileName, EventHandler processExited = null)
        {
            FileInfo fileInfo = this.GetDownloadedFiles().SingleOrDefault(file => string.Equals(file.Name, softwareUpdateFileName));

            if (fileInfo == null)
            {
                Log.Log.ErrorFormat("Could not execute file because it was not found on disk, expected file name={0}", softwareUpdateFileName);
                return ExecuteDownloadedFileResultCode.FileNotFound;
            }

            string ext = fileInfo.Extension.ToLower();

            if (ext == ".exe")
            {
                return this.ExecuteExeFile(fileInfo, processExited);
            }

            if (ext == ".zip")
            {
                FileInfo exeFileInfo = this.ExtractZipFileForInstallation(fileInfo);

                // Null covers a failed extraction, a missing autorun.inf and an empty Open entry,
                // and all of them are reported as ErrorOccured.
                if (exeFileInfo == null)
                {
                    return ExecuteDownloadedFileResultCode.ErrorOccured;
                }

                if (!exeFileInfo.Exists)
                {
                    Log.Log.Error("The exe file given in autorun.inf inside of zip file was not found on disk: " + fileInfo.FullName);
                    return ExecuteDownloadedFileResultCode.FileNotFound;
                }

                return this.ExecuteExeFile(exeFileInfo, processExited);
            }

            return ExecuteDownloadedFileResultCode.NotSupported;
        }

        /// <summary>
        /// Unpacks into a temp folder named "scc_unzip_", then the yyyy-MM-dd_HH-mm-ss timestamp,
        /// an underscore and the zip's file name. Returns the path of the exe named in autorun.inf
        /// without checking that it exists, or null on any failure. The timestamp has one-second
        /// resolution, so two extractions of the same zip within one second share a folder.
        /// </summary>
        internal FileInfo ExtractZipFileForInstallation(FileInfo zipFile)
        {
            DirectoryInfo unzipDirectory = new DirectoryInfo(Path.Combine(Path.GetTempPath(), UnzipDirPrefix + DateTime.Now.ToString(UnzipFolderTimestampFormat) + "_" + zipFile.Name));

            try
            {
                using (ZipFile zip = ZipFile.Read(zipFile.FullName))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        // Overwriting silently lets a second extraction into a folder of the same
                        // name succeed instead of throwing on files that already exist.
                        entry.Extract(unzipDirectory.FullName, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.ErrorFormat("An exception occured while extracting the zip file. ZipFile={0}, Exception={1}", zipFile.FullName, ex);
                return null;
            }

            // autorun.inf must sit at the root of the archive; one in a subfolder is not found.
            var autorun = new FileInfo(Path.Combine(unzipDirectory.FullName, "autorun.inf"));

            if (!autorun.Exists)
            {
                Log.Log.Error("No autorun.inf was found in unzip directory: " + unzipDirectory.FullName);
                return null;
            }

            var exePath = this.GetExecutableFileNameFromIniFile(autorun);

            if (exePath == null)
            {
                Log.Log.Error("No exe file could be extracted from autorun.inf: " + autorun.FullName);
                return null;
            }

            // The Open value is combined with the unzip folder, so a value such as
            // "setup\install.exe" resolves inside the unpacked tree.
            return new FileInfo(Path.Combine(unzipDirectory.FullName, exePath));
        }

        /// <summary>
        /// Runs the file without an exit callback.
        /// </summary>
        internal ExecuteDownloadedFileResultCode ExecuteExeFile(FileInfo exeFile)
        {
            return this.ExecuteExeFile(exeFile, null);
        }

        /// <summary>
        /// Success only means the process was started; its exit code is never checked. Any
        /// exception from starting it becomes ErrorOccured.
        /// </summary>
        private ExecuteDownloadedFileResultCode ExecuteExeFile(FileInfo exeFile, EventHandler processExited)
        {
            try
            {
                var pi = new ProcessStartInfo(exeFile.FullName);

                if (exeFile.Directory != null)
                {
                    // Running from the exe's own folder makes relative paths the program uses
                    // resolve next to it, for example among the other unpacked zip files.
                    pi.WorkingDirectory = exeFile.Directory.FullName;
                }
                else
                {
                    Log.Log.Error("Cannot set working directory before executing file: " + exeFile.FullName);
                }

                // Process.Start may return null without throwing, in which case no exit callback
                // is attached but Success is still returned.
                Process process = Process.Start(pi);

                if (processExited != null && process != null)
                {
                    process.Exited += processExited;
                    // Exited is only raised once EnableRaisingEvents is true.
                    process.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                Log.Log.Error("ExecuteExeFile threw an exception. Exception=" + ex);
                return ExecuteDownloadedFileResultCode.ErrorOccured;
            }

            return ExecuteDownloadedFileResultCode.Success;
        }

        /// <summary>
        /// This method takes care of the download of a file.
        /// </summary>
        public StartDownloadResultCode StartDownload(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct, Guid sessionId, string downloadUri)
        {
            StartDownloadResultCode returnValue;

            // UseHttp picks the WebClient path; otherwise BITS is used at high priority.
            // softwareProduct and sessionId are only stored in the job record.
            if (softwareUpdate.UseHttp)
            {
                returnValue = this.StartHttpFileDownload(downloadUri, softwareUpdate.FileName, softwareUpdate.FileSize);
            }
            else
            {
                returnValue = this.StartBitsFileDownload(downloadUri, softwareUpdate.FileName, softwareUpdate.FileSize, JobPriority.High);
            }

            // Ok and DownloadAlreadyInProgress record the job as InProgress, and AlreadyDownloaded
            // records it as Complete. On NotEnoughFreeDiskSpace or ErrorOccured no job is added or
            // changed. Invalid file names throw from StartFileDownload instead of returning a
            // code.
            switch (returnValue)
            {
                case StartDownloadResultCode.Ok:
                case StartDownloadResultCode.DownloadAlreadyInProgress:
                    this.InsertOrUpdateDownloadJob(softwareUpdate, softwareProduct, DownloadStatus.InProgress, sessionId);
                    break;
                case StartDownloadResultCode.AlreadyDownloaded:
                    this.InsertOrUpdateDownloadJob(softwareUpdate, softwareProduct, DownloadStatus.Complete, sessionId);
                    break;
                case StartDownloadResultCode.NotEnoughFreeDiskSpace:
                    break;
                case StartDownloadResultCode.ErrorOccured:
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Records the job with status NotStarted and starts no transfer.
        /// </summary>
        public void AddDownloadNotStarted(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct, Guid sessionId)
        {
            this.InsertOrUpdateDownloadJob(softwareUpdate, softwareProduct, DownloadStatus.NotStarted, sessionId);
        }

        /// <summary>
        /// A job is identified by product base directory, name and version (all ignoring case) plus
        /// the update's Uid. When such a job exists, only its status changes and the original
        /// sessionId and update object are kept. Other lookups use only FileName or Uid, so they
        /// return the first of several matching products.
        /// </summary>
        internal void InsertOrUpdateDownloadJob(SoftwareUpdate update, SoftwareProductClient softwareProduct, DownloadStatus status, Guid sessionId)
        {
            var job = this.DownloadJobs.Where(d => d.SoftwareProductClient.ApplicationBaseDirectory.Equals(softwareProduct.ApplicationBaseDirectory, StringComparison.OrdinalIgnoreCase) &&
                                                   d.SoftwareProductClient.Name.Equals(softwareProduct.Name, StringComparison.OrdinalIgnoreCase) &&
                                                   d.SoftwareProductClient.Version.Equals(softwareProduct.Version, StringComparison.OrdinalIgnoreCase) &&
                                                   d.SoftwareUpdate.Uid == update.Uid)
                    .FirstOrDefault();

            if (job == null)
            {
                this.DownloadJobs.Add(new DownloadJob()
                {
                    SessionId = sessionId,
                    SoftwareUpdate = update,
                    SoftwareProductClient = softwareProduct,
                    Status = status
                });
            }
            else
            {
                job.Status = status;
            }
        }

        /// <summary>
        /// Start a file download.
        /// </summary>
        private StartDownloadResultCode StartFileDownload(string downloadUri, string fileName, long filesizeInBytes, bool useHttp = false, JobPriority downloadPriority = JobPriority.High)
        {
            // The checks run in this order: arguments, file-name rules, an already tracked BITS
            // job, a file already on disk, then free disk space.
            if (downloadUri == null) { throw new ArgumentNullException("downloadUri"); }
            if (string.IsNullOrWhiteSpace(fileName)) { throw new ArgumentNullException(fileName); }

            if (!this.FileNameIsValid(fileName))
            {
                throw new ArgumentException("The given filename for downloading is not valid, it must not contain invalid characters or end with file extension 'tmp'. filename=" + fileName);
            }

            // Only tracked BITS jobs are consulted here; HTTP downloads in progress are not.
            if (this.GetBitsJob(fileName) != null)
            {
                return StartDownloadResultCode.DownloadAlreadyInProgress;
            }

            // The match ignores case; deleting the file from the download directory is what allows
            // a fresh download.
            if (this.GetDownloadedFiles().Any(file => file.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase)))
            {
                Log.Log.InfoFormat("StartFileDownload will not download file as it already exists on harddisk. To force re-download delete the file from disk, file name={0}", fileName);
                return StartDownloadResultCode.AlreadyDownloaded;
            }

            // Example: a 100 MB .zip requires 200 MB free on the download drive, while a 100 MB
            // .exe requires 100 MB.
            long effectiveFileSize = filesizeInBytes;

            // for zip files: disk space needed = 1 * zip file + unzipped (2 * zipfile)
            if (fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                effectiveFileSize = filesizeInBytes * 2;
            }

            // Measures the drive that holds the download directory, not the temp folder that zips
            // are later unpacked into.
            var freeDiskSpace = this.GetFreeDiskSpace(_downloadDirectory);

            if (freeDiskSpace < effectiveFileSize)
            {
                Log.Log.ErrorFormat("Cannot download the requested file, not enough free disk space. DownloadUri={0}, free disk space={1}, filesizeInBytes={2}", downloadUri, freeDiskSpace, filesizeInBytes);
                return StartDownloadResultCode.NotEnoughFreeDiskSpace;
            }

            var finalPath = GetDownloadPath(fileName);

            if (useHttp)
            {
                // The HTTP transfer writes to "<name>.tmp", for example "setup.exe.tmp", which
                // GetDownloadedFiles hides until the completed handler renames it. The same path
                // goes in as userState so that both handlers can recover the file name.
                finalPath += ".tmp";
                var httpClient = new WebClient();
                // The client is registered by file name before the transfer starts so that cancel
                // and dispose can find it. Dictionary.Add throws if that name is already
                // registered.
                HttpDownloadDictionary.Add(fileName, httpClient);
                httpClient.DownloadFileCompleted += HttpDownloadCompleted;
                httpClient.DownloadProgressChanged += HttpDownloadProgressChanged;
                Uri uri = new Uri(downloadUri);
                try
                {
                    // DownloadFileAsync returns immediately; failures during the transfer arrive
                    // through HttpDownloadCompleted, so this catch only covers failures to start.
                    httpClient.DownloadFileAsync(uri, finalPath, finalPath);
                    return StartDownloadResultCode.Ok;
                }
                catch (Exception ex)
                {
                    Log.Log.ErrorFormat("Error while downloading file from \"{0}\" to \"{1}\"", ex, uri, finalPath);
                    return StartDownloadResultCode.ErrorOccured;
                }
            }

            try
            {
                _bitsManager = new BitsManager();

                // The job's display name is the file name, which is the key GetBitsJobsList and
                // GetBitsJob use to link BITS jobs to download jobs.
                BitsJob job = _bitsManager.CreateJob(fileName, JobType.Download);

                job.NotificationFlags = NotificationFlags.JobTransferred | NotificationFlags.JobErrorOccured | NotificationFlags.JobModified;
                job.Priority = downloadPriority;

                // The handler is attached before files are added and the job is resumed, so a
                // quick transfer cannot finish before it is listened for.
                this.MonitorJob(job);

                job.AddFile(downloadUri, finalPath);
                // BITS creates jobs suspended, so nothing is transferred until Resume.
                job.Resume();

                return StartDownloadResultCode.Ok;
            }
            catch (Exception ex)
            {
                Log.Log.Error("Could not start download via BITS due to exception: " + ex);
                return StartDownloadResultCode.ErrorOccured;
            }
        }

        /// <summary>
        /// Always goes through the HTTP path; the priority argument is unused there.
        /// </summary>
        internal StartDownloadResultCode StartHttpFileDownload(string downloadUri, string fileName, long filesizeInBytes)
        {
            return this.StartFileDownload(downloadUri, fileName, filesizeInBytes, true);
        }

        /// <summary>
        /// Always goes through the BITS path at the given priority.
        /// </summary>
        internal StartDownloadResultCode StartBitsFileDownload(string downloadUri, string fileName, long filesizeInBytes, JobPriority downloadPriority)
        {
            return this.StartFileDownload(downloadUri, fileName, filesizeInBytes, false, downloadPriority);
        }

        private void HttpDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Strips the directory and the ".tmp" suffix from the userState path:
            // "...\setup.exe.tmp" becomes "setup.exe", which is the key UpdateDownloadJob matches
            // on.
            string fileName = Path.GetFileNameWithoutExtension(e.UserState as string);

            double progresss = e.ProgressPercentage;
            DownloadStatus status = DownloadStatus.InProgress;

            UpdateDownloadJob(fileName, progresss, status);
        }

        /// <summary>
        /// On cancel or error, the .tmp file is deleted and the job gets progress 0 with status
        /// Cancelled or Error. On success, the .tmp file is renamed to its final name and the job
        /// gets Complete at 100. The dictionary entry is removed in every case.
        /// </summary>
        private void HttpDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string filePath = e.UserState as string;
            string fileName = Path.GetFileNameWithoutExtension(filePath);

            double progresss;
            DownloadStatus status;

            if (e.Cancelled || e.Error != null)
            {
                if (!e.Cancelled)
                {
                    Log.Log.ErrorFormat("Error while downloading file \"{0}\". Exception={1}", filePath, e.Error);
                }
                progresss = 0;
                status = e.Cancelled ? DownloadStatus.Cancelled : DownloadStatus.Error;
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    Log.Log.ErrorFormat("Error while deleting file \"{0}\"", ex, filePath);
                }
            }
            else
            {
                string directoryPath = Path.GetDirectoryName(filePath);

                string filePathWithoutTmp = Path.GetFileNameWithoutExtension(filePath);
                // GetFileNameWithoutExtension returns only the name, "setup.exe.tmp" becoming
                // "setup.exe", so it is joined back onto the directory.
                string streamFilePath = Path.Combine(directoryPath, filePathWithoutTmp);

                try
                {
                    // File.Move throws if the destination already exists, for example when the
                    // file was copied in by hand meanwhile, and the job is then marked Error.
                    File.Move(filePath, streamFilePath);
                    progresss = 100;
                    status = DownloadStatus.Complete;
                }
                catch (Exception ex)
                {
                    Log.Log.ErrorFormat("Error while moving file from \"{0}\" to \"{1}\"", ex, filePath, streamFilePath);
                    progresss = 0;
                    status = DownloadStatus.Error;
                }
            }

            // Remove returns false without throwing when CancelAndDeleteDownload has already
            // removed the entry.
            HttpDownloadDictionary.Remove(fileName);

            // After CancelAndDeleteDownload the job is already gone, so this only logs at debug
            // level.
            UpdateDownloadJob(fileName, progresss, status);
        }

        /// <summary>
        /// Only the transferred notification is subscribed; each one re-runs the full
        /// reconciliation.
        /// </summary>
        internal void MonitorJob(BitsJob job)
        {
            job.OnJobTransferred += job_OnJobTransferred;
        }

        private void job_OnJobTransferred(object sender, JobNotificationEventArgs e)
        {
            this.CompleteAndUpdateDownloads();
        }

        /// <summary>
        /// Re-runs the same reconciliation as a transferred notification.
        /// </summary>
        private void job_OnJobModified(object sender, JobNotificationEventArgs e)
        {
            this.CompleteAndUpdateDownloads();
        }

        /// <summary>
        /// Logs the BITS error details. When both a download job and a tracked BITS job match the
        /// error file's LocalName, it cancels the BITS job and drops the download job from the
        /// list.
        /// </summary>
        private void job_OnJobError(object sender, JobErrorNotificationEventArgs e)
        {
            // check against null is always necessary as this event is raised for different scenario's 
            if (e.Error == null)
            {
                return;
            }

            BitsError error = e.Error;

            string errorDescription = string.Format("Description: {0}, ContextDescription: {1}, ErrorCode: {2}", error.Description, error.ContextDescription, error.ErrorCode);

            Log.Log.Error("An error occured in the BITS transfer module: " + errorDescription);

            var downloadJob = GetDownloadJob(error.File.LocalName);

            if (downloadJob != null)
            {
                var job = GetBitsJob(error.File.LocalName);

                if (job != null)
                {
                    job.Cancel();
                    RemoveDownloadJobFromList(downloadJob.SoftwareUpdate);
                }
            }
        }

        /// <summary>
        /// Sends a HEAD request and parses Content-Length. Returns null when the header is missing
        /// or not a number, or when a WebException occurs. WebRequest.Create sits outside the try,
        /// so a malformed URI throws to the caller.
        /// </summary>
        internal long? GetRemoteFileSize(string uri)
        {
            WebRequest request = WebRequest.Create(uri);
            request.Method = "HEAD";

            long fileSize;

            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    if (long.TryParse(response.Headers.Get("Content-Length"), out fileSize))
                    {
                        return fileSize;
                    }

                    return null;
                }
            }
            catch (WebException ex)
            {
                Log.Log.Error("A web exception occured trying to get the size of a remote file.", ex);
                return null;
            }
        }

        /// <summary>
        /// Calculates the free disk space for a given directory and all child directories in it (e.g. only based on drive letter
        /// of given directory).
        /// </summary>
        internal long GetFreeDiskSpace(DirectoryInfo directoryInfo)
        {
            if (directoryInfo == null)
            {
                Log.Log.Error("Cannot calculate the free disk space, the given directoryInfo is null.");
                throw new ArgumentNullException("directoryInfo");
            }

            var drive = new DriveInfo(directoryInfo.Root.FullName);
            return drive.AvailableFreeSpace;
        }

        /// <summary>
        /// Determines wether a certain filename is valid, this means not empty, does not contain invalid characters and does not end with extension "tmp"
        /// </summary>
        internal bool FileNameIsValid(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }
            if (filename.EndsWith(".tmp", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Callers pass names already checked by FileNameIsValid, so the result stays directly
        /// inside the download directory.
        /// </summary>
        internal string GetDownloadPath(string filename)
        {
            return Path.Combine(_downloadDirectory.FullName, filename);
        }

        /// <summary>
        /// Returns 40 uppercase hex characters: BitConverter yields "AB-CD-...", and the dashes are
        /// removed. Returns null only on IOException; other exceptions, such as access denied,
        /// reach the caller.
        /// </summary>
        internal string CalculateSha1ForFile(string fullFilePath)
        {
            try
            {
                using (SHA1Managed sha1 = new SHA1Managed())
                {
                    using (FileStream fs = File.OpenRead(fullFilePath))
                    {
                        fs.Position = 0;
                        return BitConverter.ToString(sha1.ComputeHash(fs)).Replace("-", "");
                    }
                }
            }
            catch (IOException ioex)
            {
                Log.Log.Error("An IOException occured while trying to calculate the SHA1 hash of a downloaded file. Exception=" + ioex);
            }

            return null;
        }

        public void CancelAndDeleteDownload(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct)
        {
            // cancel BITS job (irreversible)
            var bitsJob = GetBitsJob(softwareUpdate.FileName);
            // For a BITS download, the job is cancelled and then any file of that exact name in
            // the download directory is deleted.
            if (bitsJob != null)
            {
                bitsJob.Cancel();
                DeleteDownloadedFile(softwareUpdate.FileName);
            }

            // For HTTP, CancelAsync later raises HttpDownloadCompleted with Cancelled set, and
            // that handler deletes the .tmp file.
            if (HttpDownloadDictionary.ContainsKey(softwareUpdate.FileName))
            {
                HttpDownloadDictionary[softwareUpdate.FileName].CancelAsync();
                HttpDownloadDictionary.Remove(softwareUpdate.FileName);
            }
            // The job leaves the list in every case, even when neither kind of transfer was found.
            this.RemoveDownloadJobFromList(softwareUpdate);
        }

        /// <summary>
        /// Removes the first job with the same Uid; returns false and logs when none exists. The
        /// removal raises Changed and so saves state.
        /// </summary>
        internal bool RemoveDownloadJobFromList(SoftwareUpdate update)
        {
            var job = this.GetDownloadJob(update);

            if (job == null)
            {
                Log.Log.ErrorFormat("Removing a download job from the list failed because no job with the following software update UID and was found: {0}. SoftwareUpdate.Name={1}", update.Uid, update.Name);
                return false;
            }

            this.DownloadJobs.Remove(job);

            return true;
        }

        /// <summary>
        /// The file name must match exactly, including case.
        /// </summary>
        internal bool RemoveDownloadJobFromList(string filename)
        {
            Log.Log.InfoFormat("Remove DownloadJob filename=\"{0}\"", filename);
            var job = this.GetDownloadJob(filename);

            if (job == null)
            {
                Log.Log.ErrorFormat("Removing a download job from the list failed because no job with the following file name was found: {0}", filename);
                return false;
            }

            this.DownloadJobs.Remove(job);

            return true;
        }

        /// <summary>
        /// Moves the file into the user temp folder, replacing any file of the same name there. The
        /// name match is case-sensitive, and the job is removed even when the file is missing or
        /// the move fails.
        /// </summary>
        public void RemoveJobAndMoveFileToTrash(SoftwareUpdate softwareUpdate)
        {
            var file = this.GetDownloadedFiles().FirstOrDefault(x => x.Name == softwareUpdate.FileName);

            if (file != null)
            {
                try
                {
                    string newFileName = Path.Combine(Path.GetTempPath(), file.Name);
                    if (File.Exists(newFileName))
                    {
                        File.Delete(newFileName);
                    }
                    file.MoveTo(newFileName);
                }
                catch (IOException ioex)
                {
                    Log.Log.Error("IoException while trying to move downloaded file to temp folder (trash).", ioex);
                }
            }

            this.RemoveDownloadJobFromList(softwareUpdate);
        }

        internal IDownloadJob GetDownloadJob(string fileName)
        {
            return this.DownloadJobs.FirstOrDefault(x => x.SoftwareUpdate.FileName == fileName);
        }

        internal IDownloadJob GetDownloadJob(SoftwareUpdate update)
        {
            return this.DownloadJobs.FirstOrDefault(x => x.SoftwareUpdate.Uid == update.Uid);
        }

        /// <summary>
        /// Searches the unfiltered directory listing with an exact name match and returns true only
        /// if the file was deleted. Exceptions other than IOException reach the caller.
        /// </summary>
        internal bool DeleteDownloadedFile(string filename)
        {
            var file = this._downloadDirectory.GetFiles().FirstOrDefault(x => x.Name == filename);

            if (file == null)
            {
                Log.Log.ErrorFormat("Could not delete the following file from download directory because it was not found '{0}': {1}", _downloadDirectory.FullName, filename);
                return false;
            }

            try
            {
                file.Delete();
                return true;
            }
            catch (IOException ioex)
            {
                Log.Log.ErrorFormat("IOException occured while trying to delete file from download directory. file.FullName=\"{0}\"", ioex, file.FullName);
            }

            return false;
        }

        #endregion

        #region Persistance methods

        /// <summary>
        /// Writes the whole list on every change. The Cast requires every item to be a DownloadJob
        /// and throws otherwise.
        /// </summary>
        internal FileInfo SerializeState()
        {
            lock(_stateFileLock)
            {
                XmlHelper.SaveXml(this.DownloadJobs.Cast<DownloadJob>().ToList(), _stateFile);
            }

            return _stateFile;
        }

        /// <summary>
        /// Returns false when there is no state file or when reading or deserializing it fails; in
        /// those cases the list is not cleared. Each restored job is added one at a time, and each
        /// Add rewrites the state file.
        /// </summary>
        internal bool RestoreLastState()
        {
            if (!_stateFile.Exists)
            {
                Log.Log.InfoFormat("Could not restore state of download manager because state XML file was not found. File path={0}", _stateFile.FullName);
                return false;
            }

            try
            {
                foreach (var downloadJob in this.DeserializeLastState())
                {
                    this.DownloadJobs.Add(downloadJob);
                }
                return true;
            }
            catch (IOException ioex)
            {
                Log.Log.Error("An error occured trying to deserialize last state of download manager: " + ioex);
            }
            catch (InvalidOperationException iopex)
            {
                Log.Log.Error("Could not restore last state of download manager because deserialization of XML file failed. " + iopex);
            }

            return false;
        }

        internal List<DownloadJob> DeserializeLastState()
        {
            lock(_stateFileLock)
            {
                var returnValue = XmlHelper.LoadXml<List<DownloadJob>>(this._stateFile);
                // Clear raises Changed, whose handler calls SerializeState on the same thread. The
                // lock is re-entrant, so this does not deadlock; an empty list is saved and then
                // rewritten as RestoreLastState re-adds the jobs.
                DownloadJobs.Clear();
                return returnValue;
            }
        }

        #endregion

        /// <summary>
        /// Reads an ini file searching for property "Open" to get the full file name of an external executable
        /// </summary>
        public string GetExecutableFileNameFromIniFile(FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                Log.Log.Error("GetExecutablePathFromIniFile was called with fileInfo=null");
                return null;
            }

            if (!fileInfo.Exists)
            {
                Log.Log.Error("GetExecutablePathFromIniFile was called with non existing file: " + fileInfo.FullName);
                return null;
            }

            try
            {
                string content = File.ReadAllText(fileInfo.FullName);

                var regex = new Regex(@"^Open=(?<filename>.*)$", RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase);

                var match = regex.Match(content);

                string path = match.Groups["filename"].Value.Trim();

                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                return path;
            }
            catch (IOException ioex)
            {
                Log.Log.Error("Could not read exe path from ini file due to IOException: " + ioex);
                return null;
            }
        }

        /// <summary>unzip directory (SCC_UNZIP_yyyy-MM-dd_HH-mm-ss_&lt;ZIP-Filename&gt;)</summary>
        internal const string UnzipFolderTimestampFormat = "yyyy-MM-dd_HH-mm-ss";

        /// <summary>
        /// Combined with UnzipFolderTimestampFormat and the zip name to form the extraction folder
        /// under the temp path.
        /// </summary>
        internal const string UnzipDirPrefix = "scc_unzip_";

        /// <summary>
        /// Runs the full cleanup and suppresses the finalizer, which would otherwise only set the
        /// flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// For each HTTP download still registered, it removes the download job and deletes its
        /// .tmp file, logging a failed delete and moving on. The dictionary is then cleared. The
        /// BITS jobs and the timer are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (!disposing)
            {
                disposed = true;
                return;
            }

            // dispose managed and per se unmanaged resources
            try
            {
                foreach (var itemWebClient in HttpDownloadDictionary)
                {
                    RemoveDownloadJobFromList(itemWebClient.Key);
                    string filePath = GetDownloadPath(itemWebClient.Key) + ".tmp";
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.ErrorFormat("Error while deleting file \"{0}\"", ex, filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.Error("Error while disposing DownloadManager", ex);
            }

            HttpDownloadDictionary.Clear();

            disposed = true;
        }

        /// <summary>
        /// After this method is called the state of the corresponding download job is set to installation started.
        /// </summary>
        public void SetInstallationStarted(string filename)
        {
            // Once this status is set, the on-disk pass of CompleteAndUpdateDownloads stops
            // overwriting it with Complete.
            var downloadJob = DownloadJobs.FirstOrDefault(x => x.SoftwareUpdate.FileName == filename);

            if (downloadJob != null)
            {
                downloadJob.Status = DownloadStatus.InstallationStarted;
            }
            else
            {
                Log.Log.Debug("SetInstallationStarted was called with a filename for which no download job exists: " + filename);
            }
        }
    }
}
