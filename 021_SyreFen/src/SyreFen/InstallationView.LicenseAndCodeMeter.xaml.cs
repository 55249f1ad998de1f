/*
 * Runs the license and runtime-service steps of the installer window. Background workers started
 * through BackgroundStart run LicenseCheck.exe, LicenseManager.exe, the bundled runtime setup,
 * process termination and service start. Their completion handlers either clear shared flags or
 * move the wizard on by raising a click on Next. EvalLicenseCheck then polls the shared
 * m_LicenseCheckResult list and running flags, matches each output against the parameter sets, and
 * sets the license, dongle and demo fields that decide which panels are shown. The runtime steps
 * coordinate through boolean fields such as m_bExecutingKillCodeMeter and
 * m_bStartCodeMeterServiceExecuting, which later steps poll in one-second sleeps with a time
 * limit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Xml.XPath;
using Engine = BootstrapperApp.Model.Engine;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        #region Methods

        #region MyMethods
        #region EvalLicenseCheck
        /// <summary>
        /// Turns the collected license check outputs into m_bValidlicense, m_bDonglePresent,
        /// m_bDemolicense and m_bLicenseCheckOK, then picks the tab, panels and check boxes to
        /// show. It blocks its calling thread in one-second sleeps while waiting. It clears the
        /// result list when done, so a later call waits for fresh outputs.
        /// </summary>
        private void EvalLicenseCheck()
        {
            Engine.Log(LogLevel.Verbose, "IV: EvalLicenseCheck");

            // License check
            bool OriginalArgesSoftwareLicenseFound = false;
            bool validlicenseSearchString1Found = false;
            bool donglefound = false;
            bool demolicensefound = false;
            bool showDemoOption = false;

            // All outcome fields are reset first, so an early exit below never leaves values from
            // an earlier evaluation.
            m_bLicenseCheckOK = false;
            m_bValidlicense = false;
            m_bDonglePresent = false;
            m_bDemolicense = false;

            int waited = 0;
            // Waits while the worker reports that it is running. The limit is eleven one-second
            // sleeps, because waited values 0 to 10000 all pass the test, so about 11 seconds.
            while ((m_bLicenseCheckRunning == true) && (waited < 10001))
            {
                Thread.Sleep(1000);
                waited += 1000;
            }

            waited = 0;
            // Then waits for at least one output, for up to 21 sleeps. If none arrives, the loop
            // below is skipped, every flag stays false and the early-return branch further down
            // selects the license tab.
            while ((m_LicenseCheckResult.Count == 0) && (waited < 20001))
            {
                Thread.Sleep(1000);
                waited += 1000;
            }

            // Each entry is the text printed by one LicenseCheck.exe run for one parameter set.
            // The scan stops at the first entry that reports no dongle, or at the first entry that
            // satisfies a parameter set.
            foreach (string licnsecheck in m_LicenseCheckResult)
            {
                Engine.Log(LogLevel.Verbose, "IV: LC returned: " + licnsecheck);

                // ToUpper makes this match case-insensitive. The flag stays set even if a later
                // entry stops the scan.
                if (licnsecheck.ToUpper().Contains("ARGES DONGLE"))
                {
                    OriginalArgesSoftwareLicenseFound = true;
                }

                // An output starting with this message means no dongle was detected. It clears
                // both flags and ends the scan, so later entries are never looked at.
                if (licnsecheck.StartsWith("Fehler: Kein(e) Evvovik Dongle gefunden"))
                {
                    validlicenseSearchString1Found = false;
                    donglefound = false;
                    break;
                }

                // Any other output counts as a dongle being present, including one that carries no
                // matching tokens.
                donglefound = true;

                // Every entry is tested against every parameter set, not only against the set that
                // produced it.
                foreach (var lcpl in LicenseCheckParametersList)
                {
                    if (lcpl.Contains("3740"))
                    {
                        if (AppBaseName == "CEREC" || AppBaseName == "CEREC Premium" || AppBaseName == "CEREC Premium CAM" || AppBaseName == "CEREC Ortho" || AppBaseName == "CEREC Connect" || AppBaseName == "Evvovik Connect")
                        {

                            // The demo flag is reassigned for each parameter set, so with several
                            // sets the last assignment wins. When ProtectionSetting is BETA, the
                            // test below overrides both product-name checks.
                            showDemoOption = licnsecheck.Contains("3740:1");
                        }
                    }

                    if (lcpl.Contains("3742"))
                    {
                        if (AppBaseName == "inLab" || AppBaseName == "inLab CAM" || AppBaseName == "inLab Stack")
                        {
                            showDemoOption = licnsecheck.Contains("3742:1");
                        }
                    }

                    if (ProtectionSetting.Equals("BETA"))
                    {
                        showDemoOption = licnsecheck.Contains("3999:1");
                    }

                    validlicenseSearchString1Found = true;
                    // Tokens of the parameter set are separated by spaces or line breaks, and each
                    // must appear in the output followed by ":1". Example: set "A B" against
                    // output "A:1 B:0" keeps true for A and turns false at B, so the set fails. A
                    // set with no tokens leaves the flag true.
                    var stringSeparators1 = new[] { " ", Environment.NewLine };
                    var arrsssw1 = lcpl.Split(stringSeparators1, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var sssw1 in arrsssw1)
                    {
                        // Each token comes from lcpl itself, so this holds for every token and all
                        // of them are tested.
                        if (lcpl.Contains(sssw1))
                        {
                            validlicenseSearchString1Found = validlicenseSearchString1Found && licnsecheck.Contains(sssw1 + ":1");
                        }
                    }

                    // Stops at the first satisfied set. The outer break below then ends the scan,
                    // so later entries cannot overwrite the true value.
                    if (validlicenseSearchString1Found)
                    {
                        break;
                    }
                }

                if (validlicenseSearchString1Found)
                {
                    break;
                }

            }
            // Clearing here makes the next evaluation wait for new outputs at the count loop
            // above.
            m_LicenseCheckResult.Clear();

            m_bDonglePresent = donglefound;
            m_bValidlicense = validlicenseSearchString1Found;
            m_bDemolicense = showDemoOption;

            // A demo is offered only when no set matched, a dongle answered and the demo flag is
            // set. For example, no match, dongle true and demo true give true; any match gives
            // false.
            bool showdemo = validlicenseSearchString1Found ? false : (donglefound ? showDemoOption : false);

            if (showdemo)
            {
                DemoInstruction.Visibility = Visibility.Visible;
                DemoOptionCheckBox.Visibility = Visibility.Visible;
                DemoOptionCheckBox.IsChecked = m_bInstallDemoOption;
                DemoDescription.IsSelected = true;

                LicenseCheckCheckBox2.Visibility = Visibility.Hidden;
                LicenseCheckCheckBox2.IsChecked = false;

                // Web Installer
                if (m_bWebInstaller)
                {
                    // The web installer keeps the demo instruction and check box hidden even when
                    // a demo is offered; the confirmation box was already hidden above.
                    DemoInstruction.Visibility = Visibility.Hidden;
                    DemoOptionCheckBox.Visibility = Visibility.Hidden;
                }
            }
            // If license found is not valid and Dongle is not available and original Arges Software was not found, then the Arges Dongle could not be used or the SW is not patched for its usage
            // Ignore in these cases the result info of the license check
            else if (!m_bValidlicense)
            {
                // The confirmation check box and the no-demo description appear only when a dongle
                // or the case-insensitive match was seen and the demo flag is false. Otherwise the
                // controls keep their earlier state.
                if (m_bDonglePresent || OriginalArgesSoftwareLicenseFound)
                {
                    if (!m_bDemolicense)
                    {
                        LicenseCheckCheckBox2.Visibility = Visibility.Visible;
                        LicenseCheckCheckBox2.IsChecked = false;
                        LicenseCheckResultFailDescriptionNoDemo.IsSelected = true;
                        DemoInstruction.Visibility = Visibility.Hidden;
                        DemoOptionCheckBox.Visibility = Visibility.Hidden;
                        DemoOptionCheckBox.IsChecked = false;

                        // Web Installer
                        if (m_bWebInstaller)
                        {
                            LicenseCheckCheckBox2.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }

            // This branch covers the case where nothing matched and no dongle answered, which
            // includes an empty result list. It marks the dongle step as checked, selects the
            // license tab, enables Next and returns before the result panels are touched.
            if (!validlicenseSearchString1Found && !donglefound)
            {
                m_bValidlicense = false;
                m_bDonglePresent = false;

                m_bDongleChecked = true;
                LicenseCheckTab.IsSelected = true;
                this.Next.IsEnabled = true;
                this.Next.Opacity = 1.0;

                return;
            }

            // A valid match is only reached after donglefound is set, so this equals
            // m_bValidlicense whenever execution gets here.
            m_bLicenseCheckOK = (m_bValidlicense && m_bDonglePresent);

            if (m_bLicenseCheckOK)
            {
                DemoInstruction.Visibility = Visibility.Hidden;
                DemoOptionCheckBox.Visibility = Visibility.Hidden;
                DemoOptionCheckBox.IsChecked = false;
                LicenseCheckCheckBox2.Visibility = Visibility.Hidden;
                LicenseCheckCheckBox2.IsChecked = false;
            }

            // On this path the no-dongle panel is always collapsed, and exactly one of the OK and
            // failed groups is visible.
            LicenseCheckResultNoDongle.Visibility = Visibility.Collapsed;
            LicenseCheckResultOK.Visibility = m_bValidlicense ? Visibility.Visible : Visibility.Collapsed;
            LicenseCheckResultFailed1.Visibility = !m_bValidlicense ? Visibility.Visible : Visibility.Collapsed;
            LicenseCheckResultFailed2.Visibility = !m_bValidlicense ? Visibility.Visible : Visibility.Collapsed;

            // Next is enabled on both exit paths, so the user can move on whatever the outcome.
            this.Next.IsEnabled = true;
            this.Next.Opacity = 1.0;
        }
        #endregion

        #region EvalLicenseManager
        /// <summary>
        /// Waits while the license manager flag is set, for up to 601 one-second sleeps (about ten
        /// minutes). It then shows the execution tab and starts a new license check worker. When
        /// called from LicenseManagerCompleted the flag was just cleared, so the loop exits at
        /// once.
        /// </summary>
        private void EvalLicenseManager()
        {
            int waited = 0;
            while ((m_bLicenseManagerRunning == true) && (waited < 600001))
            {
                Thread.Sleep(1000);
                waited += 1000;
            }

            LicenseCheckExecutionTab.IsSelected = true;
            LicenseCheckExecutionDescription.IsSelected = true;
            BackgroundStart("LicenseCheck");
        }
        #endregion

        #region BackgroundStart
        /// <summary>
        /// Creates a fresh BackgroundWorker on each call and wires handlers by substring tests. A
        /// name containing several keys wires all the matching pairs. A name matching none runs a
        /// worker with no handlers.
        /// </summary>
        private void BackgroundStart(string processname)
        {
            Engine.Log(LogLevel.Verbose, "IV: BackgroundStart: " + processname);

            BackgroundWorker worker = new BackgroundWorker();

            if (processname.Contains("LicenseCheck"))
            {
                worker.DoWork += ExecuteLicenseCheck;
                worker.RunWorkerCompleted += LicenseCheckCompleted;
            }

            if (processname.Contains("LicenseManager"))
            {
                worker.DoWork += ExecuteLicenseManager;
                worker.RunWorkerCompleted += LicenseManagerCompleted;
            }

            if (processname.Contains("CodeMeterRuntime64"))
            {
                // A runtime setup request made while m_bExecutingCodeMeterRuntime is set attaches
                // nothing. ExecuteCodeMeterInstalledCheck clears that flag again.
                if (m_bExecutingCodeMeterRuntime == false)
                {
                    m_bExecutingCodeMeterRuntime = true;
                    worker.DoWork += ExecuteCodeMeterRuntime;
                    worker.RunWorkerCompleted += CodeMeterRuntimeCompleted;
                }
            }

            if (processname.Contains("CodeMeterCheck"))
            {
                worker.DoWork += ExecuteCodeMeterInstalledCheck;
                worker.RunWorkerCompleted += ExecuteCodeMeterInstalledCheckCompleted;
            }

            if (processname.Contains("KillCodeMeter"))
            {
                worker.DoWork += ExecuteKillCodeMeter;
                worker.RunWorkerCompleted += ExecuteKillCodeMeterCompleted;
            }

            if (processname.Contains("StartCodeMeter"))
            {
                worker.DoWork += ExecuteStartCodeMeter;
                worker.RunWorkerCompleted += ExecuteStartCodeMeterCompleted;
            }

            if (processname.Contains("RemovePreviousInstall"))
            {
                worker.DoWork += ExecuteRemovePreviousInstall;
                worker.RunWorkerCompleted += ExecuteRemovePreviousInstallCompleted;
                // Subscribes OnProgressUpdate to SPM.OnProgressUpdate, so that SPM's step reports
                // move the progress bar during these steps.
                SPM.OnProgressUpdate += OnProgressUpdate;
                worker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerProgressChanged);
            }

            if (processname.Contains("FinalCleanUp"))
            {
                worker.DoWork += ExecuteFinalCleanUp;
                worker.RunWorkerCompleted += ExecuteFinalCleanUpCompleted;
                SPM.OnProgressUpdate += OnProgressUpdate;
                worker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerProgressChanged);
            }

            // Returns at once. DoWork runs on a thread-pool thread, and the Completed handler runs
            // after it ends.
            worker.RunWorkerAsync();
        }
        #endregion

        #region OnProgressUpdate
        // StepProgress (int) specifies the progress of the current step from 0 (step not started) to 5 (step completed) and uses all available steps 0 to 4 that are really relevant for the progress
        // Example: Because of the entrie progress range of 100% which is divided in 20 steps the value of StepProgress has to be 5 to add 25% to the progressbar. So in the real execution code you need to use for
        // example 5 or 10 separate steps to update the progressbar. 5 steps needed for reaching a 25% progress (1,2,3,4,5) or 10 steps needed for 25% progress (2,4,6,8,10)
        // If the relevant progress range have only 4 steps so each step will add 25% to the progressbar, for example the progress range (0) 0%, (1) 5%, (2) 10%, (3) 15%, (4) 20%
        // Background
        // Phase1: License check: 0% - 20%, description = 20 steps
        // Phase2: Uninstall previous SW: 20% - 55%, description = 35 steps
        // Phase3: Configure/Install CodeMeter: 55% - 63%, description 8 steps
        // Phase4: Prerequisites: 64% - 70%, description 6 steps
        // Phase5: Install new SW: 70% - 99%, description 29 steps
        // Phase6: Final: 99% - 100%, description 1 steps
        // Total = 100 steps to reach 100% -> equals 1% difference between steps
        private void OnProgressUpdate(int mystep, string message)
        {
            // currentprogressitem accumulates steps across calls and is capped at 100.
            currentprogressitem = currentprogressitem + mystep;
            if (currentprogressitem > 100)
            {
                currentprogressitem = 100;
            }

            // Dividing by 500 and multiplying by 100 is the same as dividing by 5, which maps
            // 0..100 items onto 0..20 percent. For example, 37 items give 7.4, rounded to 7, and
            // 13 items give 2.6, rounded to 3.
            double currentpercentage = Convert.ToDouble(currentprogressitem) / 500;  // Max value 0.2 because of range 0 - 20% reserved for previous phases
            currentpercentage = currentpercentage * 100;

            // Round in a simple way
            int roundedpercentage = Convert.ToInt32(currentpercentage);
            // The result is also capped at PGVM.ProgressPhaseMaximum, so the bar cannot pass the
            // current phase limit.
            if (roundedpercentage > PGVM.ProgressPhaseMaximum)
            {
                roundedpercentage = PGVM.ProgressPhaseMaximum;
            }

            PGVM.Progress = roundedpercentage;
        }
        #endregion

        #region ExecuteLicenseCheck, LicenseCheckCompleted
        /// <summary>
        /// Runs on the worker thread. It splits LicenseCheckParameters on ';' into parameter sets,
        /// runs LicenseCheck.exe once per set, and appends each output to m_LicenseCheckResult,
        /// which EvalLicenseCheck polls.
        /// </summary>
        public void ExecuteLicenseCheck(object sender, DoWorkEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteLicenseCheck");

            // License check start
            m_bLicenseCheckOK = false;
            m_bValidlicense = false;
            m_bDonglePresent = false;
            m_bDemolicense = false;

            m_bExecuteLCNow = false;

            LicenseCheckParametersList.Clear();
            // Split keeps empty entries, so "a;;b" yields three sets with an empty middle one. A
            // string without ';' becomes a single set.
            if (LicenseCheckParameters.Contains(';'))
            {
                string[] lcp = LicenseCheckParameters.Split(';');
                LicenseCheckParametersList = lcp.ToList();
            }
            else
            {
                LicenseCheckParametersList.Add(LicenseCheckParameters);
            }

            // This flag is raised only once the worker actually runs; LicenseCheckCompleted clears
            // it.
            m_bLicenseCheckRunning = true;

            string licensecheckinputstring;
            foreach (var lcp in LicenseCheckParametersList)
            {
                licensecheckinputstring = this.ExecuteProcessAndWaitForResult(@"\LicenseManager\LicenseCheck.exe", lcp);
                m_LicenseCheckResult.Add(licensecheckinputstring);
            }
        }
        /// <summary>
        /// Runs after the worker ends, even if it threw; the error is only logged. It then clears
        /// the running flag and raises a click on Next, so Next's Click handlers run as if the user
        /// had pressed it.
        /// </summary>
        private void LicenseCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: LicenseCheckCompleted");

            if (e.Error != null)
            {
                Engine.Log(LogLevel.Verbose, "IV: LicenseCheckCompleted was called with error: " + e.Error.Message);
            }

            LicenseCheckExecutionTab.IsSelected = true;
            LicenseCheckExecutionDescription.IsSelected = true;

            m_bLicenseCheckRunning = false;

            this.Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
        #endregion

        #region ExecuteLicenseManager, LicenseManagerCompleted
        /// <summary>
        /// Runs LicenseManager.exe with the installer language code and blocks this worker until
        /// ExecuteProcessAndWaitForResult returns. The running flag set here is what
        /// EvalLicenseManager waits on.
        /// </summary>
        public void ExecuteLicenseManager(object sender, DoWorkEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteLicenseManager");

            m_bLicenseManagerRunning = true;

            this.ExecuteProcessAndWaitForResult(@"\LicenseManager\LicenseManager.exe", "/culture=" + m_InstallerLanguageCode);
        }

        /// <summary>
        /// Clears the running flag before calling EvalLicenseManager, so its wait loop ends
        /// immediately and a license check is started next.
        /// </summary>
        private void LicenseManagerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: LicenseManagerCompleted");

            if (e.Error != null)
            {
                Engine.Log(LogLevel.Verbose, "IV: LicenseManagerCompleted was called with error: " + e.Error.Message);
            }

            m_bLicenseManagerRunning = false;

            EvalLicenseManager();
        }

        #endregion

        #region CheckCodeMeterRuntimeSetup
        /// <summary>
        /// Returns false only when the requested version is not reported as installed and the
        /// bundled setup file is absent. Otherwise it returns true, and nothing is launched here.
        /// </summary>
        public bool CheckCodeMeterRuntimeSetup(string codemeterversion)
        {
            // Start CMRTsetup in any way, also for case some version of CM Runtime SW already installed
            bool rb = true;

            // If no CodeMeter Runtime installation of codemeterversion is existing, then start installation, otherwise continue with next item
            if (!IsCodeMeterInstalled(codemeterversion))
            {
                // The setup path is the directory from GetRedistExecutablePath, with a trailing
                // backslash ensured, plus the relative Redist file name.
                string CmRuntimeInstall = TrailingBackslash(GetRedistExecutablePath("\\Redist\\CodeMeterRuntime64.exe")) + @"Redist\CodeMeterRuntime64.exe";
                if (!SCUtils.MyFileExists(CmRuntimeInstall))
                {
                    Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe not found");

                    // Return with error
                    return false;
                }
            }

            return rb;
        }
        #endregion

        #region ExecuteCodeMeterRuntime, CodeMeterRuntimeCompleted
        /// <summary>
        /// Worker body for the runtime setup. It waits for a running kill step, then reads the
        /// version of the bundled setup. It launches the setup when that version is not installed
        /// or the service is missing, then waits for the setup process to end.
        /// CodeMeterRuntimeCompleted runs afterwards.
        /// </summary>
        public void ExecuteCodeMeterRuntime(object sender, DoWorkEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterRuntime");
            m_bExecutingCodeMeterRuntime = true;

            int waited = 0;
            // Polls every second until the kill step clears its flag or MAXWAITFORCODEMETERKILL
            // milliseconds have passed.
            while (m_bExecutingKillCodeMeter && (waited < MAXWAITFORCODEMETERKILL))
            {
                Thread.Sleep(1000);
                waited += 1000;
            }

            // Check CodeMeterRuntime install status only for full install, not for uninstall
            if (!m_bUninstallmode)
            {
                string CmRuntimeInstall = TrailingBackslash(GetRedistExecutablePath("\\Redist\\CodeMeterRuntime64.exe")) + @"Redist\CodeMeterRuntime64.exe";
                if (SCUtils.MyFileExists(CmRuntimeInstall))
                {
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(CmRuntimeInstall);
                    string ncmfv = myFileVersionInfo.ProductVersion;
                    // Two versions are matched by substring anywhere in the product version. Any
                    // other version takes its first four characters, so "6.10.1234" gives "6.10".
                    // A version shorter than four characters throws, which ends the worker and
                    // reaches CodeMeterRuntimeCompleted as e.Error.
                    if (ncmfv.Contains("4.50"))
                    {
                        m_CodeMeterInstallerVersion = "4.50";
                    }
                    else if (ncmfv.Contains("5.20"))
                    {
                        m_CodeMeterInstallerVersion = "5.20";
                    }
                    else
                    {
                        m_CodeMeterInstallerVersion = ncmfv.Substring(0, 4);
                    }

                    Engine.Log(LogLevel.Verbose, "IV: CodeMeter Runtime version included in Setup: " + m_CodeMeterInstallerVersion);
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe not found");
                }

                Engine.Log(LogLevel.Verbose, "IV: Checking CodeMeterRuntime install status");
                // If the setup file is absent, m_CodeMeterInstallerVersion keeps whatever value it
                // had. The setup is launched when that version is not installed or no
                // CodeMeter.exe service is registered. The two inner checks only log.
                if ((!IsCodeMeterInstalled(m_CodeMeterInstallerVersion)) || (!SCUtils.CheckServiceInSCM("CodeMeter.exe")))
                {
                    if (IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime PrerequisiteInstallCondition true");
                    }

                    if (!SCUtils.CheckServiceInSCM("CodeMeter.exe"))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: No CodeMeter.exe service detected");
                    }

                    // A setup process that is already running is not started a second time; the
                    // exit wait below covers either case.
                    if (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe already running");
                    }
                    else
                    {
                        StartCodeMeterRuntimeSetup();
                        // Gives the launched process a moment to appear before the exit poll
                        // below, which ends at once if it finds no such process.
                        Thread.Sleep(1000);
                    }
                }
            }

            waited = 0;
            // Waits for the setup process to exit, for up to 91 one-second sleeps. This wait also
            // runs in uninstall mode.
            while (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && (waited < 90001))
            {
                Thread.Sleep(1000);
                waited += 1000;
            }

            if (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
            {
                Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe still running after 60 secs while trying to run Code");
            }

            Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterRuntime end");
        }

        /// <summary>
        /// Waits for a running kill step and removes earlier runtime installs when the process has
        /// administrator rights. It then moves an existing temp log aside and launches the bundled
        /// setup.
        /// </summary>
        private void StartCodeMeterRuntimeSetup()
        {
            Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterRuntimeSetup");

            int waited = 0;
            while (m_bExecutingKillCodeMeter && (waited < MAXWAITFORCODEMETERKILL))
            {
                Thread.Sleep(1000);
                waited += 1000;
            }

            Engine.Log(LogLevel.Verbose, "IV: Removing all previous CodeMeter versions");
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            bool isadmin = principal.IsInRole(WindowsBuiltInRole.Administrator);

            int cmremoved;
            // Without administrator rights the removal is skipped, and the setup starts over
            // whatever is installed.
            if (isadmin)
            {
                cmremoved = SPM.RemoveCodeMeter(true);
                Engine.Log(LogLevel.Verbose, "IV: Deleted CodeMeterRuntime items: " + cmremoved);
            }

            DateTime thisday = DateTime.Now;

            // An existing dotNetInstallerLog.txt in %temp% is renamed with a yyyyMMddHHmmss stamp,
            // so the new setup log starts in a fresh file. File.Move throws if a file with the
            // stamped name already exists.
            if (SCUtils.MyFileExists(System.Environment.GetEnvironmentVariable("temp") + @"\" + "dotNetInstallerLog.txt"))
            {
                System.IO.File.Move(@"" + System.Environment.GetEnvironmentVariable("temp") + @"\dotNetInstallerLog.txt", System.Environment.GetEnvironmentVariable("temp") + @"\dotNetInstallerLog_before_" + thisday.ToString("yyyyMMddHHmmss") + ".txt");
            }

            string CmRuntimeInstall = TrailingBackslash(GetRedistExecutablePath("\\Redist\\CodeMeterRuntime64.exe")) + @"Redist\CodeMeterRuntime64.exe";
            // The caller then polls for CodeMeterRuntime64.exe to end instead of relying on this
            // call to wait.
            this.ExecuteProcessInstantly(CmRuntimeInstall, "/q /Log /ComponentArgs \"*\":\"/qn\"");
        }

        /// <summary>
        /// Records whether the expected version now reports as installed, which lets
        /// ExecuteCodeMeterInstalledCheck skip its wait. It then pauses two seconds and runs
        /// StartCodeMeterService.
        /// </summary>
        private void CodeMeterRuntimeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntimeCompleted");

            if (e.Error != null)
            {
                Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntimeCompleted was called with error: " + e.Error.Message);
            }

            m_bCodeMeterInstallCompleted = IsCodeMeterInstalled(m_CodeMeterInstallerVersion);

            Thread.Sleep(2000);

            StartCodeMeterService();
        }
        #endregion

        #region ExecuteCodeMeterInstalledCheck, ExecuteCodeMeterInstalledCheckCompleted
        /// <summary>
        /// Clears m_bExecutingCodeMeterRuntime so that BackgroundStart accepts a new runtime setup
        /// request. It then waits up to 91 one-second sleeps until the install is flagged complete
        /// or reported installed, and tries to start the service.
        /// </summary>
        public void ExecuteCodeMeterInstalledCheck(object sender, DoWorkEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterInstalledCheck");
            m_bExecutingCodeMeterRuntime = false;

            int CMWaitCounter = 0;
            while ((!m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion)) && (CMWaitCounter < 90010))
            {
                Thread.Sleep(1000);
                CMWaitCounter += 1000;
            }

            StartCodeMeterService();
        }

        private void ExecuteCodeMeterInstalledCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterInstalledCheckCompleted");

            if (e.Error != null)
            {
                Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterInstalledCheckCompleted was called with error: " + e.Error.Message);
            }

            // Uninstall mode not included
            m_bCheckCodeMeterNow = false;

            // Dispatcher.Invoke runs the click on the window's UI thread and blocks this handler
            // until the click returns.
            this.Dispatcher.Invoke((Action)(() =>
            {
                this.Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }));
        }
        #endregion

        #region ExecuteKillCodeMeter, ExecuteKillCodeMeterCompleted
        /// <summary>
        /// Raises m_bExecutingKillCodeMeter, which the setup and service-start steps wait on. It
        /// terminates the server and control center processes if present, then pauses three
        /// seconds. Exceptions are logged and swallowed, so the completed handler sees no error and
        /// still clears the flag.
        /// </summary>
        public void ExecuteKillCodeMeter(object sender, DoWorkEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteKillCodeMeter");
            m_bExecutingKillCodeMeter = true;

            try
            {
                if (SCUtils.IsProcessOpen("CodeMeter.exe"))
                {
                    Engine.Log(LogLevel.Verbose, "IV: Terminating CodeMeter process");
                    if (!SCUtils.KillProcess("CodeMeter.exe"))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Could not terminate CodeMeter.exe");
                    }
                }

                if (SCUtils.IsProcessOpen("CodeMeterCC.exe"))
                {
                    Engine.Log(LogLevel.Verbose, "IV: Terminating CodeMeterCC process");
                    if (!SCUtils.KillProcess("CodeMeterCC.exe"))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Could not terminate CodeMeterCC.exe");
                    }
                }

                Thread.Sleep(3000);
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception while trying to kill CodeMeter processes");
                Engine.Log(LogLevel.Verbose, "IV: Exception: " + ex.Message);
            }
        }

        private void ExecuteKillCodeMeterCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteKillCodeMeterCompleted");
            m_bExecutingKillCodeMeter = false;

            if (e.Error != null)
            {
                Engine.Log(LogLevel.Verbose, "IV: ExecuteKillCodeMeterCompleted was called with error: " + e.Error.Message);
            }
        }
        #endregion

        #region ExecuteStartCodeMeter, ExecuteStartCodeMeterCompleted
        /// <summary>
        /// Worker body that only runs StartCodeMeterService; its completed handler just logs.
        /// </summary>
        public void ExecuteStartCodeMeter(object sender, DoWorkEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteStartCodeMeter");

            StartCodeMeterService();
        }

        private void ExecuteStartCodeMeterCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "IV: ExecuteStartCodeMeterCompleted");

            if (e.Error != null)
            {
                Engine.Log(LogLevel.Verbose, "IV: ExecuteStartCodeMeterCompleted was called with error: " + e.Error.Message);
            }
        }

        /// <summary>
        /// Called from several workers. m_bStartCodeMeterServiceExecuting makes a call that arrives
        /// while another is running return at once, and each later return clears the flag. The
        /// method returns early when the control center is already running or in uninstall mode.
        /// </summary>
        private void StartCodeMeterService()
        {
            if (m_bStartCodeMeterServiceExecuting)
            {
                Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService already executing");
                return;
            }

            m_bStartCodeMeterServiceExecuting = true;

            if (SCUtils.IsProcessOpen("CodeMeterCC.exe"))
            {
                Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeterCC.exe already running");
                m_bStartCodeMeterServiceExecuting = false;
                return;
            }

            Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService before wait");

            if (m_bUninstallmode)
            {
                Engine.Log(LogLevel.Verbose, "IV: Uninstall mode, no CodeMeter start");
                m_bStartCodeMeterServiceExecuting = false;
                return;
            }

            int waited = 0;
            // Waits while the setup process runs or a kill step is active, for up to 91 one-second
            // sleeps, so the service is not started during an install.
            while ((SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") || m_bExecutingKillCodeMeter) && (waited < 90010))
            {
                Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeterRuntime64.exe still running");
                Thread.Sleep(1000);
                waited += 1000;
            }

            // The registration check only logs; the start attempt below runs either way.
            if (SCUtils.CheckServiceInSCM("CodeMeter.exe"))
            {
                Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe service exists in SCM");
            }
            else
            {
                Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe service not in SCM");
            }

            if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
            {
                Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe process not running");
                if (!SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
                {
                    Engine.Log(LogLevel.Verbose, "IV: Starting CodeMeter service");
                    // No start is attempted while the setup process is still running. After a
                    // start, the process is polled up to six times, about six seconds.
                    bool cmss = SCUtils.StartService("CodeMeter.exe");
                    Engine.Log(LogLevel.Verbose, "IV: StartService returned: " + cmss);

                    waited = 0;
                    while ((!SCUtils.IsProcessOpen("CodeMeter.exe")) && (waited < 5010))
                    {
                        Thread.Sleep(1000);
                        waited += 1000;
                    }

                    if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe service was not started");
                    }
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeterRuntime64 is still running");
                }

                if (SCUtils.IsProcessOpen("CodeMeter.exe"))
                {
                    Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is running now");
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is still not running");
                }
            }
            else
            {
                Engine.Log(LogLevel.Verbose, "IV: CodeMeter.exe is running already");
            }

            if (!SCUtils.IsProcessOpen("CodeMeterCC.exe"))
            {
                Engine.Log(LogLevel.Verbose, "IV: Starting CodeMeter Control Center");
                // The control center is looked up under ProgramFiles86. It is launched only when
                // the file exists and the server process is running after up to six more seconds
                // of polling plus a fixed two-second pause.
                string ccmExecutable = TrailingBackslash(ProgramFiles86) + @"CodeMeter\Runtime\bin\CodeMeterCC.exe";
                if (SCUtils.MyFileExists(ccmExecutable))
                {
                    waited = 0;
                    while ((!SCUtils.IsProcessOpen("CodeMeter.exe")) && (waited < 5010))
                    {
                        Thread.Sleep(1000);
                        waited += 1000;
                    }

                    Thread.Sleep(2000);

                    if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is still not running before CodeMeterCC.exe start");
                    }
                    else
                    {
                        Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is running, starting CodeMeterCC.exe");
                        this.ExecuteProcessInstantly(ccmExecutable, string.Empty);
                    }
                }
            }

            Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService end");
            // The flag is cleared last, so a concurrent caller is refused for the whole run.
            m_bStartCodeMeterServiceExecuting = false;

        }
        #endregion

        #endregion
        #endregion
    }
}
