/*
 * Calls the system plugin's routes on the launcher shared by the "Launcher" collection and checks
 * the JSON they return. Get asserts status 200 before parsing, so each route it reads must answer
 * OK. The file and displayname PUT requests go through the client directly, so other statuses can
 * be checked.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Evvovik.Tests.Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.SystemPlugin
{
    /// <summary>
    /// The system plugin's routes (007), served by the running launcher.
    /// </summary>
    [Collection("Launcher")]
    public class SystemRoutesTest
    {
        /// <summary>
        /// The launcher's plugin address plus the system plugin's route prefix gives every URL
        /// below.
        /// </summary>
        private const string Api = LauncherFixture.AppDomainAddress + "api/system/";
        private readonly HttpClient _client;

        public SystemRoutesTest(LauncherFixture launcher)
        {
            _client = launcher.Client;
        }

        private JToken Get(string route)
        {
            var response = _client.GetAsync(Api + route).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // A JToken is used because routes answer with objects, arrays or a bare boolean such
            // as isserver.
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void InfoGivesThisMachinesFactsAndIsServerIsFalseOnALauncher()
        {
            var info = Get("info");
            // The expected text follows the bitness of the machine that runs the tests.
            Assert.Equal(Environment.Is64BitOperatingSystem ? "64 Bit-OS System" : "32 Bit-OS System", (string)info["SystemType"]);
            // Only the unit is checked, since the amount depends on the machine.
            Assert.EndsWith(" GB", (string)info["RamSize"]);
            // No Windows registry here: the code's fallbacks answer.
            Assert.Equal("4.0", (string)info["DotNetVersion"]);
            Assert.Equal("", (string)info["CpuType"]);
            // No Ethernet adapter carries 127.0.0.1.
            Assert.Equal("-", (string)info["NetworkAdapter"]);
            Assert.False((bool)Get("isserver"));
        }

        [Fact]
        public void LogGivesTheWarningsAndErrorsOfTheLaunchersLog()
        {
            var log = (JArray)Get("log");
            // The launcher warns at start that no registry server answers.
            Assert.Contains(log, e => (string)e["System"] == "Evvovik.Framework.Startup" && ((string)e["Description"]).Contains("server is unreachable"));
            // Every returned entry must have a Type of 2 or more, so lower-typed lines of the log
            // are left out by the route.
            Assert.All(log, e => Assert.True((int)e["Type"] >= 2));
        }

        [Fact]
        public void PluginsAndUiPluginsListTheLoadedPlugins()
        {
            var plugins = (JArray)Get("plugins");
            // Versions are read in a throwaway AppDomain.
            Assert.Contains(plugins, p => (string)p["Name"] == "Evvovik.Plugin.System" && (string)p["VersionNumber"] == "v1.0.0.0");
            Assert.Contains(plugins, p => (string)p["Name"] == "Evvovik.Launcher");
            var uiPlugins = (JArray)Get("uiPlugins");
            // The system plugin's UI entry is found by its translation key together with its
            // default route.
            Assert.Contains(uiPlugins, p => (string)p["DisplayNameTranslationKey"] == "PLUGINS.SYSTEM.DISPLAYNAME" && (string)p["DefaultRoute"] == "system");
        }

        [Fact]
        public void MetadataListsTheWebFilesThatFileServesAndPathsOutsideTheWebFolderAreRefused()
        {
            var metadata = Get("metadata");
            // FileNames holds URLs relative to the plugin address, in the same form the file route
            // takes.
            Assert.Contains("api/system/file?path=system.html", metadata["FileNames"].Values<string>());

            var file = _client.GetAsync(LauncherFixture.AppDomainAddress + "api/system/file?path=system.html").Result;
            Assert.Equal(HttpStatusCode.OK, file.StatusCode);
            Assert.Contains("api/system/info", file.Content.ReadAsStringAsync().Result);

            // A path that climbs out of the web folder and an encoded absolute path are both
            // refused with 403, while a missing file inside the folder gives 404, so refusal and
            // absence stay distinct.
            Assert.Equal(HttpStatusCode.Forbidden, _client.GetAsync(Api + "file?path=../../../Evvovik.Launcher.exe.config").Result.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _client.GetAsync(Api + "file?path=%2Fetc%2Fpasswd.html").Result.StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _client.GetAsync(Api + "file?path=missing.html").Result.StatusCode);
        }

        [Fact]
        public void DisplayNamePutStoresTheNameAndAnEmptyNameIsRefused()
        {
            // A random suffix keeps a name left by an earlier run from making the check pass.
            var name = "Station " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var put = _client.PutAsync(Api + "displayname", new StringContent("{\"DisplayName\":\"" + name + "\"}", Encoding.UTF8, "application/json")).Result;
            Assert.Equal(HttpStatusCode.OK, put.StatusCode);
            Assert.Equal(name, (string)Get("displayname")["DisplayName"]);

            var empty = _client.PutAsync(Api + "displayname", new StringContent("{\"DisplayName\":\"\"}", Encoding.UTF8, "application/json")).Result;
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            // The rejected empty name leaves the name stored just before in place.
            Assert.Equal(name, (string)Get("displayname")["DisplayName"]);
        }
    }
}
