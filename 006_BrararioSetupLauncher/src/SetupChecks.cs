// Written from its callers (Application.xaml.cs): the setup checks of the launcher. They check the OS,
// its bitness, the hardware patch and the Windows Update agent, and fill the CheckResultViewModel.
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading.Tasks;
using System.Windows.Threading;
using Brarario.Setup.Launcher.ViewModels;

namespace Brarario.Setup.Launcher
{
    /// <summary>
    /// Runs the setup checks in the constructor; the results are valid as soon as it returns.
    /// CheckFailed is set when the OS is not supported, is 32 bit, lacks the hardware patch or
    /// has a missing or too old Windows Update agent.
    /// </summary>
    class SetupChecks
    {
        // Windows 7 SP1, the build the minimal update agent version below belongs to
        private static readonly Version LowestOSVersion = new Version(6, 1, 7601);
        // the same minimal version the launcher checks at its start
        private static readonly Version LowestWuaVersion = new Version("7.6.7601.23453");
        // SHA-2 code signing support: without it Windows 7 cannot install current device drivers;
        // Redist\PrepareHardware.exe installs it
        private const string HardwarePatchHotfixId = "KB4474419";

        private SetupLauncher _launcherApp;

        public bool CheckFailed { get; private set; }
        public bool NeedPatchInstall { get; private set; }
        public bool Is32bitOS { get; private set; }
        public bool IsWUAUpdateNeeded { get; private set; }

        public SetupChecks(SetupLauncher app, CheckResultViewModel model)
        {
            _launcherApp = app;

            // the checks run in background; a nested dispatcher frame keeps the splash window alive meanwhile
            DispatcherFrame frame = new DispatcherFrame();
            Task checks = Task.Run(() => RunChecks(model));
            checks.ContinueWith(t => frame.Continue = false);
            Dispatcher.PushFrame(frame);
            checks.Wait();
        }

        private void RunChecks(CheckResultViewModel model)
        {
            OperatingSystem os = Environment.OSVersion;
            bool isWindows = os.Platform == PlatformID.Win32NT;

            model.OSText = os.VersionString;
            model.OSSupported = isWindows && os.Version >= LowestOSVersion;
            Log("SetupChecks: OS = " + os.VersionString + ", supported = " + model.OSSupported);

            model.Is64bitOS = Environment.Is64BitOperatingSystem;
            Is32bitOS = !model.Is64bitOS;
            Log("SetupChecks: Is32bitOS = " + Is32bitOS);

            // only Windows 7 needs the hardware patch
            bool isWindows7 = isWindows && os.Version.Major == 6 && os.Version.Minor == 1;
            model.HardwarePatchInstalled = !isWindows7 || IsHotfixInstalled(HardwarePatchHotfixId);
            NeedPatchInstall = !model.HardwarePatchInstalled;
            Log("SetupChecks: NeedPatchInstall = " + NeedPatchInstall);

            // a missing update agent needs the update as well as a too old one
            string wuaPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "wuaueng.dll");
            model.WUAUpToDate = File.Exists(wuaPath) && new Version(FileVersionInfo.GetVersionInfo(wuaPath).ProductVersion) >= LowestWuaVersion;
            IsWUAUpdateNeeded = !model.WUAUpToDate;
            Log("SetupChecks: IsWUAUpdateNeeded = " + IsWUAUpdateNeeded);

            CheckFailed = !model.OSSupported || Is32bitOS || NeedPatchInstall || IsWUAUpdateNeeded;
            Log("SetupChecks: CheckFailed = " + CheckFailed);
        }

        private bool IsHotfixInstalled(string hotfixId)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT HotFixID FROM Win32_QuickFixEngineering"))
                {
                    foreach (ManagementBaseObject hotfix in searcher.Get())
                    {
                        if (string.Equals(hotfix["HotFixID"] as string, hotfixId, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // an unreadable hotfix list counts as missing patch
                Log("SetupChecks: Hotfix query failed = " + ex.Message);
            }
            return false;
        }

        private void Log(string logMessage)
        {
            if (_launcherApp != null)
            {
                _launcherApp.Log(logMessage);
            }
        }
    }
}
