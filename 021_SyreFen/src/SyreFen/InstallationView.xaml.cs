/*
 * Drives the installer window step by step: MainMenuLoop reads which tab is selected, sets up that
 * step's controls, and then waits for the user, moves to another tab, starts background work or
 * hands control to the bootstrapper engine. Each tab is tested by its own if, in source order, so
 * a block that selects a later tab lets that later block run in the same call. Moving back to an
 * earlier tab needs another pass, which the code starts by raising Next's Click event. The
 * m_Detected* paths and m_b* flags are shared by every step: detection and version policy pick the
 * install root and the replace choice, the license and runtime checks lead to the install tab, and
 * the uninstall tabs delete the chosen folders, back up and restore the CADCAM folder, and start
 * the engine's uninstall. In silent mode the interactive steps are skipped, and a blocking
 * condition ends the run through CloseScreenClick with a negative result code.
 */
using Microsoft.VisualBasic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Media.Animation;

namespace SyreFen
{
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Called on each navigation after the caller has set the target tab's IsSelected. A return
        /// inside a block ends the whole pass, so no later block is examined. Without a return,
        /// control falls through to the later ifs, and any of them whose tab is now selected also
        /// runs.
        /// </summary>
        private void MainMenuLoop()
        {
            //----------------------------------------------------------
            //Main navigation logic: Execute a step navigation according to WhichTab.IsSelected
            //----------------------------------------------------------
            if (InstallLanguageTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallLanguageTab");
                BringBAWindowToFront();
                // A CodeMeter service start that was put off earlier is started here on a
                // background worker under the key "StartCodeMeter". This happens every time this
                // tab is shown while the flag is still set.
                if (m_DelayStartCodeMeterService == true)
                {
                    BackgroundStart("StartCodeMeter");
                }
                // Silent mode selects InstallTab, and because that block comes later in this
                // method it runs in the same pass. Welcome, detection, configuration and all
                // license steps are skipped.
                if (BootstrapperApp.IsSilentMode == true)
                {
                    //Go straight to InstallTab if called in silent mode
                    InstallTab.IsSelected = true;
                }
                else
                {
                    // Enabling Next always pairs IsEnabled with an opacity of 1.0, and disabling
                    // it pairs IsEnabled with 0.2. Changing one without the other leaves the
                    // button looking active while disabled, or the reverse.
                    Next.IsEnabled = true;
                    Next.Opacity = 1.0;
                    InstallLanguageDescription.IsSelected = true;
                    this.BeginStoryboard((Storyboard)this.Resources["InstallLanguageWelcome"]);
                    LanguageOptions.IsEnabled = true;
                }
            }
            if (WelcomeTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WelcomeTab");
                //Set path for background images depending on installation language
                if (SCUtils.MyDirExists(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\") == true)
                {
                    if ((SCUtils.MyDirExists(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\" + m_InstallerLanguageCode + @"\") == true) && (IsDirectoryEmpty(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\" + m_InstallerLanguageCode + @"\") == false))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Language specific images folder detected: " + TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\" + m_InstallerLanguageCode + @"\");
                        ProgressPhotoFrame.ImageFolder = TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\" + m_InstallerLanguageCode + @"\";
                    }
                    else if ((SCUtils.MyDirExists(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\en-US\") == true) && (IsDirectoryEmpty(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\en-US\") == false))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Default en-US images folder detected: " + TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\en-US\");
                        ProgressPhotoFrame.ImageFolder = TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\en-US\";
                    }
                    else if (IsDirectoryEmpty(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\") == false)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Default images folder detected: " + TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\");
                        ProgressPhotoFrame.ImageFolder = TrailingBackslash(System.Windows.Forms.Application.StartupPath) + @"Images\";
                    }
                }
                //End of set path for background images
                Next.IsEnabled = true;
                Next.Opacity = 1.0;
                this.BeginStoryboard((Storyboard)this.Resources["Welcome"]);
            }

            if (UninstallWelcomeTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallWelcomeTab");
                BringBAWindowToFront();
                // Both paths must be non-null and non-empty: a null string makes ?.Length null,
                // and null > 0 is false. For example, a detected install root of "" skips the scan
                // and the flag is not updated.
                if ((m_DetectedInstallRoot?.Length > 0) && (m_DetectedApplicationPath?.Length > 0))
                {
                    // The scan of the install root's CADCAM folder, which is told the detected
                    // application path, returns true when it finds other applications, so the
                    // result is inverted. The flag is also copied into SPM so that the product
                    // manager sees the same answer.
                    m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + @"CADCAM\", m_DetectedApplicationPath);
                    SPM.NoOtherEvvovikApps = m_bNoOtherEvvovikApps;
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: NoOtherEvvovikApps: " + m_bNoOtherEvvovikApps.ToString());
                }
                else
                {
                    // m_bNoOtherEvvovikApps keeps its previous value on this path, so the TLib,
                    // StackData and registry options below depend on whatever it held before.
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Could not check NoOtherEvvovikApps with DetectedInstallRoot=" + m_DetectedInstallRoot + " DetectedApplicationPath=" + m_DetectedApplicationPath);
                }
                // Every delete option is collapsed first, so only the options that pass the checks
                // below are shown again. Without this, options made visible on an earlier visit to
                // this tab would stay on screen.
                DeleteApplicationCheckBox.Visibility = Visibility.Collapsed;
                DeleteCAMdatadirCheckBox.Visibility = Visibility.Collapsed;
                DeleteCommonDatadirCheckBox.Visibility = Visibility.Collapsed;
                DeleteLogsDirCheckBox.Visibility = Visibility.Collapsed;
                DeleteRegistryCheckBox.Visibility = Visibility.Collapsed;
                DeleteTLibBioDirCheckBox.Visibility = Visibility.Collapsed;
                DeleteTLibDirCheckBox.Visibility = Visibility.Collapsed;
                DeleteDatadirCheckBox.Visibility = Visibility.Collapsed;
                DeleteStackdataDirCheckBox.Visibility = Visibility.Collapsed;
                DeleteAllCheckBox.Visibility = Visibility.Collapsed;

                // The "no uninstall needed" screen is shown only when the view model reports zero
                // local features and this product was not found. Next is then hidden and only
                // CloseScreen is enabled, so the user can only leave.
                if (IVM.LocalFeatures == 0 && m_bThisProductExists == false)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No installed features detected - no uninstall needed");
                    UninstallInstruction.Visibility = Visibility.Hidden;
                    UninstallNotneeded.Visibility = Visibility.Visible;
                    Next.Visibility = Visibility.Hidden;
                    NextPanel.Visibility = Visibility.Hidden;
                    UninstallResultDescription.IsSelected = true;
                    CloseScreen.IsEnabled = true;
                    CloseScreen.Opacity = 1.0;
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: " + IVM.LocalFeatures.ToString() + " installed features detected");
                    UninstallInstruction.Visibility = Visibility.Visible;
                    UninstallNotneeded.Visibility = Visibility.Hidden;
                    Next.IsEnabled = true;
                    Next.Opacity = 1.0;
                    UninstallWelcomeDescription.IsSelected = true;

                    // The tooltip shows the detected application path, so the user can see which
                    // folder the application option refers to.
                    DeleteApplicationCheckBox.ToolTip = m_DetectedApplicationPath;

                    // Counts how many delete options become visible. The delete-all checkbox
                    // further down is shown only when more than one appears; for example, data and
                    // logs folders give 2 and show it, while logs alone give 1 and keep it
                    // collapsed.
                    int NbOfOptions = 0;
                    // Each folder option needs three things: a detected path, its "keep" setting
                    // off, and the folder existing on disk. The checkbox starts from the matching
                    // m_bUninstall* preference, and its tooltip shows the full path.
                    if (!string.IsNullOrEmpty(m_DetectedTLibBioDir) && (m_bUninstallKeepTLibBio == false))
                    {
                        if (SCUtils.MyDirExists(m_DetectedTLibBioDir) == true)
                        {
                            DeleteTLibBioDirCheckBox.Visibility = Visibility.Visible;
                            DeleteTLibBioDirCheckBox.IsChecked = m_bUninstallTLibBio;
                            DeleteTLibBioDirCheckBox.ToolTip = m_DetectedTLibBioDir;
                            NbOfOptions++;
                        }
                    }

                    if (!string.IsNullOrEmpty(m_DetectedDataDir) && (m_bUninstallKeepData == false))
                    {
                        if (SCUtils.MyDirExists(m_DetectedDataDir) == true)
                        {
                            DeleteDatadirCheckBox.Visibility = Visibility.Visible;
                            DeleteDatadirCheckBox.IsChecked = m_bUninstallData;
                            DeleteDatadirCheckBox.ToolTip = m_DetectedDataDir;
                            NbOfOptions++;
                        }
                    }

                    if (!string.IsNullOrEmpty(m_DetectedCAMdataDir) && (m_bUninstallKeepCAMdata == false))
                    {
                        if (SCUtils.MyDirExists(m_DetectedCAMdataDir) == true)
                        {
                            DeleteCAMdatadirCheckBox.Visibility = Visibility.Visible;
                            DeleteCAMdatadirCheckBox.IsChecked = m_bUninstallCAMdata;
                            DeleteCAMdatadirCheckBox.ToolTip = m_DetectedCAMdataDir;
                            NbOfOptions++;
                        }
                    }

                    if (!string.IsNullOrEmpty(m_DetectedCommonDataDir) && (m_bUninstallKeepCommonData == false))
                    {
                        if (SCUtils.MyDirExists(m_DetectedCommonDataDir) == true)
                        {
                            DeleteCommonDatadirCheckBox.Visibility = Visibility.Visible;
                            DeleteCommonDatadirCheckBox.IsChecked = m_bUninstallCommonData;
                            DeleteCommonDatadirCheckBox.ToolTip = m_DetectedCommonDataDir;
                            NbOfOptions++;
                        }
                    }

                    if (!string.IsNullOrEmpty(m_DetectedLogsDir) && (m_bUninstallKeepLogs == false))
                    {
                        if (SCUtils.MyDirExists(m_DetectedLogsDir) == true)
                        {
                            DeleteLogsDirCheckBox.Visibility = Visibility.Visible;
                            DeleteLogsDirCheckBox.IsChecked = m_bUninstallLogs;
                            DeleteLogsDirCheckBox.ToolTip = m_DetectedLogsDir;
                            NbOfOptions++;
                        }
                    }

                    // The TLib and StackData options also need the no-other-apps flag to be true.
                    // These folders are offered for deletion only when the CADCAM scan found no
                    // other applications.
                    if (!string.IsNullOrEmpty(m_DetectedTLibDir) && (m_bUninstallKeepTLib == false))
                    {
                        if ((SCUtils.MyDirExists(m_DetectedTLibDir) == true) && (m_bNoOtherEvvovikApps == true))
                        {
                            DeleteTLibDirCheckBox.Visibility = Visibility.Visible;
                            DeleteTLibDirCheckBox.IsChecked = m_bUninstallTLibBio;
                            DeleteTLibDirCheckBox.ToolTip = m_DetectedTLibDir;
                            NbOfOptions++;
                        }
                    }

                    if (!string.IsNullOrEmpty(m_DetectedStackdataDir) && (m_bUninstallKeepStackdata == false))
                    {
                        if ((SCUtils.MyDirExists(m_DetectedStackdataDir) == true) && (m_bNoOtherEvvovikApps == true))
                        {
                            DeleteStackdataDirCheckBox.Visibility = Visibility.Visible;
                            DeleteStackdataDirCheckBox.IsChecked = m_bUninstallTLibBio;
                            DeleteStackdataDirCheckBox.ToolTip = m_DetectedStackdataDir;
                            NbOfOptions++;
                        }
                    }

                    // The device registry option is considered when the key exists under either
                    // the current-user hive or the local-machine hive.
                    string RootString = "HKLM";
                    string CURootString = "HKCU";
                    string KeyName = "Software\\Evvovik Dental Systems\\CADCAM\\Device";
                    if ((EvvovikProductManager.RegkeyExists(CURootString, KeyName) == true) || (EvvovikProductManager.RegkeyExists(RootString, KeyName) == true))
                    {
                        // The option is offered only when the no-other-apps flag is true and
                        // FindInstalledProducts("", "App") returns 0 or 1. For example, two
                        // installed products give 2, and the registry entries are left alone.
                        if ((m_bNoOtherEvvovikApps == true) && (SPM.FindInstalledProducts("", "App") < 2))
                        {
                            DeleteRegistryCheckBox.Visibility = Visibility.Visible;
                            DeleteRegistryCheckBox.IsChecked = m_bUninstallDevicesRegistry;
                            NbOfOptions++;
                        }
                    }

                    //DeleteAllCheckBox
                    if (NbOfOptions > 1) DeleteAllCheckBox.Visibility = Visibility.Visible;

                }
                // The Welcome storyboard runs in both branches, including the "not needed" screen.
                this.BeginStoryboard((Storyboard)this.Resources["Welcome"]);
            }

            if (DetectionTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectionTab");
                //Detect installed versions and Data directories, enable new installation if no prior installation or previous installation allows parallel installation
                if (m_bWebInstaller == false)
                {
                    // The selection boxes are filled before any language or region control is set
                    // below, because SetAppLanguageControls and SetAppRegion work on them.
                    LoadSelectionBoxes();

                    RegionDescription.IsSelected = true;
                    // Next starts disabled on this step. In this block it is re-enabled only for
                    // product names containing CONNECT or ORTHO, or in patch or update mode.
                    Next.IsEnabled = false;
                    Next.Opacity = 0.2;
                    LanguageSettingsPanel.Visibility = Visibility.Visible;

                    // The product name is upper-cased before the substring test. For example, a
                    // product named "Foo Connect" becomes "FOO CONNECT", matches, and skips the
                    // region grid entirely.
                    if ((AppProductName.ToUpper().Contains("CONNECT")) || (AppProductName.ToUpper().Contains("ORTHO")))
                    {
                        RegionTabInstruction2.Visibility = Visibility.Hidden;
                        AppRegionGrid.Visibility = Visibility.Hidden;
                        Next.IsEnabled = true;
                        Next.Opacity = 1.0;
                    }
                    else
                    {
                        RegionTabInstruction2.Visibility = Visibility.Visible;
                    }

                    // The detection panel and the app-settings label are opposites: with a
                    // previous install the detection label and panel show, and without one only
                    // the settings label shows.
                    DetectionLabel.Visibility = (!m_bNoPreviousInstall ? Visibility.Visible : Visibility.Hidden);
                    DetectionPanel.Visibility = (!m_bNoPreviousInstall ? Visibility.Visible : Visibility.Hidden);

                    AppSettingsLabel.Visibility = (m_bNoPreviousInstall ? Visibility.Visible : Visibility.Hidden);

                    DetectedPathVar.IsEnabled = (!m_bNoPreviousInstall);
                    DetectedPathVar.Visibility = Visibility.Hidden;
                    // Config files are taken over only when all three hold: the config files are
                    // compatible, a previous install was found, and the detected application
                    // folder exists. For example, compatible files with a deleted application
                    // folder give false, and the checkbox is disabled, unchecked and hidden.
                    m_bTakeOverConfigFiles = ((m_bCompatibleConfigFiles) && (!m_bNoPreviousInstall) && (SCUtils.MyDirExists(m_DetectedApplicationPath)));
                    ConfigFiles.IsEnabled = ((m_bCompatibleConfigFiles) && (!m_bNoPreviousInstall) && (SCUtils.MyDirExists(m_DetectedApplicationPath)));
                    ConfigFiles.IsChecked = ((m_bCompatibleConfigFiles) && (m_bTakeOverConfigFiles));
                    ConfigFiles.Visibility = (((m_bCompatibleConfigFiles) && (!m_bNoPreviousInstall) && (SCUtils.MyDirExists(m_DetectedApplicationPath)))) ? Visibility.Visible : Visibility.Hidden;
                    if (m_bWebInstaller)
                    {
                        LanguageSettingsPanel.Visibility = Visibility.Hidden;
                        ConfigFiles.Visibility = Visibility.Hidden;
                    }

                    // The replace-old-version checkbox is offered only when a previous install
                    // exists. The policy branches below may lock it, relabel it or hide it.
                    ReplaceOldversionCheckBox.IsEnabled = (!m_bNoPreviousInstall);
                    ReplaceOldversionCheckBox.Visibility = (!m_bNoPreviousInstall ? Visibility.Visible : Visibility.Hidden);

                    // Region setup is skipped for CONNECT and ORTHO products, matching the hidden
                    // region grid above.
                    SetAppLanguageControls();
                    if ((!AppProductName.ToUpper().Contains("CONNECT")) && (!AppProductName.ToUpper().Contains("ORTHO")))
                    {
                        SetAppRegion();
                    }

                    // This is the version policy handling. For InformObsolete the
                    // replace choice is locked to m_bUpdatePreviousAllowed. Those installs are
                    // then stopped by the later InformObsolete check or by the error paths below.
                    if (m_DetectedVersionPolicy == "InformObsolete")
                    {
                        //forcing no needed updates
                        ReplaceOldversionCheckBox.IsEnabled = false;
                        ReplaceOldversionCheckBox.Opacity = 0.6;
                        ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("ReplaceOldversionCheckBoxForced");
                        // For InformObsolete the replace flag copies m_bUpdatePreviousAllowed
                        // rather than a fixed value, so the locked checkbox shows whatever update
                        // permission detection produced.
                        m_bReplaceOldversion = m_bUpdatePreviousAllowed;
                    }
                    else if (m_DetectedVersionPolicy == "Update" || m_DetectedVersionPolicy == "Parallel")
                    {
                        //forcing update previous version
                        if (!string.IsNullOrEmpty(m_DetectedProductCode) && m_DetectedProductCode.ToUpper() == ProductCode.ToUpper())
                        {
                            ReplaceOldversionCheckBox.IsEnabled = false;
                            ReplaceOldversionCheckBox.Opacity = 0.6;
                            ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("ReplaceOldversionCheckBoxForced");
                            m_bReplaceOldversion = true;
                        }
                    }
                    else if (m_DetectedVersionPolicy == "UpdateReplace")
                    {
                        //forcing update previous version
                        m_bReplaceOldversion = true;
                        ReplaceOldversionCheckBox.IsEnabled = false;
                        ReplaceOldversionCheckBox.Opacity = 0.6;
                        ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("ReplaceOldversionCheckBoxForced");
                    }
                    else if (m_DetectedVersionPolicy == "Uninstall")
                    {
                        // The Uninstall policy turns replacement off but leaves the checkbox
                        // editable. Its label changes to "remove beta" or "remove old version"
                        // depending on whether the detected product is a beta.
                        m_bReplaceOldversion = false;
                        if (m_bDetectedBetaProduct == true)
                        {
                            ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("RemoveBetaversion");
                        }
                        else
                        {
                            ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("RemoveOldversion");
                        }
                    }
                    else if (m_DetectedVersionPolicy == "Obsolete")
                    {
                        //Show a warning saying that the previous version is obsolete
                        //This happens when a big update has been pushed and the old versions should be automatically removed
                        //This is different from "UpdateReplace" in that it sends a message to the customer
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: m_DetectedVersionPolicy Obsolete");
                        // Replacement is turned off and its checkbox hidden before any prompt, so
                        // these values hold even if the user goes on with Yes.
                        m_bReplaceOldversion = false;
                        ReplaceOldversionCheckBox.Visibility = Visibility.Hidden;
                        m_bUpdatePreviousAllowed = false;
                        if (BootstrapperApp.IsSilentMode == true)
                        {
                            // A silent run cannot answer the prompt, so it ends with result -4001
                            // through CloseScreenClick and returns before any later block.
                            BootstrapperApp.Model.Result = -4001;
                            CloseScreenClick(null, null);
                            return;
                        }
                        else
                        {
                            GenericMessageBox GMB = new GenericMessageBox(LanguageManager.ResolveText("ObsoleteVersion"), MessageTypes.WarningMessage,
                                                                          ButtonTypes.YesNo, AppProductName);
                            GMB.Owner = this;
                            GMB.ShowDialog();

                            // bButton1_Clicked is the Yes answer. No marks the root view model
                            // canceled and runs the close command. Yes falls through, and the rest
                            // of detection continues.
                            bool bResult = GMB.bButton1_Clicked;
                            if (bResult == false)
                            {
                                ((RootViewModel)this.DataContext).Canceled = true;
                                IVM.CloseCommand.Execute(null);
                                return;
                            }
                        }
                    }

                    // Patch and update modes need at least one qualified previous product in
                    // m_DetectedPreviousProductsList. When the list is empty the run ends: with
                    // -4002 in silent mode, or after a Quit dialog whose text depends on the mode.
                    if ((m_bPatchMode == true) || (m_bUpdateMode == true))
                    {
                        //Show a warning if no qualified previous version exists for update or patch modes and disable the interface 
                        WelcomeDescription.IsSelected = true;
                        if (m_DetectedPreviousProductsList.Count == 0)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Required previous version for Patch or Update not detected");
                            m_bReplaceOldversion = false;
                            ReplaceOldversionCheckBox.Visibility = Visibility.Hidden;
                            m_bUpdatePreviousAllowed = false;
                            if (BootstrapperApp.IsSilentMode == true)
                            {
                                BootstrapperApp.Model.Result = -4002;
                                CloseScreenClick(null, null);
                                return;
                            }
                            else
                            {
                                GenericMessageBox GMB;
                                if (m_bPatchMode)
                                {
                                    GMB = new GenericMessageBox(LanguageManager.ResolveText("PatchRequiredVersionNotInstalled"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                                }
                                else
                                {
                                    GMB = new GenericMessageBox(LanguageManager.ResolveText("UpdateRequiredVersionNotInstalled"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                                }
                                GMB.Owner = this;
                                GMB.ShowDialog();

                                bool bResult = GMB.bButton1_Clicked;
                                ((RootViewModel)this.DataContext).Canceled = true;
                                IVM.CloseCommand.Execute(null);
                                return;
                            }
                        }
                        //Else continue with a detection phase
                        DetectionGrid.Margin = new Thickness(20, 220, 20, 20);
                        DetectionLabel.Content = LanguageManager.ResolveText("PatchDetectionInstruction");
                        DetectionLabel.Visibility = Visibility.Visible;
                        ReplaceOldversionCheckBox.Visibility = Visibility.Collapsed;
                        ConfigFiles.Visibility = Visibility.Collapsed;
                        LanguageSettingsPanel.Visibility = Visibility.Collapsed;
                        Next.IsEnabled = true;
                        Next.Opacity = 1.0;
                        m_AppRegion = string.Empty;
                    }
                    // A detected version newer than this package always stops the run: with -4003
                    // in silent mode, or after a Quit dialog that closes the window.
                    if (m_bDetectedVersionIsNewer == true)
                    {
                        //Show a warning if detected version is newer than current version
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Error DetectedVersionIsNewer");
                        if (BootstrapperApp.IsSilentMode == true)
                        {
                            BootstrapperApp.Model.Result = -4003;
                            CloseScreenClick(null, null);
                            return;
                        }
                        else
                        {
                            m_bReplaceOldversion = false;
                            ReplaceOldversionCheckBox.Visibility = Visibility.Hidden;
                            m_bUpdatePreviousAllowed = false;
                            GenericMessageBox GMB = new GenericMessageBox(LanguageManager.ResolveText("ObsoleteVersionNoDowngrade"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                            GMB.Owner = this;
                            GMB.ShowDialog();

                            bool bResult = GMB.bButton1_Clicked;
                            ((RootViewModel)this.DataContext).Canceled = true;
                            IVM.CloseCommand.Execute(null);
                            return;
                        }
                    }
                    // Every InformObsolete run ends here, after the lock set further up: silent
                    // mode returns -4004, and interactive mode shows a Quit dialog and closes.
                    if (m_DetectedVersionPolicy == "InformObsolete")
                    {
                        //Show a warning that no update exists for current previous version
                        //This happens when a big update has been pushed and the old versions are not directly upgradeable
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Error InformObsolete");
                        if (BootstrapperApp.IsSilentMode == true)
                        {
                            BootstrapperApp.Model.Result = -4004;
                            CloseScreenClick(null, null);
                            return;
                        }
                        else
                        {
                            m_bReplaceOldversion = false;
                            ReplaceOldversionCheckBox.Visibility = Visibility.Hidden;
                            m_bUpdatePreviousAllowed = false;
                            GenericMessageBox GMB = new GenericMessageBox(LanguageManager.ResolveText("NoUpdateForPreviousVersion"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                            GMB.Owner = this;
                            GMB.ShowDialog();

                            bool bResult = GMB.bButton1_Clicked;
                            ((RootViewModel)this.DataContext).Canceled = true;
                            IVM.CloseCommand.Execute(null);
                            return;
                        }
                    }

                    // The checkbox shows the final replace decision after all policy branches have
                    // run.
                    ReplaceOldversionCheckBox.IsChecked = m_bReplaceOldversion;
                    if ((m_bReplaceOldversion == true) && (m_DetectedVersionPolicy != "Uninstall"))
                    {
                        // When replacing under any policy other than Uninstall, the detected
                        // install root is reused only if the beta status of this package matches
                        // that of the detected install. For example, a beta package replacing a
                        // release build gets an empty root instead.
                        if (m_bBetaProduct == m_bDetectedBetaProduct)
                        {
                            m_InstallRoot = m_DetectedInstallRoot;
                        }
                        else
                        {
                            m_InstallRoot = "";
                        }
                        SetupApplicationFolders();
                    }
                    else
                    {
                        m_InstallRoot = "";
                        // When not replacing, the root is cleared as well, so
                        // SetupApplicationFolders works from an empty root in every case except a
                        // matching replacement.
                        SetupApplicationFolders();
                    }

                    this.BeginStoryboard((Storyboard)this.Resources["CustomEnter"]);
                    if (BootstrapperApp.IsSilentMode == true)
                    {
                        //Skip ConfigurationTab if called in silent mode
                        InstallTab.IsSelected = true;
                    }
                }
                else
                {
                    // The web installer skips detection and goes straight to the license
                    // agreement, whose block comes later in this method and so runs in the same
                    // pass.
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectionTab skipped");
                    LicenseAgreementTab.IsSelected = true;
                }
                // Whichever branch ran, silent mode ends this block by selecting ConfigurationTab.
                // That block, further down, applies any config-file take-over and then selects
                // InstallTab.
                if (BootstrapperApp.IsSilentMode == true)
                {
                    ConfigurationTab.IsSelected = true;
                }
            }

            if (SelectRegionTab.IsSelected == true)
            {
                //Select region cannot be skipped for these applications
                SelectRegionTab.Visibility = Visibility.Visible;
                // Next stays disabled here. This block contains nothing that re-enables it.
                ResetRegionDescription.IsSelected = true;
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
            }

            if (ConfigurationTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ConfigurationTab");

                // This only logs whether ConfigAndGroupParameters.cfg is present under the
                // detected application path. The take-over below does not depend on that file.
                if ((m_bTakeOverConfigFiles == true) && (!string.IsNullOrEmpty(m_DetectedApplicationPath)))
                {
                    if (SCUtils.MyFileExists(m_DetectedApplicationPath + "ConfigAndGroupParameters.cfg") == true)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ConfigAndGroupParameters.cfg exists in: " + m_DetectedApplicationPath);
                    }
                }
                // Taking over config files forces the data folders into dependent mode and
                // rebuilds the folder layout, even in silent mode, before the skip below.
                if (m_bTakeOverConfigFiles == true)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Take over Config Files selected");
                    m_bDataFoldersDependent = true;
                    SetupApplicationFolders();
                }
                if (BootstrapperApp.IsSilentMode == true)
                {
                    //Skip ConfigurationTab if called in silent mode
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ConfigurationTab skipped");
                    InstallTab.IsSelected = true;
                }
                else
                {
                    // The folder-configuration page is shown only for a fresh install, when the
                    // old version is kept, or under the Uninstall policy. A replacing update skips
                    // to the license agreement, since it keeps the old folders.
                    if ((m_bNoPreviousInstall == true) || (m_bReplaceOldversion == false) || (m_DetectedVersionPolicy == "Uninstall"))
                    {
                        // The TLibBio group is always collapsed on this page. The other three
                        // groups follow their show flags.
                        DatadirGroupbox.Visibility = m_bDataDirShow ? Visibility.Visible : Visibility.Collapsed;
                        CAMdatadirGroupbox.Visibility = m_bCAMdataDirShow ? Visibility.Visible : Visibility.Collapsed;
                        CommonDatadirGroupbox.Visibility = m_bCommonDataDirShow ? Visibility.Visible : Visibility.Collapsed;
                        TLibBioDirGroupbox.Visibility = Visibility.Collapsed;

                        // The dependent-folders checkbox appears only if at least one of the three
                        // data folder groups is visible, since otherwise it would control nothing.
                        if ((m_bDataDirShow == true) || (m_bCAMdataDirShow == true) || (m_bCommonDataDirShow == true))
                        {
                            DataFoldersDependentCheckBox.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            DataFoldersDependentCheckBox.Visibility = Visibility.Collapsed;
                        }
                        CustomDescription.IsSelected = true;
                        // The checked or unchecked click handler is called directly with null
                        // arguments so the folder controls match the restored flag. In the
                        // dependent case the folders are rebuilt first.
                        DataFoldersDependentCheckBox.IsChecked = m_bDataFoldersDependent;
                        if (m_bDataFoldersDependent == true)
                        {
                            SetupApplicationFolders();
                            DataFoldersDependentChecked_Click(null, null);
                        }
                        else
                        {
                            DataFoldersDependentUnchecked_Click(null, null);
                        }

                        Next.IsEnabled = true;
                        Next.Opacity = 1.0;
                        this.BeginStoryboard((Storyboard)this.Resources["CustomEnter"]);
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ConfigurationTab skipped");
                        LicenseAgreementTab.IsSelected = true;
                    }
                }
            }

            if (LicenseAgreementTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseAgreementTab");
                // Next stays disabled until the agreement is accepted. LicenseAgreement_Checked is
                // called with nulls so the button state is worked out again from the checkbox's
                // current value on each visit.
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                LicenseAgreement.IsReadOnly = true;
                LicenseAgreement_Checked(null, null);
                LicenseDescription.IsSelected = true;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseEnter"]);
            }

            if (DisclaimerAgreementTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DisclaimerAgreementTab");
                // The disclaimer file is looked for in the process's current directory, not the
                // startup path used for images. If it is missing, this step moves to
                // LicenseCheckTab, which comes later in the method and runs in the same pass.
                if (SCUtils.MyFileExists(TrailingBackslash(Directory.GetCurrentDirectory()) + @"Disclaimer_en-US.rtf"))
                {
                    Next.IsEnabled = false;
                    Next.Opacity = 0.2;
                    DisclaimerAgreement.IsReadOnly = true;
                    DisclaimerAgreement_Checked(null, null);
                    DisclaimerDescription.IsSelected = true;
                    this.BeginStoryboard((Storyboard)this.Resources["LicenseEnter"]);
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No disclaimer file found in: " + Directory.GetCurrentDirectory());
                    LicenseCheckTab.IsSelected = true;
                }
            }

            if (LicenseManagerTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseManagerTab");
                Next.IsEnabled = true;
                Next.Opacity = 1.0;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                // The branches are tested in this order: no dongle goes to the license check; a
                // passed license check goes to install; an invalid but demo-capable license with
                // the demo-install option also goes to install; anything else runs
                // EvalLicenseManager.
                if (m_bDonglePresent == false)
                {
                    LicenseCheckTab.IsSelected = true;
                }
                else if (m_bLicenseCheckOK == true)
                {
                    InstallTab.IsSelected = true;
                }
                else if ((m_bValidlicense == false) && (m_bDonglePresent == true) && (m_bDemolicense == true) && (m_bInstallDemoOption == true))
                {
                    InstallTab.IsSelected = true;
                }
                else
                {
                    EvalLicenseManager();
                }
            }

            if (LicenseCheckResultTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseCheckResultTab");
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                // EvalLicenseCheck runs before the description choice, because the tests below
                // read the validity, dongle and demo flags it can update.
                EvalLicenseCheck();
                // These tests are independent ifs, so a later match replaces an earlier
                // description selection. A demo license without the demo-install option sets
                // m_bExecuteLMNow so the license manager runs next.
                if ((m_bValidlicense == false) && (m_bDonglePresent == true) && (m_bDemolicense == true) && (m_bInstallDemoOption == false))
                {
                    DemoDescription.IsSelected = true;
                    m_bExecuteLMNow = true;
                }
                if ((m_bValidlicense == false) && (m_bDonglePresent == true) && (m_bDemolicense == true) && (m_bInstallDemoOption == true))
                {
                    LicenseCheckResultDemoDescription.IsSelected = true;
                }
                if ((m_bValidlicense == false) && (m_bDonglePresent == true) && (m_bDemolicense == false))
                {
                    LicenseCheckResultFailDescriptionNoDemo.IsSelected = true;
                    // The web installer swaps in the no-skip variant of the failure description,
                    // so the description it shows offers no skip.
                    if (m_bWebInstaller)
                    {
                        LicenseCheckResultFailDescriptionNoDemo.IsSelected = false;
                        LicenseCheckResultFailDescriptionNoDemoNoSkip.IsSelected = true;
                    }
                    m_bExecuteLMNow = true;
                    //Next button is enabled through access to EvalLicenseCheck
                }
                if (m_bLicenseCheckOK == true)
                {
                    LicenseCheckResultOKDescription.IsSelected = true;
                }
            }

            if (LicenseCheckTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseCheckTab");
                // When a license check is wanted, the page is shown and the pass ends with return.
                // Otherwise this step goes to the runtime-installed check, which comes later and
                // runs in the same pass.
                if (m_bRunLicenseCheck == true)
                {
                    Next.IsEnabled = true;
                    Next.Opacity = 1.0;
                    // The no-dongle result is shown only after a dongle check has actually run and
                    // found nothing. Before any check, the normal instructions are shown.
                    if ((m_bDonglePresent == false) && (m_bDongleChecked == true))
                    {
                        LicenseCheckInstructions.Visibility = Visibility.Collapsed;
                        LicenseCheckResultNoDongle.Visibility = Visibility.Visible;
                        LicenseCheckNoDongleDescription.IsSelected = true;
                    }
                    else
                    {
                        LicenseCheckInstructions.Visibility = Visibility.Visible;
                        LicenseCheckResultNoDongle.Visibility = Visibility.Collapsed;
                        LicenseCheckDescription.IsSelected = true;

                        if (m_bWebInstaller)
                        {
                            LicenseCheckDescription.IsSelected = false;
                            LicenseCheckDescriptionNoSkip.IsSelected = true;
                        }
                    }
                    if (m_bWebInstaller)
                    {
                        LicenseCheckCheckBox.Visibility = Visibility.Hidden;
                    }

                    this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                    return;
                }
                else
                {
                    CodeMeterInstalledCheckTab.IsSelected = true;
                }
            }

            if (CodeMeterInstalledCheckTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterInstalledCheckTab");

                // The runtime counts as present if the install was already marked complete, or if
                // IsCodeMeterInstalled accepts m_CodeMeterInstallerVersion. When it is present and
                // a license check is wanted, LicenseCheckExecutionTab runs later in this same
                // pass.
                if ((m_bCodeMeterInstallCompleted == true) || (IsCodeMeterInstalled(m_CodeMeterInstallerVersion) == true))
                {
                    if (m_bRunLicenseCheck == true)
                    {
                        m_bExecuteLCNow = true;
                        LicenseCheckExecutionTab.IsSelected = true;
                    }
                    else
                    {
                        m_bExecuteLCNow = false;
                        // Without a license check there is no tab here to select, so a Click on
                        // Next is raised instead, and the Next handler moves on from this step.
                        Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                        return;
                    }
                }
                else
                {
                    Next.IsEnabled = false;
                    Next.Opacity = 0.2;
                    CodeMeterInstalledCheckDescription.IsSelected = true;
                    this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                    // When the runtime is missing, this sets the flag and starts the background
                    // "CodeMeterCheck" task, then returns with Next disabled. Navigation goes on
                    // only when something else starts another pass.
                    m_bCheckCodeMeterNow = true;
                    BackgroundStart("CodeMeterCheck");
                    return;
                }
            }

            if (CodeMeterInstalledCheckExecutionTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterInstalledCheckExecutionTab");
                if ((m_bCodeMeterInstallCompleted == true) || (IsCodeMeterInstalled(m_CodeMeterInstallerVersion) == true))
                {
                    if (m_bRunLicenseCheck == true)
                    {
                        // LicenseCheckTab comes before this block, so selecting it alone would not
                        // run it in this pass. Raising Next's Click starts the next navigation.
                        LicenseCheckTab.IsSelected = true;
                        Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                        return;
                    }
                    else
                    {
                        InstallTab.IsSelected = true;
                    }
                }
                else
                {
                    Next.IsEnabled = false;
                    Next.Opacity = 0.2;
                    CodeMeterInstalledCheckDescription.IsSelected = true;
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WaitForCodeMeterRuntimeInstalled");
                    // This waits for the runtime to appear. On success, LicenseCheckExecutionTab
                    // comes later and runs in this same pass.
                    if (WaitForCodeMeterRuntimeInstalled() == true)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter is installed");
                        //Execute CodeMeter license check
                        LicenseCheckExecutionTab.IsSelected = true;
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter installation still not found after " + 90 + " seconds");
                        if (BootstrapperApp.IsSilentMode == true)
                        {
                            // A silent run ends with -5002. Interactively, the pass returns when
                            // ShowRebootNecessaryGMB reports true. Otherwise it falls through with
                            // no later tab selected, and the pass ends.
                            BootstrapperApp.Model.Result = -5002;
                            CloseScreenClick(null, null);
                            return;
                        }
                        else
                        {
                            if (ShowRebootNecessaryGMB() == true) return;
                        }
                    }
                }
            }

            if (LicenseCheckExecutionTab.IsSelected == true)
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                LicenseCheckExecutionDescription.IsSelected = true;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                // This sets m_bExecuteLCNow and raises Next's Click, so the Next handler runs the
                // license check. Next is disabled beforehand so the user cannot click it a second
                // time.
                m_bExecuteLCNow = true;
                Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                return;
            }

            if (LicenseManagerExecutionTab.IsSelected == true)
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                // The license manager window is brought forward while this page waits with Next
                // disabled. The pass ends here.
                BringLMWindowToFront();
                LicenseManagerExecutionDescription.IsSelected = true;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                return;
            }

            if (InstallTab.IsSelected == true)
            {
                // The install page hides Next and dims CloseScreen. From here on, progress and
                // completion drive navigation instead of the user.
                Next.Visibility = Visibility.Hidden;
                NextPanel.Visibility = Visibility.Hidden;
                InstallStatus.Visibility = Visibility.Visible;

                progressBar.Visibility = Visibility.Visible;
                CloseScreen.IsEnabled = false;
                CloseScreen.Opacity = 0.2;
                String AppTitle = IVM.Title;

                // The install runs in two phases. First, cleanup of the previous installation:
                // outside the web installer it starts the background "RemovePreviousInstall" task
                // and returns. The Apply phase runs on a later pass, once
                // m_bRemovePreviousInstallComplete is true.
                if (m_bRemovePreviousInstallComplete == false)
                {
                    CleanupDescription.IsSelected = true;
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallTab Cleanup");
                    PGVM.Progress = 0;
                    CancelButton.Visibility = Visibility.Hidden;
                    IVM.AppLanguage = m_AppLanguageCode;
                    InstallStatus.SetCurrentValue(TextBlock.TextProperty, IVM.Title);
                    ((RootViewModel)this.DataContext).Canceled = false;


                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Cleanup before RemovePreviousInstall");
                    // The web installer has no previous-install cleanup. It marks cleanup as
                    // complete and falls straight into the Apply phase below in this same pass.
                    if (m_bWebInstaller)
                    {
                        m_bRemovePreviousInstallComplete = true;
                        ActivatePhotoFrame();
                    }
                    else
                    {
                        m_bRemovePreviousInstallComplete = false;
                        BackgroundStart("RemovePreviousInstall");
                        ActivatePhotoFrame();
                        return;
                    }
                }

                if (m_bRemovePreviousInstallComplete == true)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallTab Apply");
                    Next.IsEnabled = false;
                    Next.Opacity = 0.2;
                    InstallDescription.IsSelected = true;

                    // If cleanup removed the SiConfig service but the service control manager
                    // still lists it, a reboot is needed. Silent mode ends with -5003.
                    // Interactively, the pass returns only when the user chooses to reboot;
                    // otherwise the install goes on.
                    if (m_bSiConfigRemoved == true)
                    {
                        bool bSiConfigExists = SCUtils.CheckServiceInSCM("SiConfig");
                        if (bSiConfigExists == true)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Service SiConfig still exists in SCM, a reboot is necessary");
                            if (BootstrapperApp.IsSilentMode == true)
                            {
                                BootstrapperApp.Model.Result = -5003;
                                CloseScreenClick(null, null);
                                return;
                            }
                            else
                            {
                                if (ShowRebootNecessaryGMB() == true)
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: User selected to reboot the system");
                                    return;
                                }
                            }
                        }
                    }

                    InstallDescription.IsSelected = true;
                    ((RootViewModel)this.DataContext).Canceled = false;
                    // StartInstall runs with Canceled reset to false. Cancel becomes visible only
                    // after the install has started.
                    StartInstall();
                    CancelButton.Visibility = Visibility.Visible;
                    this.BeginStoryboard((Storyboard)this.Resources["InstallEnter"]);
                }
            }

            if (UninstallProgressTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallProgressTab");
                // This starts with Next and CloseScreen off and the progress reset, then
                // recomputes the no-other-apps flag from a fresh scan just before deleting.
                Next.Visibility = Visibility.Hidden;
                NextPanel.Visibility = Visibility.Hidden;
                CloseScreen.IsEnabled = false;
                CloseScreen.Opacity = 0.2;
                UninstallDescription.IsSelected = true;
                UninstallProgressTab.IsEnabled = true;
                UninstallWheel.IsEnabled = true;
                UninstallWheel.Visibility = Visibility.Visible;
                PGVM.Progress = 0;
                progressBar2.Visibility = Visibility.Hidden;
                this.BeginStoryboard((Storyboard)this.Resources["InstallEnter"]);
                ((RootViewModel)this.DataContext).Canceled = false;

                // This recomputes m_bNoOtherEvvovikApps right before deleting anything, rather
                // than reusing the value from the welcome tab. The folder deletes below depend on
                // the fresh value.
                m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + @"CADCAM\", m_DetectedApplicationPath);
                // Every uninstall choice and path is logged before the UNC replacement and the
                // deletes, so the log records the values the user confirmed.
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: NoOtherEvvovikApps=" + m_bNoOtherEvvovikApps.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallData=" + m_bUninstallData.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallDataPath=" + m_DetectedDataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallTLib=" + m_bUninstallTLib.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallTLibPath=" + m_DetectedTLibDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallTLibBio=" + m_bUninstallTLibBio.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallTLibBioPath=" + m_DetectedTLibBioDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallCAMdata=" + m_bUninstallCAMdata.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallCAMdataPath=" + m_DetectedCAMdataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallCommonData=" + m_bUninstallCommonData.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallCommonDataPath=" + m_DetectedCommonDataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallStackdata=" + m_bUninstallStackdata.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallStackdataPath=" + m_DetectedStackdataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallLogs=" + m_bUninstallLogs.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallLogsPath=" + m_DetectedLogsDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallDevicesRegistry=" + m_bUninstallDevicesRegistry.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before RenameAppDir");

                //If some detected paths are UNC, use the known generic CAD structure instead
                if (IsUNCPath(m_DetectedTLibDir))
                {
                    m_DetectedTLibDir = m_DetectedInstallRoot + @"CADCAM\TLib\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC TLibDir found using DefaultDirPath: " + m_DetectedTLibDir);
                }
                if (IsUNCPath(m_DetectedStackdataDir))
                {
                    m_DetectedStackdataDir = m_DetectedInstallRoot + @"CADCAM\StackData\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC StackDataDir found using DefaultDirPath: " + m_DetectedStackdataDir);
                }
                if (IsUNCPath(m_DetectedTLibBioDir))
                {
                    m_DetectedTLibBioDir = m_DetectedInstallRoot + @"CADCAM\TLibBio\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC TLibBioDir found using DefaultDirPath: " + m_DetectedTLibBioDir);
                }
                if (IsUNCPath(m_DetectedDataDir))
                {
                    m_DetectedDataDir = m_DetectedInstallRoot + @"CADCAM\Data\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC DataDir found using DefaultDirPath: " + m_DetectedDataDir);
                }
                if (IsUNCPath(m_DetectedCAMdataDir))
                {
                    m_DetectedCAMdataDir = m_DetectedInstallRoot + @"CADCAM\CAMdata\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC CAMdataDir found using DefaultDirPath: " + m_DetectedCAMdataDir);
                }
                if (IsUNCPath(m_DetectedCommonDataDir))
                {
                    m_DetectedCommonDataDir = m_DetectedInstallRoot + @"CADCAM\CommonData\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC CommonDataDir found using DefaultDirPath: " + m_DetectedCommonDataDir);
                }
                if (IsUNCPath(m_DetectedLogsDir))
                {
                    m_DetectedLogsDir = m_DetectedInstallRoot + @"CADCAM\Logs\";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall UNC CommonDataDir found using DefaultDirPath: " + m_DetectedLogsDir);
                }
                //End of UNC path handling

