/*
 * Snapshot message of one file's download progress and status, stamped with sender and time by the
 * base class; its own fields cannot be changed after construction.
 */
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages
{
    public class DownloadStatusMessage : AbstractMessage
    {
        public DownloadStatusMessage(object sender, string fileName, double progress, DownloadStatus status)
            : base(sender)
        {
            this.FileName = fileName;
            this.Progress = progress;
            this.Status = status;
        }

        public string FileName { get; private set; }
        public double Progress { get; private set; }
        public DownloadStatus Status { get; private set; }
    }
}
