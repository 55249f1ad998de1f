/*
 * Exercises the Connect Center download manager against a ConnectCenterEnvironment that serves
 * update files from a test server. Each test adds an update, finds it by file name and downloads
 * it. It then checks the hash, installation, trashing, the job list after a restart, cancelling,
 * or the result codes. The environment owns the download directory and managers and is disposed at
 * the end of each test. Files that installation and trashing leave in the shared temp folder are
 * removed by the tests themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;
using Evvovik.DentalPortal.ConnectCenter.Components.DownloadManager;
using Xunit;

namespace Evvovik.Tests.ConnectCenter
{
    public class DownloadManagerTests
    {
        [Fact]
        public void DownloadFetchesTheFileAndChecksItsSha1()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                // A zip update with version 1.1 is added to the server, then found by its file
                // name.
                var good = env.Search(env.AddZipUpdate("cc_1.1.zip", 1, 1).FileName);
                var job = env.Download(good);

                Assert.Equal(100, job.Progress);
                Assert.True(File.Exists(Path.Combine(env.DownloadDirectory.FullName, "cc_1.1.zip")));
                // True when the downloaded file's SHA-1 matches the checksum the update was
                // registered with.
                Assert.True(env.DownloadManager.HashCheckSoftwareUpdate(good.Update));
            }
        }

        [Fact]
        public void WrongChecksumFailsTheHashCheck()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                // The update is registered with a checksum other than the zip's own, so the
                // download completes but the hash check fails.
                var bad = env.Search(env.AddZipUpdate("cc_1.2.zip", 1, 2, checksum: new string('0', 40)).FileName);
                env.Download(bad);

                Assert.False(env.DownloadManager.HashCheckSoftwareUpdate(bad.Update));
                // A file that is not on disk gives null and drops its job.
                File.Delete(Path.Combine(env.DownloadDirectory.FullName, "cc_1.2.zip"));
                Assert.Null(env.DownloadManager.HashCheckSoftwareUpdate(bad.Update));
                Assert.Empty(env.DownloadManager.DownloadJobs);
            }
        }

        [Fact]
        public void InstallRunsTheInstallerNamedInAutorunAndReportsTheStart()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                // A unique name keeps this run's unzip folder in the shared temp path apart from
                // other runs.
                var name = "cc-install-" + Guid.NewGuid().ToString("N") + ".zip";
                var found = env.Search(env.AddZipUpdate(name, 1, 1).FileName);
                env.Download(found);

                var result = env.UpdateManager.StartInstallation(found.ForProduct, found.Update, found.SessionId);

                Assert.Equal(ExecuteDownloadedFileResultCode.Success, result);
                // The marker shows that the installer actually ran. The server records the start
                // under the update's Uid.
                ConnectCenterEnvironment.WaitFor(() => File.Exists(env.MarkerPath));
                ConnectCenterEnvironment.WaitFor(() => env.Server.InstallationsStarted.Contains(found.Update.Uid));
                // The test sets the job's status here, then reads it back as InstallationStarted.
                env.DownloadManager.SetInstallationStarted(found.Update.FileName);
                Assert.Equal(DownloadStatus.InstallationStarted, env.DownloadManager.DownloadJobs.Single().Status);
                // The zip was unpacked into the temp folder.
                foreach (var unzipped in new DirectoryInfo(Path.GetTempPath()).GetDirectories("scc_unzip_*_" + name))
                {
                    // Deletes each matching unzip folder with its contents.
                    unzipped.Delete(true);
                }
            }
        }

        [Fact]
        public void DeleteMovesTheFileToTheTrashAndDropsTheJob()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                var name = "cc-delete-" + Guid.NewGuid().ToString("N") + ".zip";
                var found = env.Search(env.AddZipUpdate(name, 1, 1).FileName);
                env.Download(found);

                env.DownloadManager.RemoveJobAndMoveFileToTrash(found.Update);

                // The file keeps its name in the temp folder, so it is deleted there afterwards.
                var trashed = Path.Combine(Path.GetTempPath(), name);
                Assert.Empty(env.DownloadManager.DownloadJobs);
                Assert.False(File.Exists(Path.Combine(env.DownloadDirectory.FullName, name)));
                Assert.True(File.Exists(trashed));
                File.Delete(trashed);
            }
        }

        [Fact]
        public void AFinishedDownloadIsStillListedWhenTheProgramStartsAgain()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                var found = env.Search(env.AddZipUpdate("cc_1.3.zip", 1, 3).FileName);
                env.Download(found);
                // The saved job list lives in the download directory, under the name the
                // environment gives.
                var state = new FileInfo(Path.Combine(env.DownloadDirectory.FullName, env.SccDownloadManagerStateFilename));
                // Read while sharing write access, so a progress event that saves the state meanwhile is not refused.
                ConnectCenterEnvironment.WaitFor(() =>
                {
                    try
                    {
                        // Waits until the saved state lists a Transferred job. A file that is
                        // being written, or only half read, throws and counts as not yet.
                        using (var stream = new FileStream(state.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            return ((List<DownloadJob>)new XmlSerializer(typeof(List<DownloadJob>)).Deserialize(stream)).Any(j => j.Status == DownloadStatus.Transferred);
                    }
                    catch (Exception) { return false; }
                });
                // Late progress events of the finished download may still save the state; the program starts again after them.
                Thread.Sleep(1000);

                // The first manager is disposed before a new one reads the same state file.
                env.DownloadManager.Dispose();

                // A new manager on the same environment reloads its jobs from the saved state.
                var restarted = new DownloadManager(env);
                Assert.Equal(found.Update.Uid, restarted.DownloadJobs.Single().SoftwareUpdate.Uid);
            }
        }

        [Fact]
        public void CancelStopsTheDownloadAndDropsTheJob()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                var big = Path.Combine(env.Files.FullName, "big.exe");
                // SetLength makes a 256 MB file without writing data, so the transfer is still
                // running when it is cancelled.
                using (var stream = File.Create(big)) stream.SetLength(256L * 1024 * 1024);
                // Served over HTTP as version 2. The checksum is never checked in this test.
                var update = env.Server.AddFile(new Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer.WsSoftwareUpdate
                {
                    FileName = "big.exe", Product = ConnectCenterEnvironment.ProductName, MajorVersion = 2, UseHttp = true, ChecksumSha1 = "unused"
                });
                var found = env.Search("big.exe");
                var url = env.UpdateManager.GetDownloadUrl(update.Uid, found.SessionId);
                // Started means the transfer goes on in the background; the job shows Downloading
                // right after.
                Assert.Equal(StartDownloadResultCode.Started, env.DownloadManager.StartDownload(found.Update, found.ForProduct, found.SessionId, url.DownloadUri));
                Assert.Equal(DownloadStatus.Downloading, env.DownloadManager.DownloadJobs.Single().Status);

                env.DownloadManager.CancelAndDeleteDownload(found.Update, found.ForProduct);

                Assert.Empty(env.DownloadManager.DownloadJobs);
                // Partial files may linger briefly after cancelling, hence the wait until no
                // big.exe* file is left.
                ConnectCenterEnvironment.WaitFor(() => !env.DownloadDirectory.GetFiles("big.exe*").Any());
            }
        }

        [Fact]
        public void ResultCodesOfStartAndExecuteMapToTheNamesTheViewModelReads()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                var found = env.Search(env.AddZipUpdate("cc_1.1.zip", 1, 1).FileName);
                env.Download(found);
                var url = env.UpdateManager.GetDownloadUrl(found.Update.Uid, found.SessionId);

                // A file already on disk: AlreadyDownloaded, the job stays complete.
                var again = env.DownloadManager.StartDownload(found.Update, found.ForProduct, found.SessionId, url.DownloadUri);
                // Each pair of asserts shows two enum names sharing one value: AlreadyDownloaded
                // with FileAlreadyExists here, Complete with ReadyForInstallation below.
                Assert.Equal(StartDownloadResultCode.AlreadyDownloaded, again);
                Assert.Equal(StartDownloadResultCode.FileAlreadyExists, again);
                Assert.Equal(DownloadStatus.Complete, env.DownloadManager.DownloadJobs.Single().Status);
                Assert.Equal(DownloadStatus.ReadyForInstallation, env.DownloadManager.DownloadJobs.Single().Status);

                // Unknown extension and missing file.
                File.WriteAllText(Path.Combine(env.DownloadDirectory.FullName, "notes.txt"), "x");
                // The .txt file exists, but the manager does not run that extension.
                var unknown = env.DownloadManager.ExecuteDownloadedFile(new SoftwareUpdate { FileName = "notes.txt" });
                Assert.Equal(ExecuteDownloadedFileResultCode.UnknownFileExtensionException, unknown);
                // UnknownFileExtensionException and NotSupported share one value as well.
                Assert.Equal(ExecuteDownloadedFileResultCode.NotSupported, unknown);
                var missing = env.DownloadManager.ExecuteDownloadedFile(new SoftwareUpdate { FileName = "absent.zip" });
                Assert.Equal(ExecuteDownloadedFileResultCode.FileNotFound, missing);
            }
        }
    }
}
