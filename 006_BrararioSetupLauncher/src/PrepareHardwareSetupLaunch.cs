using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using System.Threading;

namespace Brarario.Setup.Launcher
{
    /// <summary>
    /// Executes the PrepareHardware.exe
    /// </summary>
    class PrepareHardwareSetupLaunch
    {
        private SetupLauncher _launcherApp;

        /// <summary>
        /// Constructor
        /// Executes the PrepareHardware.exe
        /// </summary>
        /// <param name="app">instance of App so Methods from the executing app can be called</param>
        public PrepareHardwareSetupLaunch(SetupLauncher app)
        {
            _launcherApp = app;
            // All work runs inside the constructor, so creating this object blocks until
            // PrepareHardware.exe has exited and, on exit code 0, until the bootstrapper has been
            // started.
            ExecutePrepareHardwareSetup(string.Empty);
        }

        /// <summary>
        /// Launcher with the Path to the PrepareHardware.exe
        /// </summary>
        /// <param name="commandLine"></param>
        private void ExecutePrepareHardwareSetup(string commandLine)
        {
            // get the current running path of our executable
            string path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;

            // get the directory of the executing assembly
            System.IO.FileInfo fi = new System.IO.FileInfo(path);
            string currentPath = fi.DirectoryName;

            // the path we are searching
            string searchPath = "Redist\\PrepareHardware.exe";

            try
            {
                string setupPath = Path.Combine(currentPath, searchPath);

                // check if the file is there
                System.IO.FileInfo sbfi = new System.IO.FileInfo(setupPath);
                // The file is probed twice, 2 seconds apart; if it is still missing, this only
                // logs and returns without throwing.
                if (!sbfi.Exists)
                {
                    // the file is not there, wait some time
                    Thread.Sleep(2000);
                    sbfi = new System.IO.FileInfo(setupPath);
                }

                // recheck
                if (!sbfi.Exists)
                {
                    // still not there, exit here
                    Log("PrepareHardwareSetupLaunch: No PrepareHardware.exe found");
                    return;
                }

                Log("PrepareHardwareSetupLaunch: Launching PrepareHardware.exe with commandline = " + commandLine);

                // create the start info object
                ProcessStartInfo startInfo = new ProcessStartInfo { FileName = setupPath, Arguments = commandLine };

                // start the process
                Process process = Process.Start(startInfo);

                // wait for exit
                process.WaitForExit();
                // ExitCode is only valid after WaitForExit has returned.
                Log("PrepareHardwareSetupLaunch: PrepareHardware.exe exit code = " + process.ExitCode.ToString());

                // reboot needed?
                if (process.ExitCode == 3010)
                {
                    Log("PrepareHardwareSetupLaunch: Reboot needed! - Creating RunOnce Entry");

                    // we need to create a runonce entry to restart the Launcher

                    // convert the slashes
                    string setupRun = path.Replace('/', '\\');

                    // A RunOnce value under HKCU starts this launcher once at the next logon of
                    // the same user, so setup resumes after the reboot.
                    string key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce";
                    using (var regKey = Registry.CurrentUser.OpenSubKey(key, true))
                    {
                        regKey.SetValue("EvvovikSetupLauncher", setupRun);
                    }
                }

                // Exit codes other than 0 and 3010 are only logged; neither a RunOnce entry nor
                // the bootstrapper follows.
                if (process.ExitCode == 0)
                {

                    // No Reboot Needed - now launch the bootstrapper from here
                    Log("PrepareHardwareSetupLaunch: No Reboot needed! - Launching Bootstrapper");
                    // The bootstrapper is started here with an empty command line; the launcher's
                    // own arguments are not passed on.
                    BootstrapLaunch bootstrapLaunch = new BootstrapLaunch(_launcherApp);

                }

            }
            catch (Exception ex)
            {
                // Any failure, including a failed start or registry write, is logged and
                // swallowed, so the caller always goes on to its own shutdown.
                Log("PrepareHardwareSetupLaunch: Exception = " + ex.Message);

            }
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
