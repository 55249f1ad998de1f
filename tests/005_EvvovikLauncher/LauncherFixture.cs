using System;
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
            Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../005_EvvovikLauncher/bin/Debug/net48"));
            var start = new ProcessStartInfo("mono", "Evvovik.Launcher.exe")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            _process = Process.Start(start);
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            for (var i = 0; i < 120 && !_process.HasExited; i++)
            {
                try
                {
                    if (Client.GetAsync(FrameworkAddress).Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(500);
            }
            throw new InvalidOperationException("The launcher did not start.");
        }

        public string Folder { get; }

        public HttpClient Client { get; }

        public static string LogFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Evvovik Dental Systems", "EvvovikLauncher", "logs", "logfile.log");

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit(10000);
            Client.Dispose();
        }
    }

    [CollectionDefinition("Launcher")]
    public class LauncherCollection : ICollectionFixture<LauncherFixture>
    {
    }
}
