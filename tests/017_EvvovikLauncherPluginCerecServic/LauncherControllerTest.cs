/*
 * Exercises the CEREC service plugin of a running launcher over HTTP, each test going through the
 * shared fixture's client after the constructor has waited for the plugin domain to answer. Tests
 * that start a scan program first create a ScanProgram, which registers a shell script under a
 * fresh product name and later reads back the arguments the launcher passed to it. The tests then
 * compare those arguments and the plugin's JSON answers with paths under that program's transfer
 * folder. Registry entries and UI files written for a test are removed in finally blocks, so other
 * tests sharing the launcher do not see them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Evvovik.Tests.Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.CerecService
{
    /// <summary>
    /// The "Launcher" collection makes xUnit hand every test the same LauncherFixture and run them
    /// one after another, so all of them talk to one launcher process.
    /// </summary>
    [Collection("Launcher")]
    public class LauncherControllerTest
    {
        private const string Api = ScanProgram.Api;
        private readonly LauncherFixture _launcher;

        public LauncherControllerTest(LauncherFixture launcher)
        {
            _launcher = launcher;
            // Runs before every test because the launcher can answer before its plugin domain
            // does; the wait returns without error after about a minute, so a plugin that never
            // starts shows up as failing requests inside the test.
            PluginDomain.WaitUntilServing(launcher);
        }

        [Fact]
        public void RootListsItsLinksServicesAndEachServiceInfo()
        {
            // Api ends in a slash; trimming it asks for the root resource itself, whose HAL body
            // holds _links and an _embedded list of services.
            var root = JObject.Parse(_launcher.Client.GetStringAsync(Api.TrimEnd('/')).Result);
            Assert.Equal(LauncherFixture.AppDomainAddress + "api/launcher", (string)root["_links"]["self"]["href"]);
            Assert.Equal(LauncherFixture.AppDomainAddress + "configuration", (string)root["_links"]["configuration"]["href"]);
            var services = root["_embedded"]["services"].Select(s => (string)s["name"]).ToList();
            foreach (var name in new[] { "StartScan", "LoadScan", "RequestScan" })
            {
                Assert.Contains(name, services);
                // Each service is also reachable at its lowercased name under Api, e.g. StartScan
                // at Api + "startscan", and its self link must point back to that address.
                var service = JObject.Parse(_launcher.Client.GetStringAsync(Api + name.ToLower()).Result);
                Assert.Equal(name, (string)service["name"]);
                Assert.Equal(Api + name.ToLower(), (string)service["_links"]["self"]["href"]);
            }
        }

        [Fact]
        public void RequestScanStartsTheProgramAndTheScanFileIsServed()
        {
            var program = new ScanProgram(_launcher.Client);
            // The answer body of this PUT is a JSON string: the address the scan will later be
            // fetched from.
            var response = _launcher.Client.PutAsync(Api + "requestscan", ScanProgram.Json(program.Patient("4711"))).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Expected export base, e.g. <folder>/Data/Transfer/4711, made absolute so it compares
            // with the paths the launcher hands out.
            var exportName = Path.GetFullPath(Path.Combine(program.Transfer, "4711"));
            // After turning backslashes into slashes and cutting out the export path, only Api +
            // "getscan?name=" may remain, so the address is that prefix followed by the export
            // path.
            Assert.Equal(Api + "getscan?name=", ((string)JToken.Parse(response.Content.ReadAsStringAsync().Result)).Replace('\\', '/').Replace(exportName, ""));
            // Arguments deletes args.txt after reading it, so it gives the arguments of one start
            // only.
            var arguments = program.Arguments();
            Assert.Contains("/md=RequestScanAsDxd", arguments);
            Assert.Contains("/id=4711", arguments);
            Assert.Contains("/pn=" + program.Product, arguments);
            // Substring(8) drops the eight characters of "/export=", leaving the path the program
            // was told to write to.
            Assert.Equal(exportName, Path.GetFullPath(arguments.Split('\n').Single(a => a.StartsWith("/export=")).Substring(8)));

            // The scan program writes the scan; its name, its address and its bytes are served.
            File.WriteAllText(Path.Combine(program.Transfer, "4711.dixd"), "scan data");
            // scanfilename, given the patient's fields, must name the same export base without an
            // extension.
            var name = (string)JToken.Parse(_launcher.Client.GetStringAsync(Api + $"scanfilename?firstName=Ann&lastName=Lee&birthday=1980&id=4711&productName={program.Product}").Result);
            Assert.Equal(exportName, Path.GetFullPath(name));
            // fileexists answers with the getscan address of the file that is there, here the
            // .dixd written above.
            var address = (string)JToken.Parse(_launcher.Client.GetStringAsync(Api + "fileexists?name=" + Uri.EscapeDataString(name)).Result);
            Assert.Equal(Api + "getscan?name=" + Path.Combine(program.Transfer, "4711.dixd"), address);
            Assert.Equal("scan data", _launcher.Client.GetStringAsync(address).Result);

            // Another patient's scan is not there.
            var missing = Uri.EscapeDataString(Path.Combine(program.Transfer, "4712"));
            // Both routes answer 404 for a patient id with no file in the transfer folder.
            Assert.Equal(HttpStatusCode.NotFound, _launcher.Client.GetAsync(Api + "getscan?name=" + missing).Result.StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _launcher.Client.GetAsync(Api + "fileexists?name=" + missing).Result.StatusCode);
        }

        [Fact]
        public void StartScanStartsTheProgramAndRefusesAnUnknownProduct()
        {
            var program = new ScanProgram(_launcher.Client);
            // StartScan passes mode StartScan and the patient's first and last names as /fn and
            // /ln.
            Assert.Equal(HttpStatusCode.OK, _launcher.Client.PutAsync(Api + "startscan", ScanProgram.Json(program.Patient("815"))).Result.StatusCode);
            var arguments = program.Arguments();
            Assert.Contains("/md=StartScan", arguments);
            Assert.Contains("/fn=Ann", arguments);
            Assert.Contains("/ln=Lee", arguments);

            // A body whose ProductName matches no configured program is refused with 400 and a
            // message.
            var unknown = new { Id = "816", ProductName = "NoSuchProduct" };
            var response = _launcher.Client.PutAsync(Api + "startscan", ScanProgram.Json(unknown)).Result;
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains("No productname found!", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ProgressBarAnswersOkWhenNoProgressWindowIsOpen()
        {
            // The body is the bare JSON number 50; with no progress window open the call still
            // answers 200.
            Assert.Equal(HttpStatusCode.OK, _launcher.Client.PutAsync(Api + "progressbar", ScanProgram.Json(50)).Result.StatusCode);
        }

        [Fact]
        public void ConfigIsSavedModifiedAndFilledWithTheInstalledProducts()
        {
            var program = new ScanProgram(_launcher.Client);
            // The configuration posted by the ScanProgram constructor is listed by GET config with
            // Modifiedbyuser still true.
            var saved = Configurations().Single(c => (string)c["Name"] == program.Product);
            Assert.Equal(true, (bool)saved["Modifiedbyuser"]);

            // An installed product (its Windows Installer entry) with its program in the install folder.
            var install = Path.Combine(program.Folder, "CEREC Ortho");
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            var exe = Path.Combine(install, "bin", "cerec_ortho_sw.exe");
            File.WriteAllText(exe, "");
            const string key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{E7A1C2D3-0000-4000-8000-017017017017}";
            using (var entry = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key))
            {
                entry.SetValue("DisplayName", "CEREC Ortho SW");
                entry.SetValue("DisplayVersion", "9.1.0.123");
                entry.SetValue("InstallLocation", install + "/");
                entry.SetValue("ReleaseType", "Release");
                entry.Flush();
            }
            try
            {
                // Handing a configuration back as not changed by the user looks for the installed products again.
                saved["Modifiedbyuser"] = false;
                // Sending the configuration back with Modifiedbyuser false makes the launcher
                // search the Uninstall entries again, which must add a CERECOrtho entry for the
                // exe.
                Assert.True(_launcher.Client.PutAsync(Api + "config", ScanProgram.Json(saved)).Result.IsSuccessStatusCode);
                var modified = Configurations().Single(c => (string)c["Name"] == program.Product);
                Assert.Equal(false, (bool)modified["Modifiedbyuser"]);
                var detected = Configurations().Single(c => string.Equals((string)c["Name"], "CERECOrtho", StringComparison.OrdinalIgnoreCase));
                Assert.Equal(exe, (string)detected["Path"]);
                Assert.Equal("9.1.0", (string)detected["Versionnumber"]);
            }
            finally
            {
                // Runs in finally, so a failed assertion does not leave the fake product
                // registered for later tests or runs.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void LogMetadataAndFileServeThePluginsUi()
        {
            Assert.IsType<JArray>(JToken.Parse(_launcher.Client.GetStringAsync(Api + "log").Result));

            // The plugin serves its UI from Plugins/<plugin name>/web under the launcher's folder;
            // the folder exists only for this test.
            var web = Path.Combine(_launcher.Folder, "Plugins", "Evvovik.Launcher.Plugin.CerecService", "web");
            Directory.CreateDirectory(web);
            File.WriteAllText(Path.Combine(web, "launcher.html"), "<p>launcher</p>");
            try
            {
                var metadata = JObject.Parse(_launcher.Client.GetStringAsync(Api + "metadata").Result);
                // DefaultRoute and the FileNames list are checked against the one file just
                // written; a name not in web answers 404.
                Assert.Equal("launcher", (string)metadata["DefaultRoute"]);
                Assert.Contains("api/launcher/file?path=launcher.html", metadata["FileNames"].Select(f => (string)f));
                Assert.Equal("<p>launcher</p>", _launcher.Client.GetStringAsync(Api + "file?path=launcher.html").Result);
                Assert.Equal(HttpStatusCode.NotFound, _launcher.Client.GetAsync(Api + "file?path=missing.html").Result.StatusCode);
            }
            finally
            {
                Directory.Delete(web, true);
            }
        }

        /// <summary>
        /// All stored program configurations as a JSON array; callers pick entries out by Name.
        /// </summary>
        private JArray Configurations()
        {
            return JArray.Parse(_launcher.Client.GetStringAsync(Api + "config").Result);
        }
    }
}
