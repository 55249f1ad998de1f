using System;
using System.Configuration;
using System.Linq;
using System.Windows;
using Brarario.Setup.Launcher.ViewModels;
using Brarario.Setup.Launcher.Views;
using System.Threading;
using System.Security.Principal;

using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace Brarario.Setup.Launcher
{
    /// <summary>
    /// Interaktionslogik für "Application.xaml"
    /// </summary>
    public partial class SetupLauncher : Application
    {
        #region -- fields --
        /// <summary>
        /// Stays null when the log file could not be created; Log is then a no-op for the whole
        /// run.
        /// </summary>
        private StreamWriter _logWriter;
        /// <summary>
        /// True by default; only an argument containing /noui switches it off.
        /// </summary>
        private bool _UIMode = true;
        private string _commandLine = string.Empty;

        private bool _IsAdmin;
        private bool _ShowErrorWindow;
        private bool _ShowSplashWindow;
        private bool _ShowCheckResultWindow;
        private string _LauncherVersion;
        private string _ProductName;
        #endregion -- fields --

        #region -- properties --
        public bool IsAdmin 
        {
            get { return _IsAdmin; } 
            private set
            {
                Log("Launcher Properties: Setting IsAdmin = " + value.ToString());
                _IsAdmin = value;
            }
        }
        public bool ShowErrorWindow
        {
            get { return _ShowErrorWindow; }
            private set
            {
                Log("Launcher Properties: Setting ShowErrorWindow = " + value.ToString());
                _ShowErrorWindow = value;
            }
        }
        public bool ShowSplashWindow
        {
            get { return _ShowSplashWindow; }
            private set
            {
                Log("Launcher Properties: Setting ShowSplashWindow = " + value.ToString());
                _ShowSplashWindow = value;
            }
        }
        public bool ShowCheckResultWindow
        {
            get { return _ShowCheckResultWindow; }
            private set
            {
                Log("Launcher Properties: Setting ShowCheckResultWindow = " + value.ToString());
                _ShowCheckResultWindow = value;
            }
        }
        /// <summary>
        /// Gets or sets the Launcher Version Number
        /// </summary>
        public string LauncherVersion
        {
            get { return _LauncherVersion; }
            private set
            {
                Log("Launcher Properties: Setting LauncherVersion = " + value);
                _LauncherVersion = value;
            }
        }
        /// <summary>
        /// Gets or sets the Launcher Product Name
        /// </summary>
        public string ProductName
        {
            get { return _ProductName; }
            private set
            {
                Log("Launcher Properties: Setting ProductName = " + value);
                _ProductName = value;
            }
        }
        #endregion -- properties --

        #region -- methods --
        /// <summary>
        /// Startup EventHandler
        /// 
        /// Start Logging
        /// Evaluate commandline Parameters
        /// Evaluate assemblyInfos like Launcher Version number, ...
        /// 
        /// Check if Launcher is run from a UNC directory
        /// Check if Launcher is run with administrator rights
        /// Show a Splash Window (during WUA check)
        ///*) Check WuaVersion 
        ///*) Check for needed hardware prepare patches
        /// Check OS and other stuff prepared by Evvovik Setup Bootstrapper
        ///     
        /// </summary>
        private void ApplicationStartupHandler(object sender, StartupEventArgs e)
        {
            // do not shutdown the app if the first window is closed
            // shutdown mode must be explicit set to shutdown
            Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

            // start the log
            StartLog();
            
            // get assembly details
            GetAssemblyDetails();

            // evaluate commandline parameters
            EvaluateCommandLineParameters(e);

            // check for Administrator rights
            CheckAdminRights();

            // get the current running path of our executable
            string path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;

            // The Launcher shouldn't be run from an UNC path
            if (new Uri(Assembly.GetExecutingAssembly().CodeBase).IsUnc)
            {
                // The UNC check runs after CheckAdminRights, so IsAdmin is already logged when
                // this error is reported.
                Log("ERROR: Startet from UNC Path - Evvovik Setup Launcher can not be run from an UNC Location!");

                // create and open the window
                ErrorWindow unc_error = new ErrorWindow();
                LaunchErrorViewModel unc_error_model = new LaunchErrorViewModel();
                unc_error_model.ProductText = ProductName;
                unc_error_model.ErrorText = Brarario.Setup.Launcher.Resources.SetupLauncherRes.STARTED_FROM_UNC_PATH;
                unc_error.DataContext = unc_error_model;

                Application.Current.MainWindow = unc_error;
                ShowErrorWindow = true;
                unc_error.ShowDialog();

                // now leave the application (ShutdownMode is explicit, so returning alone would not end it)
                Application.Current.Shutdown(0);
                return;
            }

            // Without UI nobody can answer a UAC prompt, so an unelevated /noui run is refused.
            // With UI, the child setups ask for elevation themselves through the runas verb.
            if (!_UIMode && !IsAdmin)
            { 
                // the app should only be run with UI mode
                Log("ERROR: No administrator rights - Evvovik Setup Launcher must be executed as administrator if running without UI!");
                // create and open the window
                ErrorWindow noadmin_error = new ErrorWindow();
                LaunchErrorViewModel noadmin_error_model = new LaunchErrorViewModel();
                noadmin_error_model.ProductText = ProductName;
                noadmin_error_model.ErrorText = Brarario.Setup.Launcher.Resources.SetupLauncherRes.NOUI_STARTED_WITHOUT_ADMIN_RIGHTS;
                noadmin_error.DataContext = noadmin_error_model;

                Application.Current.MainWindow = noadmin_error;
                ShowErrorWindow = true;
                noadmin_error.ShowDialog();

                // now leave the application
                Application.Current.Shutdown(0);
                return;
            }

            // check the WUA version
            string wuaPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "wuaueng.dll");
            // Version compares component by component (major, minor, build, revision). A missing
            // wuaueng.dll skips this check entirely.
            Version lowestWuaVersion = new Version("7.6.7601.23453");        // minimal version

            FileInfo wuaFileInfo = new FileInfo(wuaPath);
            if (wuaFileInfo.Exists)
            {
                // ProductVersion must be a dotted numeric string, otherwise the Version
                // constructor throws here.
                Version wuaVersion = new Version(FileVersionInfo.GetVersionInfo(wuaPath).ProductVersion);
                Log("INFO WUACheck: wuaVersion = " + wuaVersion);
                if (wuaVersion < lowestWuaVersion)
                {
                    Log("WARNING WUACheck: windows update agent is too old!");

                    // create the window
                    WuaWindow wua = new WuaWindow();

                    // create the window model and initialize with the wua window
                    WuaWindowViewModel wua_model = new WuaWindowViewModel(wua);
                    wua_model.ProductText = ProductName;

                    // set the window datacontext
                    wua.DataContext = wua_model;

                    // set the application main window
                    Application.Current.MainWindow = wua;

                    // show the window
                    wua.ShowDialog();

                    // The launcher exits with code 0 once the WUA window closes; setup does not
                    // continue in this run.
                    Application.Current.Shutdown(0);
                    return;
                }
            }

            // ------- Checks in Background -------

            // create the splash window
            Splash splash = new Splash();
            // set the main window early
            Application.Current.MainWindow = splash;

            // The splash is MainWindow even when it stays hidden in /noui mode, so the Close calls
            // below work in both modes.
            if (_UIMode)
            {
                // show the window
                ShowSplashWindow = true;
                splash.Show();
            }

            // create the ViewModel early for binding to window later
            var check_result_model = new CheckResultViewModel();
            // The model is handed to SetupChecks before any result window exists and is bound to
            // CheckWindow afterwards.
            check_result_model.ProductText = ProductName;

            // call the setup checks running in background
            SetupChecks setup_checks = new SetupChecks(this, check_result_model);

            // Check results

            // check FAILED
            if (setup_checks.CheckFailed)
            {

                // Closing Splash window first
                if (setup_checks.NeedPatchInstall)
                {
                    // NeedPatchInstall is tested before Is32bitOS, so when both are set only
                    // PrepareHardware.exe runs.
                    splash.Close();

                    // Launching PrepareHardware.exe first
                    PrepareHardwareSetupLaunch prepareLaunch = new PrepareHardwareSetupLaunch(this);
                    // PrepareHardwareSetupLaunch blocks until PrepareHardware.exe exits, so
                    // Shutdown runs only after that.
                    Application.Current.Shutdown(0);
                    return;
                }

                if (setup_checks.Is32bitOS)
                {
                    splash.Close();

                    // Launching LicenseManagerSetup.exe first
                    LicenseManagerSetupLaunch licensemanagerLaunch = new LicenseManagerSetupLaunch(this);
                    // LicenseManagerSetupLaunch does not wait for the setup, so the launcher ends
                    // right after starting it.
                    Application.Current.Shutdown(0);
                    return;
                }

                // check the failed result
                CheckWindow check_result = new CheckWindow();

                // close the old window
                splash.Close();

                // set the MainWindow
                Application.Current.MainWindow = check_result;
                
                // set data context
                check_result.DataContext = check_result_model;

                // In /noui mode the check result window is never shown.
                if (_UIMode)
                {
                    // show the window
                    ShowCheckResultWindow = true;
                    // ShowDialog blocks until the user closes the window; the update check below
                    // runs only after that.
                    check_result.ShowDialog();

                    if (setup_checks.IsWUAUpdateNeeded)
                    {
                        // start the update setup
                        FileInfo minipackFileInfo = new FileInfo(path);
                        string minipackPath = minipackFileInfo.DirectoryName;

                        // build the path to the update
                        string minipackSearchPath = "Redist\\Windows Update Minipack.exe";

                        try
                        {
                            Log("UpdateMinipackSetupLaunch: Launching Windows Update Minipack.exe");

                            // The minipack is started without waiting, and the launcher exits
                            // right after. A missing file surfaces as an exception from
                            // Process.Start, which is logged as not found.
                            ProcessStartInfo startInfo = new ProcessStartInfo { FileName = Path.Combine(minipackPath, minipackSearchPath) };

                            Process.Start(startInfo);
                        }
                        catch
                        {
                            Log("UpdateMinipackSetupLaunch: No Windows Update Minipack.exe found");
                        }

                        Application.Current.Shutdown(0);
                    }

                    Application.Current.Shutdown(0);
                    return;
                }

                // without UI the launcher ends here
                Application.Current.Shutdown(0);
            }

            else
            {
                // checked ok, start the bootstrapper
                BootstrapLaunch bootstrapLaunch;
                // Both constructors start the bootstrapper before returning. An empty command line
                // selects the one-argument form.
                if (string.IsNullOrEmpty(_commandLine))
                    bootstrapLaunch = new BootstrapLaunch(this);
                else
                    bootstrapLaunch = new BootstrapLaunch(this, _commandLine);

                if (bootstrapLaunch.BootstrapperLaunchDenied)
                {
                    Application.Current.Shutdown(0);
                    return;
                }

                // We are done if no bootstrapper is found
                if (bootstrapLaunch.noBootstrapperFound || bootstrapLaunch.TestBootstrapperFound)
                {
                    // When the test bundle was started or no bundle was found, the launcher exits
                    // at once without waiting for the visibility event.
                    Application.Current.Shutdown(0);
                    return;
                }

                // wait for bootstrapper UI, so Block the execution here until the EventHandle is signalled
                WaitForBootstrapperUI();
            
                // Shutdown the app now
                Application.Current.Shutdown(0);
                return;
            }
        }

        /// <summary>
        /// Event-Handler for the Exit-Event
        /// Clean Logging
        /// </summary>
        private void ApplicationExitHandler(object sender, ExitEventArgs e)
        {
            if (_logWriter != null)
            {
                // The exit code reaches the log only when a log file exists. Close flushes and
                // releases the file.
                Log("Evvovik Setup Launcher exited with Exitcode = " + e.ApplicationExitCode.ToString());
                _logWriter.Close();
            }
        }

        /// <summary>
        /// Saves selected Assembly Version Details to public Properties
        /// </summary>
        private void GetAssemblyDetails()
        {
            // get the current Assemblies Versionnumber
            FileVersionInfo launchVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            // These setters write to the log, so this must run after StartLog or the values are
            // not recorded.
            LauncherVersion = launchVersion.FileVersion;
            ProductName = launchVersion.ProductName;
        }

        /// <summary>
        /// Check if the Launcher is started with admin rights
        ///  Saves the result in the class property IsAdmin
        /// </summary>
        private void CheckAdminRights()
        {
            // Check if started with elevated rights
            WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            // Under UAC, IsInRole(Administrator) is true only for an elevated token, so an admin
            // account started without elevation counts as not admin.
            IsAdmin = (wp != null) && (wp.IsInRole(WindowsBuiltInRole.Administrator));
        }

        /// <summary>
        /// Wait for a named EventHandle to be signalled
        /// this named EventHandle comes from the Evvovik Setup Bootstrapper
        /// </summary>
        private void WaitForBootstrapperUI()
        {
            // The 30 seconds only limit how long the event may take to appear. Once it is opened,
            // WaitOne below has no timeout.
            Log("WaitForBootstrapperUI: Waiting a maximum of 30000 milliseconds for bootstrapper UI to be visible.");

            // Wait max 30 seconds until the bootstrapper starts and creates the EventWaitHandle we wait for here
            EventWaitHandle ewh = NamedEvents.OpenOrWait("SiBootstrapperVisibility", 30000);

            // Null means the bootstrapper did not create the event within the timeout; the
            // launcher then exits without waiting further.
            if (ewh == null)
            {
                Log("WaitForBootstrapperUI: Bootstrapper UI timeout reached.");
                return;
            }

            // Wait for the EventWaitHandle to be signalled
            ewh.WaitOne();
            Log("WaitForBootstrapperUI: Bootstrapper UI started!");

            Log("WaitForBootstrapperUI: Closing EventWaitHandle");
            // Releases this process's handle to the named event.
            ewh.Close();
        }

        /// <summary>
        /// Evaluate Commandline Parameters
        /// 
        /// Special Parameters for the EvvovikSetupLauncher.exe
        /// 
        /// "/noui"      Hidden/UI-Less installation fot sequential installations
        /// </summary>
        private void EvaluateCommandLineParameters(StartupEventArgs e)
        {
            if (e.Args.Length > 0)
            {
                // Any argument containing /noui, in any case, turns UI off (for example /NOUI or
                // /noui=1). Every argument, /noui included, is still forwarded to the
                // bootstrapper.
                foreach (string arg in e.Args)
                {
                    // check for special / hidden parameters for installation
                    if (arg.ToLowerInvariant().Contains("/noui"))
                    {
                        // set noui Variable
                        _UIMode = false;
                        Log("EvaluateCommandLineParameters: Running in noUI mode!");
                    }

                    // Arguments are joined with single spaces and no quotes, so {"/a", "x y"}
                    // becomes "/a x y".
                    _commandLine = _commandLine + arg + " ";
                }

                // Removes the trailing space left by the loop.
                _commandLine = _commandLine.Trim();

                Log("EvaluateCommandLineParameters: Command Line Parameters = " + _commandLine);
            }
            else
            {
                Log("EvaluateCommandLineParameters: No Command Line Parameters present.");
            }

        }


        /// <summary>
        /// Initiate the Logging-Process by creating the Log-File in the Temp Folder
        /// with the current Datetime Stamp and adding a first entry
        /// </summary>
        private void StartLog()
        {
            var temp = Path.GetTempPath();
            var now = DateTime.Now;
            // The stamp has one-second resolution, so two launches in the same second map to the
            // same file name. The second StreamWriter then cannot open it while the first holds
            // it, and that run logs nothing.
            var loggingFile = @"EvvovikSetupLauncher_" + now.ToString("yyyyMMdd-HHmmss") + ".log";
            // GetTempPath ends with a backslash, so plain concatenation yields a valid path.
            var logFile = temp + loggingFile;
            try
            {
                _logWriter = new StreamWriter(logFile);
                _logWriter.WriteLine("Evvovik Setup Launcher Log started");
                _logWriter.Flush();
            }
            catch
            {
                // Any failure leaves _logWriter null, which disables logging instead of stopping
                // the launcher.
                if (_logWriter != null)
                {
                    _logWriter.Close();
                    _logWriter = null;
                }
            }

        }

        /// <summary>
        /// Writes the Logentry to the currently active LogFile
        /// </summary>
        /// <param name="logMessage">Message to Write to Logfile
        /// </param>
        public void Log(string logMessage)
        {
            if (_logWriter != null)
            {
                _logWriter.WriteLine(logMessage);
                // Flushed after every line so the log holds everything written before a crash or a
                // forced end.
                _logWriter.Flush();
            }
        }
        #endregion -- methods --

    }
}
