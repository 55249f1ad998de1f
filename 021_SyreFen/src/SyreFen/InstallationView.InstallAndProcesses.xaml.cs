/*
 * Runs the install phase of a bootstrapper window and provides helpers that start external
 * processes. StartInstall passes folder and feature values to the engine as string variables, then
 * runs the install command and apply. FinalizeInstall later records that install is complete,
 * removes bundle registration entries according to the web, patch and uninstall flags, and adds
 * firewall exceptions after a successful apply. Next_Click moves the wizard between tabs using
 * flags it shares with the rest of the class. The Execute* helpers start executables directly or
 * through cmd, and resolve relative names with GetRedistExecutablePath.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls; 
using System.IO;
using System.Threading;
using System.Linq;
using System.ServiceProcess;
using System.Management;
using System.ComponentModel;

namespace SyreFen
{
    public partial class InstallationView : Window 
    {
        #region Bootstrapper start

        /// <summary>
        /// Sets every engine string variable first and only then runs the install command and
        /// StartApply, so the values are in place before apply begins. Folder values go through
        /// TrailingBackslash so that the engine receives each directory ending in a backslash.
        /// </summary>
        private void StartInstall()
        {
            BootstrapperApp.AddStringVariable("UNINSTALLSTRING", BootstrapperApp.InstallerDirectory);
            BootstrapperApp.AddStringVariable("APP_LANGUAGE", m_AppLanguageCode);
            BootstrapperApp.AddStringVariable("INSTALLDIR", TrailingBackslash(m_InstallRoot));
            BootstrapperApp.AddStringVariable("PROGRAMFILESDIR", TrailingBackslash(m_InstallDir));
            BootstrapperApp.AddStringVariable("LICENSEMANAGERDIR", TrailingBackslash(m_LicenseManagerDir));
            BootstrapperApp.AddStringVariable("SERVICEDIR", TrailingBackslash(m_ServiceDir));
            BootstrapperApp.AddStringVariable("DATADIR", TrailingBackslash(m_DataDir));
            BootstrapperApp.AddStringVariable("TLIBBIODIR", TrailingBackslash(m_TLibBioDir));
            BootstrapperApp.AddStringVariable("CAMDATADIR", TrailingBackslash(m_CAMdataDir));
            BootstrapperApp.AddStringVariable("COMMONDATADIR", TrailingBackslash(m_CommonDataDir));

            // Builds the connect-center folder from the 64-bit program files folder and the short
            // company name. For example, "C:\Program Files" and "X" give "C:\Program Files\X\".
            string connectcenterdir = TrailingBackslash(ProgramFiles64) + ShortCompanyName + "\\";
            BootstrapperApp.AddStringVariable("CONNECTCENTERDIR", connectcenterdir);

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AppLanguageCode: " + m_AppLanguageCode);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AppRegionCode: " + m_AppRegionCode);

            // ToUpper makes the product-name match case-insensitive. Exactly one of the two
            // feature names is stored in CONNECTCENTERFEATURE.
            if (AppProductName.ToUpper().Contains("INLAB"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using inLab color feature in EvvovikConnectCenter");
                BootstrapperApp.AddStringVariable("CONNECTCENTERFEATURE", "EvvovikConnectCenterFeatureInLabColor");
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using default CEREC color feature in EvvovikConnectCenter");
                BootstrapperApp.AddStringVariable("CONNECTCENTERFEATURE", "EvvovikConnectCenterFeatureCERECColor");
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install before InstallCommand");
            IVM.InstallCommand.Execute(null);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install before StartApply");
            IVM.StartApply();
        }

        /// <summary>
        /// Sets the completion flag before any cleanup, so it is set even when apply failed.
        /// Firewall exceptions are added only when appliedsuccessfully is true.
        /// </summary>
        private void FinalizeInstall(bool appliedsuccessfully)
        {
            m_bInstallCompleted = true;            

            // In web or patch mode, the entries for this bundle are removed once.
            // RemoveThisBAEntries sets m_bRemoveThisBAEntriesDone, so a later call takes the else
            // branch and runs the general exit cleanup instead.
            if ((m_bWebInstaller || m_bPatchMode) && !m_bRemoveThisBAEntriesDone)
                RemoveThisBAEntries();
            else
                RemoveUnnededBAEntriesOnExit();
            
            if (appliedsuccessfully)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install finished successfully");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Restart required: " + IVM.IsRestartRequired.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install canceled: " + m_bInstallCanceled.ToString());
                AddFirewallExceptions();
            }
        }

        /// <summary>
        /// Has three outcomes. Uninstall without patch mode deletes bundle entries and caches only
        /// when the product has gone. Patch mode outside uninstall deletes the patch and product
        /// entries, caches and dependencies. Every other combination, including uninstall in patch
        /// mode, does nothing.
        /// </summary>
        private void RemoveUnnededBAEntriesOnExit()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveUnnededBAEntriesOnExit");
            if (m_bUninstallmode)
            {
                if (!m_bPatchMode)
                {
                    //check if product uninstall regkey still exists
                    if (!EvvovikProductManager.RegkeyExists("HKLM", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + ProductCode) || 
                        !EvvovikProductManager.RegvalueExists("HKLM", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + ProductCode, "InstallLocation", string.Empty))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No product regkey exists, deleting BAUninstall items");
                        // Each cleanup path clears IgnoreUninstallCode before calling the delete
                        // methods.
                        SPM.IgnoreUninstallCode = string.Empty;
                        SPM.DeleteBAUninstallEntries(BundleUniqueID, string.Empty, BundleUpgradeCode);
                        SPM.DeletePackageCache(BAUninstallCode);
                        SPM.DeletePackageCache(ProductCode);
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Product uninstall regkey exists");
                        return;
                    }
                }
            }
            else if (m_bPatchMode)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Delete patch BAUninstall and ProductCode items");
                SPM.IgnoreUninstallCode = string.Empty;
                SPM.DeleteBAUninstallEntry(BAUninstallCode);
                SPM.DeletePackageCache(BAUninstallCode);
                SPM.DeleteDependencies(BAUninstallCode);
                SPM.DeleteBAUninstallEntry(ProductCode);
                SPM.DeletePackageCache(ProductCode);
                SPM.DeleteDependencies(ProductCode);
            }
        }

        /// <summary>
        /// Deletes the uninstall entries, package cache and product dependents for this bundle. It
        /// then sets the done flag that FinalizeInstall checks to avoid a second run.
        /// </summary>
        private void RemoveThisBAEntries()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveThisBAEntries");
            SPM.IgnoreUninstallCode = string.Empty;
            SPM.DeleteBAUninstallEntries(BundleUniqueID, BAUninstallCode, BundleUpgradeCode);
            SPM.DeletePackageCache(BAUninstallCode);
            SPM.DeleteProductDependentsBA(ProductCode, BAUninstallCode);
            m_bRemoveThisBAEntriesDone = true;
        }

        /// <summary>
        /// The checks run in a fixed order and the first one that matches wins and returns. The
        /// order matters because several tabs match more than one condition. For example,
        /// LicenseCheckResultTab with m_bRunLicenseCheck false is caught by the skip branch before
        /// the license-OK branch is tested. If nothing matches, the final lines simply advance to
        /// the next tab.
        /// </summary>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            //Skip license check
            if (LicenseCheckTab.IsSelected && !m_bRunLicenseCheck)
            {
                // When the license check is turned off, all license flags are forced to true so
                // that later steps treat the license as valid.
                m_bValidlicense = true;
                m_bDonglePresent = true;
                m_bDemolicense = true;
                m_bExecuteLCNow = false;
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }

            //Skip license check result
            if (LicenseCheckResultTab.IsSelected && !m_bRunLicenseCheck)
            {
                m_bValidlicense = true;
                m_bDonglePresent = true;
                m_bDemolicense = true;
                m_bExecuteLCNow = false;
                m_bExecuteLMNow = false;
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }

            //Go to install
            if (LicenseCheckResultTab.IsSelected && m_bLicenseCheckOK)
            {
                InstallTab.IsSelected = true;
                InstallDescription.IsSelected = true;
                MainMenuLoop();
                return;
            }

            //Continue without dongle
            if (LicenseCheckResultTab.IsSelected && !m_bValidlicense && m_bDonglePresent && m_bDemolicense && m_bInstallDemoOption)
            {
                // This applies only when the license is not valid, a dongle is present, the
                // license is a demo and the demo-install option is enabled.
                m_bValidlicense = true; //allow user to bypass and continue installing anyway
                m_bExecuteLCNow = false;
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }

            //Execute license check
            if (m_bExecuteLCNow && m_bRunLicenseCheck)
            {
                // Clears the previous result and disables and dims Next before starting the
                // background check, so Next cannot be pressed again while the check is running.
                m_LicenseCheckResult.Clear();
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                m_bExecuteLCNow = false;
                LicenseCheckExecutionTab.IsSelected = true;
                LicenseCheckExecutionDescription.IsSelected = true;                

                BackgroundStart("LicenseCheck");
                return;
            }

            //Execute license manager
            if (LicenseCheckResultTab.IsSelected && m_bExecuteLMNow)
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                m_bExecuteLMNow = false;
                LicenseManagerExecutionTab.IsSelected = true;
                LicenseManagerExecutionDescription.IsSelected = true;
                // Turns off Topmost so that other windows, such as the license manager started in
                // the background, can appear in front of the installer.
                Topmost = false;

                BackgroundStart("LicenseManager");
                return;
            }

            //stay in install tab
            if (InstallTab.IsSelected && m_bRemovePreviousInstallComplete && !m_bFinalCleanupComplete)
            {
                // While the old installation has been removed but final cleanup has not finished,
                // Next keeps the user on the install tab.
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }


            //Patch and update mode selects region if selection to during detection is not done
            if (DetectionTab.IsSelected && string.IsNullOrEmpty(m_AppRegion))
            {
                // Only patch and update mode are sent to region selection when detection left the
                // region empty. Other modes fall through to the next checks.
                if (m_bPatchMode || m_bUpdateMode)
                {
                    SelectRegionTab.IsSelected = true;
                    MainMenuLoop();
                    return;
                }
            }
            
            // After region selection the wizard goes straight to the license agreement with Next
            // disabled. MainMenuLoop is not called on this path.
            if (SelectRegionTab.IsSelected)
            {
                LicenseAgreementTab.IsSelected = true;
                LicenseDescription.IsSelected = true;
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                return;
            }

            // The menu and description lists are advanced together, so their indexes must stay
            // aligned, one description per menu entry.
            MainMenu.SelectedIndex += 1;
            Description.SelectedIndex += 1;
            MainMenuLoop();
        }

        /// <summary>
        /// Returns true once the dialog has been shown, whether the user accepts or declines the
        /// reboot. Returns false only when an exception occurs. In every case the model is marked
        /// canceled and the window is closed.
        /// </summary>
        private bool ShowRebootNecessaryGMB()
        {
            try
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Showing RebootNecessary dialog");
                GenericMessageBox msg = new GenericMessageBox(LanguageManager.ResolveText("RebootNecessary"), MessageTypes.WarningMessage, ButtonTypes.YesQuit, AppProductName);
                msg.Owner = this;
                msg.ShowDialog();
                bool ret = msg.bButton1_Clicked;
                if (ret)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: User selected to reboot system");
                    if (!TrailingBackslash(Directory.GetCurrentDirectory()).ToUpper().Contains(Path.GetTempPath().ToUpper()))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Adding Setup.exe to RunOnce");
                        EvvovikProductManager.AddRegkeyEntry("HKCU", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce", AppProductName, TrailingBackslash(Directory.GetCurrentDirectory()) + "Setup.exe");
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Not adding RunOnce regentry for tempfolder");
                    }

                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Reboot with: shutdown /t 0 /r /d P:4:2 /c \"" + LanguageManager.ResolveText("RebootInfo") + "\"");
                    // Calls ExecuteCommandSync without waiting for a result. Because the command
                    // starts with SHUTDOWN, that method does not require the file to be found in
                    // the payload folders.
                    ExecuteCommandSync("shutdown", "/t 0 /r /d P:4:2 /c \"" + LanguageManager.ResolveText("RebootInfo") + "\"", false);
                }
                RootViewModel model = (RootViewModel)this.DataContext;
                model.Canceled = true;
                IVM.CloseCommand.Execute(null);
                return true;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to show CodeMeter reboot dialog");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                RootViewModel model = (RootViewModel)this.DataContext;
                model.Canceled = true;
                IVM.CloseCommand.Execute(null);
            }
            return false;
        }

        /// <summary>
        /// Shows a warning with only an OK button. An exception is only logged, so the caller
        /// carries on either way.
        /// </summary>
        private void ShowNotClosingGMB()
        {
            try
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Showing NotClosing dialog");
                GenericMessageBox msg = new GenericMessageBox(LanguageManager.ResolveText("NotClosing"), MessageTypes.WarningMessage, ButtonTypes.OK, AppProductName);
                msg.Owner = this;
                msg.ShowDialog();
                bool ret = msg.bButton1_Clicked;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to show NotClosing dialog");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Returns the process's standard output when waitforresult is true, and an empty string
        /// otherwise. Returns "Error -1" when the file cannot be found and "Error -2" when starting
        /// the process throws. With internalfolder set, the command is resolved against the
        /// payload, assembly and startup folders. Without it, the command must already be a path to
        /// an existing file.
        /// </summary>
        public string ExecuteProcess(string command, string clparameter, bool internalfolder, bool waitforresult)
        {
            string returnString = string.Empty;

            string redistpath = string.Empty;
            string finalpath = string.Empty;

            if (internalfolder)
            {
                redistpath = GetRedistExecutablePath(command); //get dir for command
                if (string.IsNullOrEmpty(redistpath))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcess file not found: " + command);
                    return "Error -1";
                }
                // GetRedistExecutablePath returns a folder that ends in a backslash. Dropping one
                // leading backslash avoids a doubled separator: "C:\Setup\" with "\tool.exe" gives
                // "C:\Setup\tool.exe".
                if (command.StartsWith("\\"))
                    command = command.Substring(1); //remove \ from command, because executablepath already ends with backslash
                finalpath = redistpath + command;
            }
            else
            {
                //do not use GetRedistExecutablePath for command, just check if it's a valid path
                if (!SCUtils.MyFileExists(command))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcess file not found: " + command);
                    return "Error -1";
                }
                finalpath = command;
            }

            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(finalpath);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + finalpath);
                startInfo.RedirectStandardOutput = waitforresult;
                startInfo.UseShellExecute = false;
                // External commands have no redist folder, so they run with the Windows system32
                // folder as their working directory.
                if (string.IsNullOrEmpty(redistpath))
                    redistpath = TrailingBackslash(Environment.GetEnvironmentVariable("windir")) + "system32\\";
                startInfo.WorkingDirectory = redistpath;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process fileopener = new Process();
                fileopener.StartInfo = startInfo;
                fileopener.Start();
                // Standard output is redirected only when waiting for the result. ReadToEnd then
                // blocks until the process closes its output.
                if (waitforresult)
                    returnString = fileopener.StandardOutput.ReadToEnd();
                return returnString;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteProcess: " + finalpath);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                return "Error -2";
            }
        }
        
        /// <summary>
        /// Runs the command through "cmd /c" and returns its output, or an empty string when not
        /// waiting, when the file is not found, or on an exception. Commands starting with SHUTDOWN
        /// or NET bypass the folder lookup. For example, "shutdown" is not found in any folder,
        /// redistpath stays empty, and the arguments become "/c shutdown" followed by the
        /// parameters.
        /// </summary>
        public string ExecuteCommandSync(string command, string clparameter, bool waitforresult)
        {
            string returnString = string.Empty;
            string args = string.Empty;
            string redistpath = string.Empty;
            bool checkRedistPath = true;
            try
            {
                if (command.ToUpper().StartsWith("SHUTDOWN") || command.ToUpper().StartsWith("NET") || command.ToUpper().StartsWith("NETSH"))
                {
                    //cmd should not use TrailingBackslash, so check here and change args format
                    checkRedistPath = false;
                }

                if (!SCUtils.MyFileExists(command)) //get dir for command
                {
                    redistpath = GetRedistExecutablePath(command);
                    if (string.IsNullOrEmpty(redistpath))
                    {
                        if (checkRedistPath)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCommandSync file not found: " + command);
                            return returnString;
                        }
                    }

                    if (command.StartsWith("\\"))
                        command = command.Substring(1); //remove \ from command, because executablepath already ends with backslash

                    // With "C:\Setup\" and "tool.exe", the arguments become "/c C:\Setup\tool.exe
                    // -x".
                    args = "/c " + redistpath + command + " " + clparameter;
                    // When the path contains a space, it is quoted, and the whole command line
                    // after /c is wrapped in an extra pair of quotes. cmd strips the outer pair,
                    // which leaves the quoted path intact. For example, "C:\My Setup\" gives: /c
                    // ""C:\My Setup\tool.exe" -x".
                    if (checkRedistPath && (command.Contains(" ") || redistpath.Contains(" ")))
                    {
                        //quotate path on both if exe-name has whitespace
                        args = "/c \"\"" + redistpath + command + "\" " + clparameter + "\"";
                    }
                }
                else //full path
                {
                    // The command is a full path that exists, so its own folder becomes the
                    // working directory and the path is always quoted.
                    redistpath = Path.GetDirectoryName(command);
                    args = "/c \"" + command + "\" " + clparameter;
                }

                ProcessStartInfo procStartInfo = new ProcessStartInfo("cmd", args);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: cmd " + args);
                procStartInfo.RedirectStandardOutput = waitforresult;
                procStartInfo.UseShellExecute = false;
                // A network or UNC folder is not used as the working directory. An empty folder is
                // also replaced, and both fall back to the Windows system32 folder.
                if (string.IsNullOrEmpty(redistpath) || IsUNCPath(redistpath))
                    redistpath = TrailingBackslash(Environment.GetEnvironmentVariable("windir")) + "system32\\";
                procStartInfo.WorkingDirectory = redistpath;
                procStartInfo.CreateNoWindow = true;
                procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = new Process();
                process.StartInfo = procStartInfo;
                process.Start();
                if (waitforresult)
                    returnString = process.StandardOutput.ReadToEnd();
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteCommandSync: " + args);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return returnString;
        }

        /// <summary>
        /// Resolves the command only through GetRedistExecutablePath, always quotes the resolved
        /// path, then blocks until cmd exits and returns cmd's exit code. Returns -1 when the file
        /// is not found or when starting or waiting throws.
        /// </summary>
        public int ExecuteCommandAndWaitForResult(string command, string clparameter)
            {
            string args = string.Empty;
            string redistpath = string.Empty;

            redistpath = GetRedistExecutablePath(command); //get dir for command
            if (string.IsNullOrEmpty(redistpath))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCommandAndWaitForResult file not found: " + command);
                return -1;
            }

            if (command.StartsWith("\\"))
                command = command.Substring(1); //remove \ from command, because executablepath already ends with backslash
            args = "/c \"" + redistpath + command + "\" " + clparameter;
            
            try
            {
                ProcessStartInfo procStartInfo = new ProcessStartInfo("cmd", args);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: cmd " + args);
                procStartInfo.RedirectStandardOutput = false;
                procStartInfo.UseShellExecute = false;
                procStartInfo.WorkingDirectory = redistpath;
                procStartInfo.CreateNoWindow = true;
                Process process = new Process();
                process.StartInfo = procStartInfo;
                process.Start();
                process.WaitForExit();
                return process.ExitCode;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteCommandAndWaitForResult: " + args);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// Starts an existing executable directly and returns at once, without waiting for it and
        /// without reading its output.
        /// </summary>
        public void ExecuteProcessInstantly(string command, string clparameter)
        {
            if (!SCUtils.MyFileExists(command))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcessInstantly command does not exist: " + command);
                return;
            }
            
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + command + " " + clparameter);
                startInfo.Arguments = clparameter;
                startInfo.RedirectStandardOutput = false;
                startInfo.UseShellExecute = false;
                // The parent of the path is the folder that holds the executable. For example,
                // "C:\Tools\a.exe" gives the working directory "C:\Tools".
                DirectoryInfo dir = new DirectoryInfo(command);
                startInfo.WorkingDirectory = dir.Parent.FullName;
                Process fileopener = new Process();
                fileopener.StartInfo = startInfo;
                fileopener.Start();
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteProcessInstantly: " + command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }        

        /// <summary>
        /// A command that starts with a backslash is first resolved against the payload, assembly
        /// and startup folders. If no folder is found, the command is left unchanged and the
        /// existence check that follows decides. Output is always redirected, and the method
        /// returns everything the process writes, or an empty string on failure.
        /// </summary>
        public string ExecuteProcessAndWaitForResult(string command, string clparameter)
        {
            string returnString = string.Empty;

            string internalPath = string.Empty;
            //check if InstallDir is needed
            if (command[0] == '\\')
            {
                internalPath = GetRedistExecutablePath(command);
                if (!string.IsNullOrEmpty(internalPath))
                    command = internalPath + command.Substring(1, command.Length - 1);
            }

            if (!SCUtils.MyFileExists(command))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcessAndWaitForResult executable does not exist: " + command);
                return returnString;
            }

            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + command + " " + clparameter);
                startInfo.Arguments = clparameter;
                startInfo.RedirectStandardOutput = true;
                startInfo.UseShellExecute = false;
                DirectoryInfo dir = new DirectoryInfo(command);
                startInfo.WorkingDirectory = dir.Parent.FullName;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process fileopener = new Process();
                fileopener.StartInfo = startInfo;
                fileopener.Start();
                returnString = fileopener.StandardOutput.ReadToEnd();
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteProcessInstantly: " + command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return returnString;
        }

        /// <summary>
        /// A path counts as UNC when its root starts with two backslashes, for example
        /// "\\server\share\x". It also counts when its drive letter maps to a network drive. A
        /// local drive such as "C:\x" returns false.
        /// </summary>
        public static bool IsUNCPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            String pathRoot = Path.GetPathRoot(path);

            if (pathRoot.StartsWith(@"\\"))
                return true;

            DriveInfo pathDrive = new DriveInfo(pathRoot);

            if (pathDrive.DriveType == DriveType.Network)
                return true;

            return false;
        }
        /// <summary>
        /// Returns true as soon as the runtime install has completed or IsCodeMeterInstalled
        /// reports it. Otherwise it polls once per second on the calling thread. When the runtime
        /// is still missing, the user sees an error dialog. If the dialog's first button is not
        /// clicked, the window closes and the method returns false. If it is clicked, the runtime
        /// installer is started again and the loop repeats.
        /// </summary>
        private bool WaitForCodeMeterRuntimeInstalled()
        {
            //If CodeMeter wasn't installed, show error dialog, quit -> close.
            //NOTE: It doesn't check for service running, because CodeMeterRuntime64 installer does not report codemeter viable to installation until it has been reboot.
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WaitForCodeMeterRuntimeInstalled");

            if (m_bCodeMeterInstallCompleted || IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                return true;

            int waittimer = 0;
            bool quit = true;
            while (!m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion) && quit != false)
            {
                // Both wait loops share waittimer within one pass. For example, if the installer
                // process stays open for 30 seconds, the second loop can poll until the combined
                // count passes 90000, about 61 more seconds.
                waittimer = 0;
                //our tickcounter cannot be trusted if user has taken a lot of time, so use processinfo check for 90 seconds
                while (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && waittimer <= 90000)
                {
                    Thread.Sleep(1000);
                    waittimer += 1000;
                }

                // This second wait runs only after m_bCheckCodeMeterNow has been set by an earlier
                // retry. On the first pass it is skipped unless that flag was already set
                // elsewhere.
                while (m_bCheckCodeMeterNow && !m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion) && quit && waittimer <= 90000)
                {
                    Thread.Sleep(1000);
                    waittimer += 1000;
                }

                //installer is not running: user has possibly cancelled uninstall or there is another reason to prevent installation. Give another try.
                if (!m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                {
                    GenericMessageBox msg = new GenericMessageBox(LanguageManager.ResolveText("CodeMeterFailure"), MessageTypes.ErrorMessage, ButtonTypes.Quit, AppProductName);
                    msg.Owner = this;
                    msg.ShowDialog();
                    quit = msg.bButton1_Clicked;
                    if (!quit)
                    {
                        RootViewModel model = (RootViewModel)this.DataContext;
                        model.Canceled = true;
                        IVM.CloseCommand.Execute(null);
                        return false;
                    }

                    //start up codemeter again
                    if (!SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && !m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                    {
                        BackgroundStart("CodeMeterRuntime64");
                        //extra: check every second during the next try to make dialog more responsive
                        m_bCheckCodeMeterNow = true;
                    }
                }
                else
                {
                    //no need to check anymore
                    m_bCheckCodeMeterNow = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first of the payload folder, assembly folder and startup folder that
        /// contains the file, with a trailing backslash. Returns an empty string when none of them
        /// contains it or when the name is empty.
        /// </summary>
        private string GetRedistExecutablePath(string exename)
        {
            string currentdir = string.Empty;
            string startuppath = TrailingBackslash(System.Windows.Forms.Application.StartupPath);

            if (string.IsNullOrEmpty(exename))
                return string.Empty;
            //Remove starting backslashes from exename (example returned value from bootstrappercore) and escape possible filename prefix from uncompressed payloads
            while (exename[0] == '\\' && exename.Length > 1)
                exename = exename.Substring(1);

            //prepare for full path here, to avoid unnecessary logs for externals
            if (SCUtils.MyFileExists(TrailingBackslash(BootstrapperApp.PayloadDirectory) + exename)) //check payloaddir first when debugging, because installer still adds the current folder to the payload before extracting it.
                currentdir = BootstrapperApp.PayloadDirectory;
            else if (SCUtils.MyFileExists(TrailingBackslash(BootstrapperApp.AssemblyDirectory) + exename))
                currentdir = BootstrapperApp.AssemblyDirectory;
            else if (SCUtils.MyFileExists(startuppath + exename))
                currentdir = startuppath;
            else
            {
                return string.Empty;
            }

            return TrailingBackslash(currentdir);
        }
    }
}
