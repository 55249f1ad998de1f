/*
 * Runs checks against the shared server: its own framework and plugin list, and launcher copies
 * started in the server's namespace. Each launcher test copies the launcher build to a temporary
 * folder with one config setting replaced, starts it through the fixture and waits for its
 * framework address. In finally it always kills the launcher and deletes the copy. Registration is
 * observed by polling the service registry with Eventually and keeping only the entries whose
 * links use the launcher's plugin port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Evvovik.Tests.Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.RegistryServer
{
    [Collection("Server")]
    public class ServerTest
    {
        /// <summary>
        /// The launcher's framework listens on 11012, while its registered plugin links use 11011.
        /// </summary>
        private const string LauncherFramework = "http://127.0.0.1:11012/evvovik.gc/launcher/framework/";
        private readonly ServerFixture _server;

        public ServerTest(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>The tray program's framework comes up in server mode and its plugins load and register.</summary>
        [Fact]
        public void StartsInServerModeWithItsPluginsRegistered()
        {
            var framework = _server.Http("GET", ServerFixture.FrameworkAddress);
            Assert.Equal(200, framework.Status);
            Assert.Contains("FrameworkController", framework.Body);

            var root = JObject.Parse(_server.Http("GET", ServerFixture.Api).Body);
            // Single throws if the plugin list holds no entry or several entries with that name.
            var registry = root["_embedded"]["plugins"].Single(p => (string)p["name"] == "ServiceRegistryController");
            Assert.Equal(ServerFixture.Api + "serviceregistry", (string)registry["_links"]["self"]["href"]);
        }

        /// <summary>
        /// A launcher on 127.0.0.1 whose configured server port is wrong finds this server by discovery and registers its
        /// plugin in the service registry, and stopping its framework (what its Exit runs) unregisters it.
        /// </summary>
        [Fact]
        public void LauncherRegistersItsPluginsAndIsRemovedWhenItStops()
        {
            // The server port in the copied config is replaced, so the launcher cannot reach the
            // server at its configured address and has to find it by discovery.
            var folder = CopyLauncher("\"Evvovik:ServerPort\" value=\"11010\"", "\"Evvovik:ServerPort\" value=\"11099\"");
            LauncherFixture.SetServerConfig(null);
            var launcher = _server.Start(folder, "Evvovik.Launcher.exe");
            try
            {
                Assert.True(_server.WaitFor(LauncherFramework, launcher), "The launcher did not start.");
                Assert.True(Eventually(() => LauncherEntries().Any()), "The launcher's plugin was not registered.");
                var entry = LauncherEntries().First();
                Assert.StartsWith("http://127.0.0.1:11011/evvovik.gc/launcher/", (string)entry["_links"]["self"]["href"]);

                // The GET on stop ends the launcher's framework, and the registry entry then has
                // to disappear within Eventually's window.
                Assert.Equal(200, _server.Http("GET", LauncherFramework + "stop").Status);
                Assert.True(Eventually(() => !LauncherEntries().Any()), "The launcher's plugin is still registered.");
            }
            finally
            {
                if (!launcher.HasExited) launcher.Kill();
                launcher.WaitForExit(10000);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>A launcher set to permanent login starts its framework from its login loop and keeps running.</summary>
        [Fact]
        public void LauncherWithPermanentLoginStartsItsFrameworkAndKeepsRunning()
        {
            var folder = CopyLauncher("\"Evvovik:PermanentLogin\" value=\"false\"", "\"Evvovik:PermanentLogin\" value=\"true\"");
            var launcher = _server.Start(folder, "Evvovik.Launcher.exe");
            try
            {
                Assert.True(_server.WaitFor(LauncherFramework, launcher), "The launcher's framework did not start.");
                Thread.Sleep(5000);
                Assert.False(launcher.HasExited, "The launcher ended.");
            }
            finally
            {
                if (!launcher.HasExited) launcher.Kill();
                launcher.WaitForExit(10000);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>A copy of the launcher's build folder with one setting changed.</summary>
        private string CopyLauncher(string setting, string changed)
        {
            var folder = Path.Combine(Path.GetTempPath(), "launcher-" + Guid.NewGuid().ToString("N"));
            // cp -r into a folder name that does not exist yet creates that folder as the copy.
            // WaitForExit makes sure the copy is complete before the config is edited.
            Process.Start("cp", "-r \"" + Path.GetFullPath(Path.Combine(_server.Folder, "../../../../005_EvvovikLauncher/bin/Debug/net48")) + "\" " + folder).WaitForExit();
            var config = Path.Combine(folder, "Evvovik.Launcher.exe.config");
            // Replace is a plain text match, so if the setting text is not in the config, the copy
            // keeps the original value.
            File.WriteAllText(config, File.ReadAllText(config).Replace(setting, changed));
            return folder;
        }

        private JToken[] LauncherEntries()
        {
            var list = JObject.Parse(_server.Http("GET", ServerFixture.Api + "serviceregistry").Body);
            // A registry listing with no plugins may lack _embedded plugins; that case yields an
            // empty array here.
            var plugins = list["_embedded"]?["plugins"];
            return plugins == null
                ? new JToken[0]
                : plugins.Where(p => ((string)p["_links"]?["self"]?["href"] ?? "").Contains(":11011/evvovik.gc/launcher/")).ToArray();
        }

        private static bool Eventually(Func<bool> condition)
        {
            // Polls up to 60 times, one second apart, so a condition has about a minute to become
            // true.
            for (var i = 0; i < 60; i++)
            {
                if (condition()) return true;
                Thread.Sleep(1000);
            }
            return false;
        }
    }
}
