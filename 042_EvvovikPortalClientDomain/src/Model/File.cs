/*
 * Describes one file as a bindable Entity. It holds local and storage names and paths, size,
 * checksum, type, state, a thumbnail, and progress fields: TransferProgress, TransferredBytes and
 * a remaining-time text. Each File gets its own CancellationTokenSource at construction, and
 * DownloadingTask can hold a Task, so both are reachable from the file object. Progress reaches
 * listeners two ways: PropertyChanged from setProperty, and the OnProgressChanged callback invoked
 * from the TransferProgress setter. Setting Thumbnail keeps ThumbnailLoaded in step, and
 * IsScreenshot is derived from FileName.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model {
    public class File : Entity {
        private string fileName = string.Empty;
        /// <summary>
        /// A new File is typed AdditionalFile until FileType is assigned.
        /// </summary>
        private FileType fileType = FileType.AdditionalFile;
        private string filePath = string.Empty;
        private string storageFileName = string.Empty;
        private string storageFilePath = string.Empty;
        /// <summary>
        /// FileDate stays at DateTime.MinValue until a value is assigned.
        /// </summary>
        private DateTime fileDate = DateTime.MinValue;
        private long storageFileNumber;
        private long fileSize;
        private string checksum = string.Empty;
        private int transferProgress;
        private ImageSource thumbnail;
        private FileState currentFileState;
        private string localFileName = string.Empty;
        private string remainingTransferTimeDisplayString = string.Empty;
        private CancellationTokenSource cancellationTokenSource;
        private bool thumbnailLoaded;
        private long transferredBytes = 0;
        private Task downloadingTask;
        public long StorageFileNumber {
            get {
                return this.storageFileNumber;
            }
            set {
                this.setProperty(ref this.storageFileNumber, value, nameof(this.StorageFileNumber));
            }
        }
        public virtual string FileName {
            get {
                return this.fileName;
            }
            set {
                this.setProperty(ref this.fileName, value, nameof(this.FileName));
            }
        }
        public FileType FileType {
            get {
                return this.fileType;
            }
            set {
                this.setProperty(ref this.fileType, value, nameof(this.FileType));
            }
        }
        public string FilePath {
            get {
                return this.filePath;
            }
            set {
                this.setProperty(ref this.filePath, value, nameof(this.FilePath));
            }
        }
        public string StorageFileName {
            get {
                return this.storageFileName;
            }
            set {
                this.setProperty(ref this.storageFileName, value, nameof(this.StorageFileName));
            }
        }
        public string StorageFilePath {
            get {
                return this.storageFilePath;
            }
            set {
                this.setProperty(ref this.storageFilePath, value, nameof(this.StorageFilePath));
            }
        }
        public DateTime FileDate {
            get {
                return this.fileDate;
            }
            set {
                this.setProperty(ref this.fileDate, value, nameof(this.FileDate));
            }
        }
        public long FileSize {
            get {
                return this.fileSize;
            }
            set {
                this.setProperty(ref this.fileSize, value, nameof(this.FileSize));
            }
        }
        public string Checksum {
            get {
                return this.checksum;
            }
            set {
                this.setProperty(ref this.checksum, value, nameof(this.Checksum));
            }
        }
        public int TransferProgress {
            get {
                return this.transferProgress;
            }
            set {
                // PropertyChanged fires only when the value changes.
                this.setProperty(ref this.transferProgress, value, nameof(this.TransferProgress));
                // OnProgressChanged runs on every assignment, including a repeat of the same
                // value, and receives the value just assigned.
                if (this.OnProgressChanged != null)
                    this.OnProgressChanged(value);
            }
        }
        /// <summary>
        /// setProperty is called without a name here; CallerMemberName then supplies
        /// "TransferredBytes", since a property setter reports its property's name.
        /// </summary>
        public long TransferredBytes { get { return transferredBytes; } set { setProperty(ref transferredBytes, value); } }
        public string RemainingTransferTimeDisplayString {
            get { return remainingTransferTimeDisplayString; }
            set { setProperty(ref remainingTransferTimeDisplayString, value, nameof(RemainingTransferTimeDisplayString)); }
        }
        public ImageSource Thumbnail {
            get {
                return this.thumbnail;
            }
            set {
                this.setProperty(ref this.thumbnail, value, nameof(this.Thumbnail));
                // Runs after the Thumbnail event, so listeners see Thumbnail change first and
                // ThumbnailLoaded second; assigning null sets it back to false.
                this.ThumbnailLoaded = value != null;
            }
        }
        public bool ThumbnailLoaded { get { return thumbnailLoaded; } set { setProperty(ref thumbnailLoaded, value, nameof(ThumbnailLoaded)); } }
        public FileState CurrentFileState {
            get {
                return this.currentFileState;
            }
            set {
                this.setProperty(ref this.currentFileState, value, nameof(this.CurrentFileState));
            }
        }
        public string LocalFileName {
            get {
                return this.localFileName;
            }
            set {
                this.setProperty(ref this.localFileName, value, nameof(this.LocalFileName));
            }
        }
        /// <summary>
        /// A public delegate field rather than an event, so any code holding the File can replace
        /// or clear it with a plain assignment.
        /// </summary>
        public System.Action<int> OnProgressChanged;
        public CancellationTokenSource CancellationTokenSource {
            get { return cancellationTokenSource; }
            set { setProperty(ref cancellationTokenSource, value, nameof(CancellationTokenSource)); }
        }
        public Task DownloadingTask { get { return downloadingTask; } set { setProperty(ref downloadingTask, value, nameof(DownloadingTask)); } }
        /// <summary>
        /// Chains to the two-argument constructor with empty names, so every File, however it is
        /// created, owns a CancellationTokenSource.
        /// </summary>
        public File() : this(string.Empty, string.Empty) {
        }

        /// <summary>
        /// Assigning through the properties raises nothing here because no handler can be attached
        /// yet; empty names are not even stored again, since setProperty sees no change from the
        /// initial string.Empty.
        /// </summary>
        public File(string fileName, string localFileName) {
            this.FileName = fileName;
            this.LocalFileName = localFileName;
            this.CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// DownloadingTask and the OnProgressChanged callback are left out of the log line; the
        /// other fields are followed by the base Uid segment.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.AppendFormat("StorageFileNumber = {0} | ", this.StorageFileNumber);
            sb.AppendFormat("FileName = {0} | ", this.FileName.ToLogString());
            sb.AppendFormat("FileType = {0} | ", this.FileType);
            sb.AppendFormat("FilePath = {0} | ", this.FilePath);
            sb.AppendFormat("StorageFileName  = {0} | ", this.StorageFileName.ToLogString());
            sb.AppendFormat("StorageFilePath  = {0} | ", this.StorageFilePath.ToLogString());
            sb.AppendFormat("FileDate = {0} | ", this.FileDate);
            sb.AppendFormat("FileSize = {0} | ", this.FileSize);
            sb.AppendFormat("Checksum = {0} | ", this.Checksum.ToLogString());
            sb.AppendFormat("TransferProgress = {0} | ", this.TransferProgress);
            sb.AppendFormat("Thumbnail = {0} | ", this.Thumbnail);
            sb.AppendFormat("CurrentFileState = {0} | ", this.CurrentFileState);
            sb.AppendFormat("LocalFileName = {0} | ", this.LocalFileName.ToLogString());
            sb.AppendFormat("RemainingTransferTimeDisplayString = {0} | ", this.RemainingTransferTimeDisplayString.ToLogString());
            sb.AppendFormat("CancellationTokenSource = {0} | ", this.CancellationTokenSource);
            sb.AppendFormat("ThumbnailLoaded  = {0} | ", this.ThumbnailLoaded);
            sb.AppendFormat("{0}", base.ToString());
            return sb.ToString();
        }
        /// <summary>
        /// Matches "screenshot" anywhere in FileName after lower-casing, so "Screenshot_01.png" and
        /// "old-screenshots.zip" both count; FileName must not be null here.
        /// </summary>
        public bool IsScreenshot { get { return FileName.ToLower().Contains("screenshot"); } }
    }
}
