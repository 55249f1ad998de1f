using System;
using System.Xml.Serialization;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;

namespace Evvovik.DentalPortal.ConnectCenter.Components.DownloadManager
{
    /// <summary>
    /// A DownloadJob is a package that notify clients about the state of a download
    /// among the different clients waiting for this download progress.
    /// </summary>
    public class DownloadJob :ReactiveObject, IDownloadJob
    {
        /// <summary>
        /// Backing fields are set only through RaiseAndSetIfChanged, so a direct write here changes
        /// the value without notifying any watcher.
        /// </summary>
        private SoftwareUpdate _softwareUpdate;
        private SoftwareProductClient _softwareProduct;
        /// <summary>
        /// SessionId is an auto-property with no backing field here, so changing it never notifies
        /// watchers, unlike the other four members.
        /// </summary>
        private DownloadStatus _status;
        private double _progress;

        /// <summary>
        /// A Session Identity is a globally identifier tha represents the state of the work with the dental client
        /// Is used to identify a user in a session that is communicating with the app.
        /// </summary>
        [XmlElement("SessionId")]
        public Guid SessionId { get; set; }

        /// <summary>
        /// A specific Software Product that is in the Catalog and represent a single Client
        /// </summary>
        [XmlElement("SoftwareProductClient")]
        public SoftwareProductClient SoftwareProductClient
        {
            // Returns the stored reference itself, so edits made inside the returned object raise
            // no change notice for this property.
            get { return _softwareProduct; }
            // Raises a change notice only when the new value differs from the current one;
            // assigning the same value again is silent.
            set { this.RaiseAndSetIfChanged(ref _softwareProduct, value); }
        }

        /// <summary>
        /// The Update component with the necessary information that will be downloaded 
        /// </summary>
        [XmlElement("SoftwareUpdate")]
        public SoftwareUpdate SoftwareUpdate
        {
            get { return _softwareUpdate; }
            set { this.RaiseAndSetIfChanged(ref _softwareUpdate, value); }
        }

        /// <summary>
        /// The current status of the Download, Is this download started, in progress, ended, not started yes?
        /// </summary>
        [XmlElement("Status")]
        public DownloadStatus Status
        {
            get { return _status; }
            set { this.RaiseAndSetIfChanged(ref _status, value); }
        }

        /// <summary>
        /// A Value representing the progress of the Download
        /// </summary>
        [XmlElement("Progress")]
        public double Progress
        {
            get { return _progress; }
            // Any double is stored as given; no range is enforced on Progress.
            set { this.RaiseAndSetIfChanged(ref _progress, value); }
        }
    }
}
