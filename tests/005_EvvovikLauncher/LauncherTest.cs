/*
 * Checks the running launcher from the shared fixture from outside: the database files it copies
 * at start, its log, the framework controller's commands and the configuration page. Every request
 * blocks on .Result, so a failure shows up as an exception or a wrong status.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace Evvovik.Tests.Launcher
{
    [Collection("Launcher")]
    public class LauncherTest
    {
        private readonly LauncherFixture _launcher;

        public LauncherTest(LauncherFixture launcher)
        {
            _launcher = launcher;
        }

        [Fact]
        public void StartCopiesTheDatabasesAndStartsTheFramework()
        {
            // Two GetDirectoryName calls strip "logfile.log" and "logs", which gives the Database
            // folder that sits beside the logs folder.
            var target = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(LauncherFixture.LogFile)), "Database");
            // Each *.sqlite file the launcher ships in Plugins/Database needs a copy of the same
            // name in the target folder; the shipped path is the failure message.
            foreach (var file in Directory.GetFiles(Path.Combine(_launcher.Folder, "Plugins", "Database"), "*.sqlite"))
            {
                Assert.True(File.Exists(Path.Combine(target, Path.GetFileName(file))), file);
            }
            Assert.Contains("Framework started", ReadLog());
            Assert.Contains("FrameworkController", _launcher.Client.GetStringAsync(LauncherFixture.FrameworkAddress).Result);
        }

        [Fact]
        public void FrameworkControllerStopsStartsRestartsAndUpdatesThePluginDomain()
        {
            Assert.Equal(HttpStatusCode.OK, Get("stop"));
            // After stop, the plugin address must not answer at all, so any exception from the
            // request counts.
            Assert.ThrowsAny<System.Exception>(() => _launcher.Client.GetAsync(LauncherFixture.AppDomainAddress).Result);
            Assert.Equal(HttpStatusCode.OK, Get("start"));
            Assert.Equal(HttpStatusCode.OK, _launcher.Client.GetAsync(LauncherFixture.AppDomainAddress).Result.StatusCode);
            Assert.Equal(HttpStatusCode.OK, Get("restart"));
            // After restart and then update, the plugin domain must serve its address again.
            Assert.Equal(HttpStatusCode.OK, Get("update"));
            Assert.Equal(HttpStatusCode.OK, _launcher.Client.GetAsync(LauncherFixture.AppDomainAddress).Result.StatusCode);
        }

        [Fact]
        public void ConfigurationPageIsServedAndReadsTheUiPlugins()
        {
            // The configuration page's markup must refer to the uiPlugins route it reads.
            Assert.Contains("api/system/uiPlugins", _launcher.Client.GetStringAsync(LauncherFixture.AppDomainAddress + "configuration/").Result);
            var systemPage = _launcher.Client.GetAsync(LauncherFixture.AppDomainAddress + "api/system/file?path=system.html").Result;
            Assert.Equal("text/html", systemPage.Content.Headers.ContentType.MediaType);
        }

        private HttpStatusCode Get(string command)
        {
            return _launcher.Client.GetAsync(LauncherFixture.FrameworkAddress + command).Result.StatusCode;
        }

        private static string ReadLog()
        {
            // FileShare.ReadWrite lets the log be opened while the launcher still holds it open
            // for writing.
            using (var stream = new FileStream(LauncherFixture.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
