/*
 * Test fixture that creates a unique temporary folder tree, starts an update server on a free
 * loopback port serving its files folder, and builds the data, download and update managers on top
 * of it. It also serves as the IConfigManager for the download and update managers, handing them
 * its directories, state file names and service URI. Helpers add zipped updates whose setup
 * program writes a marker file, search for and download them, and poll for conditions. Dispose
 * stops the download manager, then the server, then removes the folder tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using AutoUpdateServer;
using Evvovik.DentalPortal.ConnectCenter.Components.DownloadManager;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DongleReader;
using Ionic.Zip;

namespace Evvovik.Tests.ConnectCenter
{
    /// <summary>
    /// A temp folder tree, the update service stand-in on 127.0.0.1 and the program's components
    /// joined as CompositionRoot joins them (DataManager with DataServiceUri and the dongle reader).
    /// </summary>
    internal sealed class ConnectCenterEnvironment : IDisposable, IConfigManager
    {
        /// <summary>
        /// Both AddZipUpdate and Product use this name, so searches match the added updates.
        /// </summary>
        public const string ProductName = "Evvovik Connect Center";

        public ConnectCenterEnvironment()
        {
            // A GUID in N form keeps repeated or parallel fixtures from sharing a folder.
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cc-test-" + Guid.NewGuid().ToString("N")));
            Files = Root.CreateSubdirectory("files");
            DownloadDirectory = Root.CreateSubdirectory("download");
            AppDataDirectory = Root.CreateSubdirectory("appdata");
            // Port 0 gives a free port, which is read and released for the server to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            DataServiceUri = "http://127.0.0.1:" + port + "/SCC/AutoUpdate/";
            // The server serves files from Files. DataServiceUri must be set before the managers
            // read it.
            Server = new UpdateServer(DataServiceUri, Files.FullName);
            Server.Start();
            DataManager = new DataManager(DataServiceUri, new DongleReader());
            // Takes this as its configuration, so DownloadDirectory and the state file names are
            // already in place.
            DownloadManager = new DownloadManager(this);
            // Needs the data and download managers, so it is built last.
            UpdateManager = new SoftwareUpdateManager(DataManager, DownloadManager, this);
        }

        public DirectoryInfo Root { get; private set; }
        public DirectoryInfo Files { get; private set; }
        public UpdateServer Server { get; private set; }
        public DataManager DataManager { get; private set; }
        public DownloadManager DownloadManager { get; private set; }
        public SoftwareUpdateManager UpdateManager { get; private set; }
        /// <summary>
        /// The generated setup.exe writes this file, so a test can check whether installation ran.
        /// </summary>
        public string MarkerPath { get { return Path.Combine(Root.FullName, "installed.txt"); } }

        // IConfigManager, as the program's ConfigManager gives it
        public DirectoryInfo DownloadDirectory { get; private set; }
        public DirectoryInfo AppDataDirectory { get; private set; }
        public string SccDownloadManagerStateFilename { get { return "SccDownloadManagerState.xml"; } }
        public string SccUpdateManagerStateFileName { get { return "SccUpdateManagerState.xml"; } }
        public string DataServiceUri { get; private set; }
        public string NamedPipeServiceBaseUri { get { return "net.pipe://localhost"; } }
        public string NamedPipeServiceName { get { return "EvvovikConnectCenterAutoUpdateEventManager"; } }
        public string GuiColorTheme { get { return "default"; } }

        public static SoftwareProductClient Product(string version = "1.0.0.0")
        {
            return new SoftwareProductClient { Name = ProductName, Version = version, ApplicationBaseDirectory = "/opt/connectcenter/", JsonPayload = "{}" };
        }

        /// <summary>
        /// Puts an update zip into the service's catalog: autorun.inf names setup.exe, a small program
        /// that writes MarkerPath (a managed exe, which Mono starts without an execute bit).
        /// </summary>
        public WsSoftwareUpdate AddZipUpdate(string fileName, int major, int minor, string checksum = null)
        {
            // A fresh build folder per call lets one fixture make several updates without
            // overwriting setup.exe.
            var build = Root.CreateSubdirectory("build-" + Guid.NewGuid().ToString("N"));
            WriteInstaller(build.FullName, "setup.exe", MarkerPath);
            File.WriteAllText(Path.Combine(build.FullName, "autorun.inf"), "[autorun]\r\nOpen=setup.exe\r\n");
            using (var zip = new ZipFile())
            {
                // An empty directory name puts both files at the zip root.
                zip.AddFile(Path.Combine(build.FullName, "setup.exe"), "");
                zip.AddFile(Path.Combine(build.FullName, "autorun.inf"), "");
                // Saving into Files makes the zip downloadable from the server under this file
                // name.
                zip.Save(Path.Combine(Files.FullName, fileName));
            }
            // The checksum stays null unless given. The record that Server.AddFile returns is
            // handed back to the caller.
            return Server.AddFile(new WsSoftwareUpdate
            {
                Name = "Connect Center " + major + "." + minor,
                Description = "update",
                FileName = fileName,
                Product = ProductName,
                MajorVersion = major,
                MinorVersion = minor,
                ChecksumSha1 = checksum,
                ReleaseDateTime = DateTime.Now,
                UseHttp = true,
                Translations = new List<WsTranslation> { new WsTranslation { CultureName = "de-DE", Key = "Name", Text = "Aktualisierung" } }
            });
        }

        /// <summary>Searches for the product's updates and returns the found update with this file name.</summary>
        public SoftwareUpdateResponse Search(string fileName)
        {
            // Single throws if no update, or more than one, carries this file name.
            return UpdateManager.GetUpdates(Product()).Single(x => x.Update.FileName == fileName);
        }

        /// <summary>Downloads a found update over HTTP and waits until its job is complete.</summary>
        public IDownloadJob Download(SoftwareUpdateResponse found)
        {
            // The session id from the search is needed to ask for the URL.
            var url = UpdateManager.GetDownloadUrl(found.Update.Uid, found.SessionId);
            var started = DownloadManager.StartDownload(found.Update, found.ForProduct, found.SessionId, url.DownloadUri);
            // Any code other than Started counts as a failure and is reported with the exception.
            if (started != StartDownloadResultCode.Started) throw new InvalidOperationException("download did not start: " + started);
            var job = DownloadManager.DownloadJobs.Single(j => j.SoftwareUpdate.Uid == found.Update.Uid);
            // Blocks up to WaitFor's default of 20 seconds until the job reports Transferred.
            WaitFor(() => job.Status == Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages.DownloadStatus.Transferred);
            return job;
        }

        /// <summary>
        /// Polls every 50 ms and checks the condition before the deadline, so a condition that
        /// turns true just in time still passes. Otherwise a TimeoutException ends the wait.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("condition not reached");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Emits a console exe whose Main calls File.WriteAllText(markerPath, "installed"). The
        /// path is fixed into it as a string literal.
        /// </summary>
        private static void WriteInstaller(string directory, string exeName, string markerPath)
        {
            var name = new AssemblyName(Path.GetFileNameWithoutExtension(exeName));
            // Save access is needed to write the assembly into directory.
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, directory);
            var module = assembly.DefineDynamicModule(name.Name, exeName);
            var type = module.DefineType("Installer", TypeAttributes.Public | TypeAttributes.Class);
            var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            var il = main.GetILGenerator();
            il.Emit(OpCodes.Ldstr, markerPath);
            il.Emit(OpCodes.Ldstr, "installed");
            il.Emit(OpCodes.Call, typeof(File).GetMethod("WriteAllText", new[] { typeof(string), typeof(string) }));
            il.Emit(OpCodes.Ret);
            // CreateType completes the type before the assembly is saved.
            type.CreateType();
            // Marks Main as the entry point, so the saved file is a console exe.
            assembly.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
            assembly.Save(exeName);
        }

        /// <summary>
        /// The download manager is disposed before the server it may still be fetching from, and
        /// the folder is deleted last.
        /// </summary>
        public void Dispose()
        {
            DownloadManager.Dispose();
            Server.Dispose();
            // Background writers (state files) may still be finishing: try a few times.
            for (var attempt = 0; attempt < 10 && Directory.Exists(Root.FullName); attempt++)
            {
                // After ten failed tries the error is swallowed and the folder may remain.
                try { Root.Delete(true); }
                catch (IOException) { Thread.Sleep(200); }
                catch (UnauthorizedAccessException) { Thread.Sleep(200); }
            }
        }
    }
}
