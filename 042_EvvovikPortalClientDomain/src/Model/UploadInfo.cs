/*
 * Tracks one upload's progress for binding: a fixed FileUid, Progress, FileSize, TransferredBytes
 * and a CancellationTokenSource. It implements INotifyPropertyChanged itself instead of deriving
 * from Entity. It therefore has no Uid and no Dispose, and it sends plain PropertyChangedEventArgs
 * without the new value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model
{
    public class UploadInfo : INotifyPropertyChanged
    {
        public Guid FileUid { get { return fileUid; } }
        /// <summary>
        /// Each setter compares with != and passes an explicit name, so assigning an equal value
        /// raises nothing; the token source is compared by reference.
        /// </summary>
        public int Progress { get { return progress; } set { if (progress != value) { progress = value; notifyPropertyChanged("Progress"); } } }
        public long FileSize { get { return fileSize; } set { if (fileSize != value) { fileSize = value; notifyPropertyChanged("FileSize"); } } }
        public long TransferredBytes { get { return transferredBytes; } set { if (transferredBytes != value) { transferredBytes = value; notifyPropertyChanged("TransferredBytes"); } } }
        public CancellationTokenSource CancellationTokenSource { get { return cancellationTokenSource; } set { if (cancellationTokenSource != value) { cancellationTokenSource = value; notifyPropertyChanged("CancellationTokenSource"); } } }
        private readonly Guid fileUid = default(Guid);
        private int progress;
        private long fileSize;
        private long transferredBytes;
        private CancellationTokenSource cancellationTokenSource;

        public UploadInfo(Guid fileUid, long fileSize, CancellationTokenSource cancellationTokenSource)
        {
            // FileUid is readonly and set only here. FileSize goes through its property while the
            // token source goes straight to the field; with no handlers attached yet, neither
            // raises anything.
            this.fileUid = fileUid;
            FileSize = fileSize;
            this.cancellationTokenSource = cancellationTokenSource;
        }

        private void notifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The CancellationTokenSource is not part of the log line.
        /// </summary>
        public override string ToString()
        {
            return string.Format("FileUid = {0} | Progress = {1} | FileSize = {2} | TransferredBytes = {3}",
                FileUid, Progress, FileSize, TransferredBytes);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
