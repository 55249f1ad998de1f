/*
 * Simulates downloads without transferring any data. StartDownload adds a job to the observable
 * DownloadJobs list and starts a one-second Windows Forms timer. Each tick raises every job's
 * progress until it is complete. The timer stops on a tick that finds the list empty. The
 * remaining members do nothing or return fixed values, whatever their arguments.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;


#endregion

namespace Evvovik.DentalPortal.ConnectCenter.Components.DownloadManager
{
    public class DownloadManagerFake : IDownloadManager
    {
        public IReactiveList<IDownloadJob> DownloadJobs { get; private set; }
        
        private DirectoryInfo _downloadDirectory;
        private readonly Timer _fakeProgressTimer; 

        public DownloadManagerFake(IConfigManager configManager)
        {
            _downloadDirectory = configManager.DownloadDirectory;
            // With change tracking on, observers of the list are also notified when a job's
            // Progress or Status changes, not only when items are added.
            DownloadJobs = new ReactiveList<IDownloadJob>{ChangeTrackingEnabled = true};
            // The interval is in milliseconds, and Tick is raised through the UI message loop.
            _fakeProgressTimer = new Timer { Interval = 1000 };
            _fakeProgressTimer.Tick += _fakeProgressTimer_Tick;
        }

        private void _fakeProgressTimer_Tick(object sender, EventArgs e)
        {
            if(DownloadJobs.Count == 0)
            {
                _fakeProgressTimer.Stop();
            }
                

            // The foreach casts each item to DownloadJob, so every job in the list must be that
            // concrete type.
            foreach (DownloadJob job in DownloadJobs)
            {
                job.Progress = job.Progress+10;
                // A job starting at 0 reaches 100 after ten ticks, about ten seconds. Later ticks
                // push it to 110, so it is clamped back to 100 and marked completed again.
                if(job.Progress >= 100) 
                {
                    job.Progress = 100.0;
                    job.Status = DownloadStatus.DownloadCompleted;
                }
            }
        }

        public ExecuteDownloadedFileResultCode ExecuteDownloadedFile(SoftwareUpdate softwareUpdate,
            EventHandler eventHandler = null)
        {
            // This only shows a modal message box and then reports success.
            MessageBox.Show("Normalerweise würde jetzt eine Datei ausgeführt...");
            return ExecuteDownloadedFileResultCode.StartedWithSuccess;
        }

    

        public bool? HashCheckSoftwareUpdate(SoftwareUpdate softwareUpdate)
        {
            return true;
        }

        public StartDownloadResultCode StartDownload(SoftwareUpdate softwareUpdate,
            SoftwareProductClient softwareProduct, Guid sessionId, string downloadUri)
        {
            // Calling Start on a timer that is already running has no further effect, so several
            // downloads share one timer.
            _fakeProgressTimer.Start();
            var job = new DownloadJob
            {
                Progress = 0.0,
                Status = DownloadStatus.Downloading,
                SoftwareUpdate = softwareUpdate,
                SessionId = sessionId
            };
            DownloadJobs.Add(job);
            return StartDownloadResultCode.Started;
        }

        public Stream GetFileStream(string downloadedFileName)
        {
            return null;
        }

        public double GetProgressOfDownload(SoftwareUpdate softwareUpdate)
        {
            // Returns this constant for any update, whatever progress its job holds.
            return 0;
        }

        public DownloadStatus GetStatusOfDownload(SoftwareUpdate softwareUpdate)
        {
            return DownloadStatus.None;
        }

        public void CancelAndDeleteDownload(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct)
        {
          
        }

        public void RemoveJobAndMoveFileToTrash(SoftwareUpdate softwareUpdate)
        {
          
        }

        public void AddDownloadNotStarted(SoftwareUpdate softwareUpdate, SoftwareProductClient softwareProduct,
            Guid sessionId)
        {
         
        }

        public void SetInstallationStarted(string filename)
        {
           
        }
    }
}
