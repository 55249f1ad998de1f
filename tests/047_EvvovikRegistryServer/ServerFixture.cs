/*
 * Starts one registry server process for a test collection and gives the tests a way to reach it.
 * The constructor resets the server's database folder and seeds the registry with a registered
 * client. It then creates a network namespace, starts the server through Start and blocks in
 * WaitFor until the framework address answers. Tests reuse Http for curl requests and Start for
 * further programs in the same namespace. Dispose kills the server and removes the namespace, also
 * when startup fails.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Evvovik.Tests.RegistryServer
{
    /// <summary>
    /// Runs the built registry server (047) under Mono once for every test of the "Server" collection, inside a
    /// network namespace that the fixture makes (lo up with multicast, 224.0.0.0/4 via lo), since the server's
    /// discovery plugin sends multicast. Its plugins answer on 127.0.0.1:11010 and the framework on 11013 of that
    /// namespace; Http runs curl there. The server starts on fresh databases, the service registry holding one
    /// registered client whose address is gone (DeadClientGuid), for the check of registered clients at start.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string Api = "http://127.0.0.1:11010/sironaserver/api/";
        public const string FrameworkAddress = "http://127.0.0.1:11013/sironaserver/framework/";
        public const string DeadClientGuid = "0d0d0d0d-0000-4000-8000-00000000dead";

        private readonly Process _process;

        public ServerFixture()
        {
            // The server build is found by climbing four levels from the test output directory, so
            // it must be built in Debug for net48 beside the tests.
            Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../047_EvvovikRegistryServer/bin/Debug/net48"));
            var database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Evvovik Dental Systems", "EvvovikServer", "Database");
            // Deleting and recreating the folder gives every run empty databases; only the
            // registry file is then copied in from the plugin's shipped database.
            if (Directory.Exists(database)) Directory.Delete(database, true);
            Directory.CreateDirectory(database);
            var registry = Path.Combine(database, "RegistryController.sqlite");
            File.Copy(Path.Combine(Folder, "Plugins", "Database", "RegistryController.sqlite"), registry);
            using (var connection = new SQLiteConnection("Data Source=" + registry))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Both statements run in one command, and last_insert_rowid() links the Link
                    // row to the Client row just inserted; @date fills both date columns.
                    command.CommandText = "INSERT INTO Client (Name, Registered, Guid, Versionnumber, Createdate, Modifieddate) VALUES (@name, 1, @guid, '1.0', @date, @date);"
                                          + "INSERT INTO Link (Registered, Href, Name, Clientid) VALUES (1, @href, 'self', last_insert_rowid());";
                    command.Parameters.AddWithValue("@name", "GoneClient");
                    command.Parameters.AddWithValue("@guid", DeadClientGuid);
                    command.Parameters.AddWithValue("@date", DateTime.Now);
                    // No program started by these tests listens on port 1 of loopback inside the
                    // namespace, so the start-up check of registered clients cannot reach this
                    // client.
                    command.Parameters.AddWithValue("@href", "http://127.0.0.1:1/evvovik.gc/launcher/api/gone");
                    command.ExecuteNonQuery();
                }
            }

            // Namespace was already set by its property initializer, which runs before this
            // constructor body. Any failing ip call throws, so the fixture needs the rights to
            // create namespaces.
            Ip("netns add " + Namespace);
            Ip("-n " + Namespace + " link set lo up multicast on");
            Ip("-n " + Namespace + " route add 224.0.0.0/4 dev lo");
            _process = Start(Folder, "Evvovik.Registry.Server.exe");
            // If the server exits or never answers, Dispose runs here before the throw, because no
            // instance exists afterwards that could be disposed.
            if (!WaitFor(FrameworkAddress, _process))
            {
                Dispose();
                throw new InvalidOperationException("The registry server did not start.");
            }
        }

        public string Namespace { get; } = "evvovik-srv-" + Guid.NewGuid().ToString("N").Substring(0, 6);

        public string Folder { get; }

        /// <summary>Starts a program of this repository under Mono inside the namespace.</summary>
        public Process Start(string folder, string exe)
        {
            // ip netns exec runs mono inside the namespace, so the started program shares the
            // server's loopback and ports.
            var start = new ProcessStartInfo("ip", "netns exec " + Namespace + " mono " + exe)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            var process = Process.Start(start);
            // Both streams are redirected and drained by empty handlers, so the child cannot block
            // on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>True once the address answers 200 (within a minute), false if the process ends first.</summary>
        public bool WaitFor(string url, Process process)
        {
            // Polls up to 120 times, half a second apart: about a minute, plus each request's own
            // time, which curl caps at 30 seconds. The loop stops at once if the process has
            // exited.
            for (var i = 0; i < 120 && !process.HasExited; i++)
            {
                if (Http("GET", url).Status == 200) return true;
                Thread.Sleep(500);
            }
            return false;
        }

        /// <summary>An HTTP request from inside the namespace (curl); json, when given, is the body.</summary>
        public (int Status, string Body) Http(string method, string url, string json = null)
        {
            // -w appends a newline and the status code after the body. For example, the output
            // {"a":1}\n200 gives status 200 and body {"a":1}.
            var arguments = "netns exec " + Namespace + " curl -s -m 30 -X " + method + " -w \"\\n%{http_code}\" \"" + url + "\"";
            // A non-null json, even an empty one, makes curl read the body from standard input,
            // which is closed after writing so that curl sees its end.
            if (json != null) arguments += " -H \"Content-Type: application/json\" --data-binary @-";
            var start = new ProcessStartInfo("ip", arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(json ?? string.Empty);
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                var split = output.LastIndexOf('\n');
                int status;
                // If no connection is made, curl prints 000 and the status parses to 0. A failed
                // parse also leaves 0, so WaitFor keeps polling.
                int.TryParse(output.Substring(split + 1), out status);
                return (status, split < 0 ? string.Empty : output.Substring(0, split));
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit(10000);
            Ip("netns del " + Namespace);
        }

        private static void Ip(string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                // Standard error is read to the end before waiting, so a long message cannot block
                // the child. A nonzero exit throws with that message.
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("ip " + arguments + ": " + error);
            }
        }
    }

    /// <summary>
    /// xUnit creates one ServerFixture for all classes marked [Collection("Server")] and disposes
    /// it after the last of them, so those classes share one server and its registrations.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
