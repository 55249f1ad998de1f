using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// Upload state of one order: the case file's and the additional files' UploadInfo, the overall
    /// progress in percent over all of them, the text of the remaining time and the state text that
    /// the views show. No file held it; written from its users (Order, the file transfer data of
    /// 041 and the states managers).
    /// </summary>
    public class OrderUploadInfo : INotifyPropertyChanged
    {
        private readonly List<UploadInfo> additionalFileUploadInfos = new List<UploadInfo>();
        private UploadInfo dentalCaseFileUploadInfo;
        private FileState uploadState;
        private int uploadProgress;
        private string remainingTime;
        private string uploadProgressStateString = string.Empty;
        private DateTime? uploadStart;

        public event PropertyChangedEventHandler PropertyChanged;

        public UploadInfo DentalCaseFileUploadInfo
        {
            get { return dentalCaseFileUploadInfo; }
            set { dentalCaseFileUploadInfo = value; notify(); }
        }

        public List<UploadInfo> AdditionalFileUploadInfoList => additionalFileUploadInfos;

        public FileState UploadState
        {
            get { return uploadState; }
            set { if (uploadState != value) { uploadState = value; notify(); } }
        }

        public int UploadProgress
        {
            get { return uploadProgress; }
            set { if (uploadProgress != value) { uploadProgress = value; notify(); } }
        }

        public string RemainingTime
        {
            get { return remainingTime; }
            set { if (remainingTime != value) { remainingTime = value; notify(); } }
        }

        public string UploadProgressStateString
        {
            get { return uploadProgressStateString; }
            set { if (uploadProgressStateString != value) { uploadProgressStateString = value; notify(); } }
        }

        public void AddAdditionalFile(File file)
        {
            additionalFileUploadInfos.Add(new UploadInfo(file.Uid, file.FileSize, file.CancellationTokenSource));
            notify(nameof(AdditionalFileUploadInfoList));
        }

        /// <summary>
        /// Takes the progress of one file (case file or additional file) and recomputes the overall
        /// progress from the bytes of all files, and the remaining time from the time since the first
        /// progress report. A retry starts the time over.
        /// </summary>
        public void UpdateProgressForFile(Guid fileUid, int progress, long transferredBytes, long fileSize, int retryCount)
        {
            UploadInfo info = allUploadInfos().FirstOrDefault(i => i.FileUid == fileUid);
            if (info == null)
            {
                return;
            }

            if (!uploadStart.HasValue || (retryCount > 0 && transferredBytes == 0))
            {
                uploadStart = DateTime.Now;
            }

            info.Progress = progress;
            info.FileSize = fileSize;
            info.TransferredBytes = transferredBytes;

            long total = allUploadInfos().Sum(i => i.FileSize);
            long done = allUploadInfos().Sum(i => i.TransferredBytes);
            UploadProgress = total > 0 ? (int)Math.Min(100, done * 100 / total) : progress;
            UploadState = FileState.Uploading;
            RemainingTime = TransferTimeHelper.CalculateRemainingTime(UploadProgress, uploadStart.Value);
        }

        private IEnumerable<UploadInfo> allUploadInfos()
        {
            if (dentalCaseFileUploadInfo != null)
            {
                yield return dentalCaseFileUploadInfo;
            }
            foreach (var info in additionalFileUploadInfos)
            {
                yield return info;
            }
        }

        private void notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return string.Format("UploadState = {0} | UploadProgress = {1} | Files = {2}", UploadState, UploadProgress, allUploadInfos().Count());
        }
    }
}
