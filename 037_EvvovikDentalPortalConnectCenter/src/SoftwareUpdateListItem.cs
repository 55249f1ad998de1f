/*
 * Wraps one software update, the product it applies to and the session id it was found in as a
 * ReactiveUI row view model. DownloadStatus is the single driving state. Every Is… flag and every
 * Visibility property is recomputed from it on each read, and its setter raises change
 * notifications for most of them so bound WPF controls refresh together. DownloadProgress is
 * stored separately and only filters out NaN.
 */
using System;
using System.Windows;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    public class SoftwareUpdateListItem : ReactiveObject
    {
        private double _downloadProgress;
        private DownloadStatus _downloadStatus;
        private SoftwareUpdate _softwareUpdate;
        /// <summary>
        /// Set once in the constructor and exposed read-only through SessionId, so it never needs a
        /// change notification.
        /// </summary>
        private readonly Guid _sessionId;
        private SoftwareProductClient _softwareProductClient;

        public SoftwareUpdateListItem(SoftwareUpdate update, SoftwareProductClient softwareProduct, Guid sessionId)
        {
            SoftwareUpdate = update;
            SoftwareProduct = softwareProduct;
            _sessionId = sessionId;
        }

        public Guid SessionId
        {
            get { return _sessionId; }
        }

        public SoftwareProductClient SoftwareProduct
        {
            get { return this._softwareProductClient; }
            set { this.RaiseAndSetIfChanged(ref this._softwareProductClient, value, "SoftwareProduct"); }
        }

        public SoftwareUpdate SoftwareUpdate
        {
            get { return _softwareUpdate; }
            set { this.RaiseAndSetIfChanged(ref _softwareUpdate, value, "SoftwareUpdate"); }
        }

        public double DownloadProgress
        {
            get
            {
                return _downloadProgress;
            }
            set
            {
                // A NaN value, such as the result of 0.0 / 0.0, is dropped, so the bound progress
                // keeps its last valid number instead of becoming NaN.
                if (!double.IsNaN(value))
                {
                    this.RaiseAndSetIfChanged(ref _downloadProgress, value, "DownloadProgress");
                }
            }
        }

        public DownloadStatus DownloadStatus
        {
            get { return _downloadStatus; }
            set
            {
                // RaiseAndSetIfChanged notifies only on a real change, but the raises below run on
                // every assignment, so setting the same status again still refreshes all the
                // listed derived bindings.
                this.RaiseAndSetIfChanged(ref _downloadStatus, value, "DownloadStatus");
                // Raised under the property's own spelling, IsDownlodable.
                this.RaisePropertyChanged("IsDownlodable");
                this.RaisePropertyChanged("IsInstallable");
                this.RaisePropertyChanged("DownloadButtonIsVisible");
                this.RaisePropertyChanged("InstallButtonIsVisible");
                this.RaisePropertyChanged("IsDeletable");
                this.RaisePropertyChanged("DeleteButtonIsVisible");
                this.RaisePropertyChanged("DownloadCancelButtonIsVisible");
                this.RaisePropertyChanged("ProgressBarIsVisible");
            }
        }

        /// <summary>
        /// IsError and IsCancellable are not raised by the DownloadStatus setter, so bindings to them
        /// do not update when the status changes.
        /// </summary>
        public bool IsError
        {
            get { return DownloadStatus == DownloadStatus.Failed; }
        }

        public bool IsDownlodable
        {
            // Only the Empty status offers a download; Empty also collapses the progress bar and
            // still allows delete.
            get { return DownloadStatus == DownloadStatus.Empty; }
        }

        public bool IsInstallable
        {
            get
            {
                // Both UpdateReady and UpdateAvailable count as installable, so the install button
                // appears for either.
                return DownloadStatus == DownloadStatus.UpdateReady ||
                       DownloadStatus == DownloadStatus.UpdateAvailable;
            }
        }

        public bool IsCancellable
        {
            get
            {
                return DownloadStatus == DownloadStatus.Downloading;
            }
        }

        public bool IsDeletable
        {
            get
            {
                // Downloading is not in this set, so while a download runs the delete button is
                // collapsed and the cancel button, driven by IsCancellable, is the visible action.
                return DownloadStatus == DownloadStatus.DownloadFinished || DownloadStatus == DownloadStatus.Failed ||
                       DownloadStatus == DownloadStatus.UpdateReady || DownloadStatus == DownloadStatus.Empty ||
                       DownloadStatus == DownloadStatus.UpdateAvailable;
            }
        }

        public Visibility ProgressBarIsVisible
        {
            get
            {
                // The bar is visible in every status other than Empty, including Failed and
                // finished states, so a completed or failed download still shows its last
                // progress.
                if (DownloadStatus == DownloadStatus.Empty)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public Visibility DownloadButtonIsVisible
        {
            // Collapsed rather than Hidden, so an absent button takes no layout space; the other
            // button properties follow the same pattern over their own flag.
            get
            {
                if (IsDownlodable)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility InstallButtonIsVisible
        {
            get
            {
                if (IsInstallable)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility DeleteButtonIsVisible
        {
            get
            {
                if (IsDeletable)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility DownloadCancelButtonIsVisible
        {
            get
            {
                if (IsCancellable)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }


    }
}
