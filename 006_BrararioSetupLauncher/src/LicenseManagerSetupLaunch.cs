using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace Brarario.Setup.Launcher
{
    /// <summary>
    /// Executes the LicenseManagerSetup exe in the Licmanager folder
    /// </summary>
    class LicenseManagerSetupLaunch
    {
        private SetupLauncher _launcherApp;

        private bool _noLicenseManagerSetupFound;
        public bool NoLicenseManagerSetupFound
        { 
            get {  return _noLicenseManagerSetupFound; }
            private set {
                Log("LicenseManagerSetupLaunch Properties: Setting NoLicenseManagerSetupFound = " + value.ToString());
                _noLicenseManagerSetupFound = value; 
            }
        }



        /// <summary>
        /// Constructor
        /// Executes the LicenseManagerSetup
        /// </summary>
        /// <param name="app">instance of App so Methods from the executing app can be called</param>
        public LicenseManagerSetupLaunch(SetupLauncher app)
        {
            _launcherApp = app;
            // The launch happens in the constructor; afterwards NoLicenseManagerSetupFound tells
            // whether the setup existed.
            ExecuteLicenseManagerSetup(string.Empty);
        }

        /// <summary>
        /// Launcher with the Path to the LicenseManagerSetup.exe
        /// </summary>
        private void ExecuteLicenseManagerSetup(string commandLine)
        {
            // get the current running path of our executable
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            FileInfo launchPath = new FileInfo(Uri.UnescapeDataString(uri.Path));

            // get the directory of the executing assembly
            string currentPath = launchPath.DirectoryName;

            // the path we are searching
            string searchPath = "LicenseManager\\Setup\\LicenseManagerSetup.exe";

            // build the path to the setup
            string setupPath = Path.Combine(currentPath, searchPath);

            // found the setup
            FileInfo fi = new FileInfo(setupPath);
            if (fi.Exists)
            {
                NoLicenseManagerSetupFound = false;
                
                Log("LicenseManagerSetupLaunch: Launching LicenseManagerSetup.exe with commandline = " + commandLine);
                
                // create the start info object
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // An elevated launcher starts the setup directly; otherwise runas brings up the
                // UAC prompt.
                if (!_launcherApp.IsAdmin)
                    startInfo.Verb = "runas";
                startInfo.FileName = setupPath;
                // Process.Start is not wrapped in a try and does not wait. A declined UAC prompt
                // surfaces to the caller as a Win32Exception.
                startInfo.Arguments = commandLine;

                // start the process
                Process.Start(startInfo);
            }
            else
            {
                // A missing setup is only logged and flagged, so the caller still shuts down
                // normally.
                NoLicenseManagerSetupFound = true;
                Log("LicenseManagerSetupLaunch: No LicenseManagerSetup.exe found");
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