                if ((m_bUninstallTLib == true) && (m_bNoOtherEvvovikApps == true)) DeleteDirectory(m_DetectedTLibDir, true);
                // Like TLib, StackData is deleted only when no other applications were found. The
                // TLibBio, data, CAMdata, common data and logs folders depend only on their own
                // uninstall flags.
                if ((m_bUninstallStackdata == true) && (m_bNoOtherEvvovikApps == true)) DeleteDirectory(m_DetectedStackdataDir, true);
                if (m_bUninstallTLibBio == true) DeleteDirectory(m_DetectedTLibBioDir, true);
                if (m_bUninstallData == true) DeleteDirectory(m_DetectedDataDir, true);
                if (m_bUninstallCAMdata == true) DeleteDirectory(m_DetectedCAMdataDir, true);
                if (m_bUninstallCommonData == true) DeleteDirectory(m_DetectedCommonDataDir, true);
                if (m_bUninstallLogs == true) DeleteDirectory(m_DetectedLogsDir, true);

                //Perform a copy to Temp to backup the InstallRootCADCAM dir
                string strcadcamdir = TrailingBackslash(m_DetectedInstallRoot) + @"CADCAM\";
                // The CADCAM folder is backed up to a temporary location only when a product code
                // was detected and the folder exists. m_BackupCADCAMDir records the source so that
                // RestoreTempBackup can restore it on the uninstall result tab.
                if ((!string.IsNullOrEmpty(m_DetectedProductCode)) && (SCUtils.MyDirExists(strcadcamdir) == true))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Backing up InstallRootCADCAM dir: " + strcadcamdir);
                    m_BackupCADCAMDir = strcadcamdir;
                    BackupCADCAMSubdirsTemp(strcadcamdir);
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No detected product or detectedcadcamdir does not exist, not backing up: " + strcadcamdir);
                }

                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteProviderDependencies: " + BundleUniqueID);
                // The bundle's provider dependencies are removed before the engine is asked to
                // uninstall.
                SPM.DeleteDependencies(BundleUniqueID);

                // The detected, UNC-adjusted paths are pushed as bundle string variables before
                // Refresh, the uninstall command and StartApply, so they are in place when those
                // calls run.
                BootstrapperApp.AddStringVariable("INSTALLDIR", m_DetectedInstallRoot);
                BootstrapperApp.AddStringVariable("PROGRAMFILESDIR", m_DetectedApplicationPath);
                BootstrapperApp.AddStringVariable("DATADIR", m_DetectedDataDir);
                BootstrapperApp.AddStringVariable("COMMONDATADIR", m_DetectedCommonDataDir);
                BootstrapperApp.AddStringVariable("TLIBBIODIR", m_DetectedTLibBioDir);
                BootstrapperApp.AddStringVariable("CAMDATADIR", m_DetectedCAMdataDir);

                IVM.AppLanguage = m_AppLanguageCode;

                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before Refresh");
                IVM.Refresh();
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before Execute");
                IVM.UninstallCommand.Execute(null);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before StartApply");
                IVM.StartApply();
            }

            if (ResultTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ResultTab");
                BringBAWindowToFront();

                // Every result control is reset first, so the branches below decide on their own
                // what becomes visible, whatever an earlier visit left behind.
                progressBar.Visibility = Visibility.Hidden;
                CancelButton.Visibility = Visibility.Hidden;
                CloseScreen.Visibility = Visibility.Hidden;
                NewsletterURLBlock.Visibility = Visibility.Collapsed;
                NewsletterURLBlock.IsEnabled = false;
                ResultInstruction.Visibility = Visibility.Collapsed;
                ResultInstruction.IsEnabled = false;
                StartAppCheckBox.Visibility = Visibility.Hidden;
                RebootCheckBox.Visibility = Visibility.Hidden;
                ActionStateFailedInstall.Visibility = Visibility.Hidden;
                ActionStateAppliedInstall.Visibility = Visibility.Visible;

                // Success requires both the Applied installation state and a bootstrapper result
                // of 0. FinalizeInstall is told this outcome before any result text is chosen.
                bool bInstallSuccess = ((IVM.InstallationState == InstallationState.Applied) && (BootstrapperApp.Model.Result == 0));
                FinalizeInstall(bInstallSuccess);

                if (bInstallSuccess == true)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install finished successfully");
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Restart required: " + IVM.IsRestartRequired.ToString());
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install canceled: " + m_bInstallCanceled.ToString());

                    ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateAppliedInstall");

                    // The web installer shows only Quit. The start-application option appears only
                    // outside the web installer, and only when the install was not canceled and no
                    // restart is required.
                    if (m_bWebInstaller)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Show ResultSuccessEvvovikConnectCenter");
                        StartAppCheckBox.Visibility = Visibility.Hidden;
                        FinishLabel.Content = LanguageManager.ResolveText("Quit");
                        ResultDescription.IsSelected = true;
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = Visibility.Visible;
                        FinishPanel.Visibility = Visibility.Visible;
                        ResultStartDescription.IsSelected = false;
                    }
                    else
                    {
                        if ((m_bInstallCanceled == false) && (IVM.IsRestartRequired == false))
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Show ResultSuccess");
                            StartAppCheckBox.Visibility = Visibility.Visible;
                            StartAppCheckBox.IsEnabled = true;
                            FinishLabel.Content = LanguageManager.ResolveText("ResultStartAppText");
                            FinishPanel.ToolTip = FinishLabel.Content;
                            FinishLabel.Visibility = Visibility.Visible;
                            FinishPanel.Visibility = Visibility.Visible;
                            ResultStartDescription.IsSelected = true;
                        }
                    }

                    // A required restart takes precedence over the newsletter. Because this is an
                    // if/else-if, the newsletter is never shown when a restart is needed.
                    if (IVM.IsRestartRequired == true)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Show ResultSuccessRebootRequired");

                        if (m_bWebInstaller)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Adding UpdateSearchConsole to RunOnce");
                            // For the web installer, the update search console under the 64-bit
                            // Program Files folder is added to the current user's RunOnce key
                            // under the product name, so it runs once after the reboot.
                            string ConnectInstallDir = TrailingBackslash(ProgramFiles64) + @"Evvovik Dental Systems\CADCAM\Evvovik Connect Center\";
                            string UpdateExeDir = ConnectInstallDir + @"UpdateSearchConsole\";
                            string UpdateExePath = UpdateExeDir + @"UpdateSearchConsole.exe";
                            EvvovikProductManager.AddRegkeyEntry("HKCU", @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", AppProductName, UpdateExePath);
                        }

                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Adding MoveFileEx RebootPending");
                        // An empty rebootpending.bin is created in the install folder. Dispose
                        // closes the handle at once so the file can later be moved or deleted.
                        if (SCUtils.MyDirExists(m_InstallDir))
                        {
                            string strEmptyFile = m_InstallDir + "rebootpending.bin";
                            try
                            {
                                File.Create(strEmptyFile).Dispose();
                            }
                            catch (Exception e)
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to create empty file:" + strEmptyFile);
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + e.Message);
                            }
                            //MoveFileEx api requires an existing file
                            if (SCUtils.MyDirExists(m_InstallDir) && SCUtils.MyFileExists(strEmptyFile))
                            {
                                // MoveFileEx with a null new name and MOVEFILE_DELAY_UNTIL_REBOOT
                                // schedules the file for deletion at the next reboot, so the
                                // file's presence marks a reboot that is still pending.
                                int flags = MOVEFILE_DELAY_UNTIL_REBOOT;
                                try
                                {
                                    if (MoveFileEx(strEmptyFile, null, flags) == false)
                                    {
                                        // If scheduling fails, the marker is deleted right away,
                                        // so it cannot stay behind after the reboot.
                                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: MoveFileEx failed, delete emptyfile");
                                        File.Delete(strEmptyFile);
                                    }
                                    else
                                    {
                                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: MoveFileEx succeeded");
                                    }
                                }
                                catch (Exception e)
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to MoveFileEx: " + strEmptyFile);
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + e.Message);
                                }
                            }
                        }
                        RebootCheckBox.Visibility = Visibility.Visible;
                        RebootCheckBox.IsEnabled = true;
                        FinishLabel.Content = LanguageManager.ResolveText("ResultRebootText");
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = Visibility.Visible;
                        FinishPanel.Visibility = Visibility.Visible;
                        ResultDescription.IsSelected = true;
                        ResultInstruction.Text = LanguageManager.ResolveText("RebootHelp");
                        ResultInstruction.Visibility = Visibility.Visible;
                        ResultInstruction.TextAlignment = TextAlignment.Left;
                        ResultInstruction.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        NewsletterURLBlock.Visibility = Visibility.Hidden;
                    }
                    else if ((m_bShowNewsletter == true) && (m_bInstallCanceled == false))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Show Newsletter");

                        // The newsletter address is looked up first under a product-specific text
                        // key, then under the generic key, and finally falls back to a fixed
                        // address. Because of the fallback, bShowNewsletter is true whenever this
                        // branch runs.
                        string NewsletterURL = LanguageManager.ResolveText("NewsletterURL" + AppProductName);
                        if (string.IsNullOrEmpty(NewsletterURL))
                        {
                            NewsletterURL = LanguageManager.ResolveText("NewsletterURL");
                        }
                        if (string.IsNullOrEmpty(NewsletterURL))
                        {
                            NewsletterURL = "http://www.newsletter.example/product-newsletter";
                        }
                        bool bShowNewsletter = !string.IsNullOrEmpty(NewsletterURL);

                        if (bShowNewsletter)
                        {
                            NewsletterHyperLink.NavigateUri = new Uri(NewsletterURL);
                            this.NewsletterURL.Text = NewsletterURL;
                            this.NewsletterURL.Visibility = Visibility.Visible;
                            NewsletterURLBlock.Visibility = Visibility.Visible;
                            NewsletterURLBlock.IsEnabled = true;
                            ResultInstruction.Text = LanguageManager.ResolveText("NewsletterInstruction");
                            ResultInstruction.Visibility = Visibility.Visible;
                            ResultInstruction.IsEnabled = true;
                        }
                    }
                }
                else
                {
                    // "X8" writes the result as eight hex digits in two's-complement form. For
                    // example, a result of -1 is logged as FFFFFFFF.
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install terminated with error: " + BootstrapperApp.Model.Result.ToString("X8"));
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Last IVM message: " + IVM.Message);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Last PGVM message: " + PGVM.Message);

                    StartAppCheckBox.Visibility = Visibility.Hidden;
                    StartAppCheckBox.IsEnabled = false;
                    RebootCheckBox.Visibility = Visibility.Hidden;
                    RebootCheckBox.IsEnabled = false;
                    // The reboot option starts hidden and m_bRebootCheck false. Only the
                    // reboot-pending codes below turn them back on.
                    m_bRebootCheck = false;

                    // These three result codes get the cache-acquire wording, followed by the hex
                    // error code.
                    if ((BootstrapperApp.Model.Result == -2147024894) || (BootstrapperApp.Model.Result == -2147023294) || (BootstrapperApp.Model.Result == -2147023293))
                    {
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateFailedInstall") + " " + LanguageManager.ResolveText("CacheAcquireFailure") + " " +
                        LanguageManager.ResolveText("ErrorCode") + " " + BootstrapperApp.Model.Result.ToString("X8");
                    }
                    else if ((BootstrapperApp.Model.Result == -2147024546) || (BootstrapperApp.Model.Result == -2147023278))
                    {
                        // For these two codes the page asks about a pending reboot instead of
                        // reporting a failure, and the reboot checkbox is enabled.
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("RebootPendingQuestion");
                        RebootCheckBox.Visibility = Visibility.Visible;
                        RebootCheckBox.IsEnabled = true;
                        m_bRebootCheck = true;
                    }
                    else if (BootstrapperApp.Model.Result != 0)
                    {
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateFailedInstall") + " " +
                        LanguageManager.ResolveText("ErrorCode") + " " + BootstrapperApp.Model.Result.ToString("X8");
                    }
                    else
                    {
                        // A failure with a result of 0 means the state was not Applied while no
                        // error code was set, so only the generic failure text is shown.
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateFailedInstall");
                    }

                    FinishLabel.Content = LanguageManager.ResolveText("Quit");
                    FinishPanel.ToolTip = FinishLabel.Content;
                    FinishLabel.Visibility = Visibility.Visible;
                    FinishPanel.Visibility = Visibility.Visible;
                }
                // Cancellation is tested after both branches and overrides their texts and
                // controls, turning off the reboot request as well.
                if (m_bInstallCanceled == true)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install was canceled");
                    ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateCanceled");
                    StartAppCheckBox.Visibility = Visibility.Hidden;
                    RebootCheckBox.Visibility = Visibility.Hidden;
                    NewsletterURLBlock.Visibility = Visibility.Hidden;
                    ResultDescription.IsSelected = true;
                    FinishLabel.Content = LanguageManager.ResolveText("Quit");
                    FinishPanel.ToolTip = FinishLabel.Content;
                    FinishLabel.Visibility = Visibility.Visible;
                    FinishPanel.Visibility = Visibility.Visible;
                    m_bRebootCheck = false;
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ResultTab finished");
                // Silent runs close straight from the result step, with no result storyboard.
                if (BootstrapperApp.IsSilentMode == true)
                {
                    CloseScreenClick(null, null);
                    return;
                }
                else
                {
                    this.BeginStoryboard((Storyboard)this.Resources["ResultEnter"]);
                }
            }

            if (UninstallResultTab.IsSelected == true)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: UninstallResultTab");
                CloseScreen.Visibility = Visibility.Hidden;
                FinishPanel.Visibility = Visibility.Visible;
                FinishLabel.Content = LanguageManager.ResolveText("Quit");
                progressBar2.Visibility = Visibility.Hidden;
                CancelButton.Visibility = Visibility.Hidden;
                UninstallResultDescription.IsSelected = true;
                ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateAppliedUninstall");
                ActionStateAppliedUninstall.Visibility = Visibility.Visible;

                // The CADCAM backup made before the uninstall is restored first, whatever the
                // uninstall result.
                RestoreTempBackup();

                if (IVM.InstallationState != InstallationState.Applied)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall terminated with error: " + BootstrapperApp.Model.Result.ToString("X8"));
                    // When the uninstall reports one of the two reboot-pending codes, it is
                    // treated as needing a restart: m_bInstallCompleted and IsRestartRequired are
                    // set, and the reboot checkbox starts checked.
                    if ((BootstrapperApp.Model.Result == -2147024546) || (BootstrapperApp.Model.Result == -2147023278))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Reboot is still pending question");
                        ActionStateAppliedUninstall.Visibility = Visibility.Hidden;
                        ActionStateFailedUninstall.Text = LanguageManager.ResolveText("ActionStateFailedUninstall") + " " + LanguageManager.ResolveText("RebootPendingQuestion");
                        ActionStateFailedUninstall.TextAlignment = TextAlignment.Center;
                        ActionStateFailedUninstall.Visibility = Visibility.Visible;
                        UninstallRebootCheckBox.Visibility = Visibility.Visible;
                        UninstallRebootCheckBox.IsEnabled = true;
                        m_bRebootCheck = true;
                        m_bInstallCompleted = true;
                        IVM.IsRestartRequired = true;
                        UninstallRebootCheckBox.IsChecked = true;
                        FinishLabel.Content = LanguageManager.ResolveText("ResultRebootText");
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = Visibility.Visible;
                        FinishPanel.Visibility = Visibility.Visible;

                    }
                    else if (BootstrapperApp.Model.Result != -2147023293)
                    {
                        // Every other failure code, except the one excluded just above, replaces
                        // the applied text with failure text that includes the cache-acquire
                        // wording and the hex code.
                        ActionStateAppliedUninstall.Visibility = Visibility.Hidden;
                        ActionStateFailedUninstall.Text = LanguageManager.ResolveText("ActionStateFailedUninstall") + " " +
                            LanguageManager.ResolveText("CacheAcquireFailure") + " " +
                            LanguageManager.ResolveText("ErrorCode") + " " + BootstrapperApp.Model.Result.ToString("X8");
                        ActionStateFailedUninstall.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // For the excluded code the error is only logged, and the page keeps the
                        // applied-uninstall text.
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall error ignored, probable cause was KB2918614 error 1316");
                    }
                }

                // Both the success and failure paths finish with the result storyboard. Silent
                // mode adds no separate close here.
                this.BeginStoryboard((Storyboard)this.Resources["ResultEnter"]);
            }
        }
    }
}
