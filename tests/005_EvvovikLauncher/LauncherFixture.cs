/*
 * Starts the built launcher under mono once for the whole "Launcher" collection and keeps it
 * running until xUnit disposes the fixture. The constructor first writes a fixed server address
 * into the launcher's server-settings SQLite file. It then starts the process with its output
 * drained and polls the framework address until it answers, the process exits or the attempts run
 * out. Tests share the one HttpClient and reach the launcher's folder and log through the fixture.
 * Dispose kills the process and then the client.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace Evvovik.Tests.Launcher
{
    /// <summary>
    /// Runs the built launcher (005) under Mono, as the README starts it, once for every test of
    /// the "Launcher" collection; its plugins answer on 127.0.0.1:11011 and the framework on 11012.
    /// </summary>
    public sealed class LauncherFixture : IDisposable
    {
        public const string AppDomainAddress = "http://127.0.0.1:11011/evvovik.gc/launcher/";
        public const string FrameworkAddress = "http://127.0.0.1:11012/evvovik.gc/launcher/framework/";

        private readonly Process _process;

        public LauncherFixture()
        {
            // The path goes four directory levels up from the test assembly's base directory, so
            // the test project's output has to sit at the same depth as the launcher's
            // bin/Debug/net48.
            Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../005_EvvovikLauncher/bin/Debug/net48"));
            // The server's address as a user sets it, without discovery: on this machine's own interfaces the
            // launcher sends no multicast.
            SetServerConfig(11010);
            var start = new ProcessStartInfo("mono", "Evvovik.Launcher.exe")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // MONO_IOMAP=all makes Mono's file lookups tolerant of case and backslashes in paths
            // the launcher builds.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            _process = Process.Start(start);
            // The empty handlers with BeginOutputReadLine and BeginErrorReadLine keep both
            // redirected pipes read, so the child is not stalled by a full pipe; the text is
            // dropped.
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            // There are up to 120 tries 500 ms apart, about 60 s of sleep plus each request's own
            // time of up to the 30 s timeout. The loop stops early once the process has exited.
            for (var i = 0; i < 120 && !_process.HasExited; i++)
            {
                try
                {
                    // Any success status from the framework address ends the wait. A refused
                    // connection or a timeout comes out of .Result as an AggregateException and is
                    // swallowed, and a failing status simply retries.
                    if (Client.GetAsync(FrameworkAddress).Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(500);
            }
            // Throwing from the constructor fails every test in the collection instead of letting
            // them run against a dead launcher.
            throw new InvalidOperationException("The launcher did not start.");
        }

        public string Folder { get; }

        public HttpClient Client { get; }

        public static string LogFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Evvovik Dental Systems", "EvvovikLauncher", "logs", "logfile.log");

        /// <summary>
        /// The launcher's stored server address (020's api/server/config) with discovery off, or with no port none
        /// stored: discovery on, as shipped.
        /// </summary>
        public static void SetServerConfig(int? port)
        {
            // Without an existing file, the launcher's built copy of ServerController.sqlite seeds
            // the folder; an existing file from an earlier run is reused as it is.
            var database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Evvovik Dental Systems", "EvvovikLauncher", "Database");
            var file = Path.Combine(database, "ServerController.sqlite");
            Directory.CreateDirectory(database);
            if (!File.Exists(file))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../005_EvvovikLauncher/bin/Debug/net48/Plugins/Database/ServerController.sqlite"), file);
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM Network;" + (port.HasValue ? " INSERT INTO Network (Ipaddress, Port, Discoveryautomode) VALUES ('127.0.0.1', @port, 0);" : "");
                    command.Parameters.AddWithValue("@port", port);
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            // The process is killed only while it still runs, and the wait for its exit is bounded
            // at 10 s.
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit(10000);
            Client.Dispose();
        }
    }

    /// <summary>
    /// Every class marked [Collection("Launcher")] gets this same fixture instance, and the tests
    /// of that collection do not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("Launcher")]
    public class LauncherCollection : ICollectionFixture<LauncherFixture>
    {
    }
}
