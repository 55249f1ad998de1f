using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace Brarario.Setup.Launcher
{
    /// <summary>
    /// Executes the Setup Bootstrapper in the same directory as the launcher executable has
    /// </summary>
    class BootstrapLaunch
    {
        private SetupLauncher _launcherApp;

        #region -- properties --
        /// <summary>
        /// The three flags are set during the constructor, so they are valid as soon as it returns.
        /// noBootstrapperFound becomes true only when none of the three bundles exists.
        /// </summary>
        private bool _noBootstrapperFound;
        public bool noBootstrapperFound
        { 
            get {  return _noBootstrapperFound; }
            private set {
                Log("BootstrapLaunch Properties: Setting noBootstrapperFound = " + value.ToString());
                _noBootstrapperFound = value; 
            }
        }
        
        private bool _TestBootstrapperFound;
        public bool TestBootstrapperFound
        { 
            get {  return _TestBootstrapperFound; }
            private set { 
                Log("BootstrapLaunch Properties: Setting TestBootstrapperFound = " + value.ToString());
                _TestBootstrapperFound = value; 
            }
        }
        private bool _bootstrapperLaunchDenied;
        public bool BootstrapperLaunchDenied
        { 
            get {  return _bootstrapperLaunchDenied; }
            private set { 
                Log("BootstrapLaunch Properties: Setting BootstrapperLaunchDenied = " + value.ToString());
                _bootstrapperLaunchDenied = value; 
            }
        }

        #endregion -- properties --

        #region constructor
        /// <summary>
        /// Constructor
        /// Executes the Bootstrap
        /// </summary>
        /// <param name="app">instance of App so Methods from the executing app can be called</param>
        public BootstrapLaunch(SetupLauncher app)
        {
            _launcherApp = app;

            Log("BootstrapLaunch: Constructor(App app)");
            // An empty string and a missing argument behave the same; the bundle then starts with
            // no arguments.
            ExecuteSetupBootstrapper(string.Empty);
        }

        /// <summary>
        /// Constructor
        /// Executes the Bootstrap
        /// </summary>
        /// <param name="app">instance of App so Methods called from the executing app can be called</param>
        /// <param name="commandLine">commandLine to be passed to the Bootstrapper</param>
        public BootstrapLaunch(SetupLauncher app, string commandLine)
        {
            _launcherApp = app;

            Log("BootstrapLaunch: Constructor(App app, string commandLine)");
            ExecuteSetupBootstrapper(commandLine);
        }
        #endregion constructor

        #region -- methods --
        /// <summary>
        /// Launcher with the Path to the Bootstrapper
        /// </summary>
        private void ExecuteSetupBootstrapper(string commandLine)
        {
            // Search order is the test bundle, then Bundle.exe, then cba.exe. Only the first one
            // found is started, and the others are ignored.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            FileInfo launchPath = new FileInfo(Uri.UnescapeDataString(uri.Path));
            string currentPath = launchPath.DirectoryName;

            // Test Bootstrapper in the same directory as the executable
            string TestsearchPath = "EvvovikTestBundle.exe";

            // Check if the test  bootstrapper is there
            string setupTestPath = Path.Combine(currentPath, TestsearchPath);
            if (new FileInfo(setupTestPath).Exists)
            {
                noBootstrapperFound = false;
                // TestBootstrapperFound is set only on this path; the caller uses it to skip
                // waiting for the visibility event.
                TestBootstrapperFound = true;
                Log("BootstrapLaunch: Launching EvvovikTestBundle.exe with commandline = " + commandLine);

                ProcessStartInfo startInfo = new ProcessStartInfo();
                // An elevated launcher starts the child directly so it inherits elevation;
                // otherwise runas brings up the UAC prompt.
                if (!_launcherApp.IsAdmin)
                    startInfo.Verb = "runas";
                startInfo.FileName = setupTestPath;
                startInfo.Arguments = commandLine;

                // Start the process
                try
                {
                    // Process.Start does not wait; the bundle keeps running after this returns.
                    Process.Start(startInfo);
                }
                catch (Win32Exception)
                {
                    /* The user clicked no on the UAC Prompt.  
                     */
                    BootstrapperLaunchDenied = true;
                    // Only Win32Exception is caught here; any other exception from Process.Start
                    // reaches the caller.
                    Log("BootstrapLaunch: ERROR - User denied administrator rights!");
                }

                // Returns even after a denial, so a declined prompt never falls through to the
                // next bundle.
                return;
            }

            // The WIX Bootstrapper in the same directory as the executable
            string searchPath = "Bundle.exe";

            // Check if production bootstrapper is there
            string setupPath = Path.Combine(currentPath, searchPath);
            if (new FileInfo(setupPath).Exists)
            {
                noBootstrapperFound = false;

                Log("BootstrapLaunch: Launching SiSetupBundle.exe with commandline = " + commandLine);

                ProcessStartInfo startInfo = new ProcessStartInfo();
                if (!_launcherApp.IsAdmin)
                    startInfo.Verb = "runas";
                startInfo.FileName = setupPath;
                startInfo.Arguments = commandLine;

                // Start the process
                try
                {
                    Process.Start(startInfo);
                }
                catch (Win32Exception)
                {
                    /* The user clicked no on the UAC Prompt.  
                     */
                    BootstrapperLaunchDenied = true;
                    Log("BootstrapLaunch: ERROR - User denied administrator rights!");
                }

                return;
            }

            // The cba Bootstrapper in the same directory as the executable
            searchPath = "cba.exe";

            // Check if production bootstrapper is there
            setupPath = Path.Combine(currentPath, searchPath);
            if (new FileInfo(setupPath).Exists)
            {
                noBootstrapperFound = false;

                Log("BootstrapLaunch: Launching cba.exe with commandline = " + commandLine);

                ProcessStartInfo startInfo = new ProcessStartInfo();
                if (!_launcherApp.IsAdmin)
                    startInfo.Verb = "runas";
                startInfo.FileName = setupPath;
                startInfo.Arguments = commandLine;

                // Start the process
                try
                {
                    Process.Start(startInfo);
                }
                catch (Win32Exception)
                {
                    /* The user clicked no on the UAC Prompt.  
                     */
                    BootstrapperLaunchDenied = true;
                    Log("BootstrapLaunch: ERROR - User denied administrator rights!");
                }

                return;
            }

            // Reached only when none of the three files exists.
            noBootstrapperFound = true;

        }
        private void Log(string logMessage)
        {
            if (_launcherApp != null)
            {
                _launcherApp.Log(logMessage);
            }
        }
        #endregion -- methods --
    }
}
