// Stands for SharpBits.Base, the wrapper of the Windows Background Intelligent Transfer Service (BITS,
// a COM service of Windows). The service is not on this machine, so this plain stand-in holds no queue:
// EnumJobs finds no job and CreateJob fails as it does when the service cannot be reached.
using System;
using System.Collections.Generic;

namespace SharpBits.Base
{
    public enum JobType { Download, Upload, UploadReply }

    public enum JobPriority { ForeGround, High, Normal, Low }

    public enum JobState { Queued, Connecting, Transferring, Suspended, Error, TransientError, Transferred, Acknowledged, Cancelled }

    [Flags]
    public enum NotificationFlags { JobTransferred = 1, JobErrorOccured = 2, NotificationDisabled = 4, JobModified = 8 }

    public class JobProgress
    {
        public ulong BytesTotal { get; internal set; }
        public ulong BytesTransferred { get; internal set; }
    }

    public class BitsFile
    {
        public string LocalName { get; internal set; }
        public string RemoteName { get; internal set; }
    }

    public class BitsError
    {
        public string Description { get; internal set; }
        public string ContextDescription { get; internal set; }
        public int ErrorCode { get; internal set; }
        public BitsFile File { get; internal set; }
    }

    public class JobNotificationEventArgs : EventArgs
    {
    }

    public class JobErrorNotificationEventArgs : JobNotificationEventArgs
    {
        public BitsError Error { get; internal set; }
    }

    public class BitsJob
    {
        internal BitsJob(string displayName)
        {
            DisplayName = displayName;
            Progress = new JobProgress();
        }

        public string DisplayName { get; private set; }
        public JobState State { get; private set; }
        public JobProgress Progress { get; private set; }
        public NotificationFlags NotificationFlags { get; set; }
        public JobPriority Priority { get; set; }

        public event EventHandler<JobNotificationEventArgs> OnJobTransferred;
        public event EventHandler<JobNotificationEventArgs> OnJobModified;
        public event EventHandler<JobErrorNotificationEventArgs> OnJobError;

        public void AddFile(string remoteName, string localName) { throw BitsManager.NotPresent(); }
        public void Resume() { throw BitsManager.NotPresent(); }
        public void Complete() { throw BitsManager.NotPresent(); }
        public void Cancel() { State = JobState.Cancelled; }
    }

    public class BitsManager
    {
        internal static Exception NotPresent()
        {
            return new NotSupportedException("The Windows BITS service is not present on this machine.");
        }

        /// <summary>The jobs in the BITS queue of this user: none here.</summary>
        public Dictionary<Guid, BitsJob> EnumJobs()
        {
            return new Dictionary<Guid, BitsJob>();
        }

        public BitsJob CreateJob(string displayName, JobType jobType)
        {
            throw NotPresent();
        }
    }
}
