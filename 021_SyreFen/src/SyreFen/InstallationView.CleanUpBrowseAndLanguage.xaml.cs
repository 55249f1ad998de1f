/*
 * Runs the last stage of an install or uninstall on a background worker, and handles the
 * folder-browse buttons, the localized texts and the language and region lists of the installer
 * window. ExecuteFinalCleanUp reads the mode flags, detected paths and user choices held in the
 * window's fields. On install it carries config files, extras and calibration files into the new
 * install and writes language and region settings. On uninstall it removes registry entries,
 * cached packages and the chosen data folders. When the worker finishes,
 * ExecuteFinalCleanUpCompleted marks the cleanup complete and clicks Next on the UI thread, while
 * the browse handlers feed chosen folders back into the fields that UpdateStaticText shows.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        #region Methods

        /// <summary>
        /// Matches the BackgroundWorker DoWork signature. The install side is split into two blocks
        /// on the same mode flag: the first always restores the backup and, on success outside
        /// patch mode, clears old bundle entries and takes over config files; the second runs only
        /// on success without cancel. An unsuccessful or cancelled install simply ends after the
        /// first block. The uninstall side is the else branch.
        /// </summary>
        public void ExecuteFinalCleanUp(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: ExecuteFinalCleanUp");
            string sTempDir = string.Empty;

            // Cleared at the start; only ExecuteFinalCleanUpCompleted sets it back to true, so it
            // reads false for the whole time this work runs.
            m_bFinalCleanupComplete = false;

            if (!m_bUninstallmode)
            {
                // Runs for every install outcome, success or failure, before the result is even
                // checked.
                RestoreTempBackup();

                CopyAndExecuteUpdateSearchConsole();

                // Success needs both the Applied state and a model result of zero; an applied
                // state with any nonzero result counts as a failure and skips everything below.
                bool bResultSuccessfull = (IVM.InstallationState == InstallationState.Applied) && (BootstrapperApp.Model.Result == 0);

                // RemovePreviousInstall only when installation was applied and not in PatchMode
                if (bResultSuccessfull && !m_bPatchMode)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: ExecuteRemovePreviousInstall before DeleteBAUninstallEntries ProviderKey=" + BundleUniqueID + " BAUninstallCode=" + BAUninstallCode);

                    // delete all obsolete msi and msp cache packagecodes entries
                    SPM.IgnoreUninstallCode = BAUninstallCode;
                    SPM.DeleteBAUninstallEntries(BundleUniqueID, BAUninstallCode, BundleUpgradeCode);

                    // Each related older bundle ID gets the same entry cleanup as the current one.
                    // The ToUpper comparison makes the cache check case-insensitive, so an ID
                    // differing from BAUninstallCode only in letter case keeps its cache.
                    foreach (string OldundleUniqueID in IVM.RelatedBAUninstallIDs)
                    {
                        SPM.DeleteBAUninstallEntries(OldundleUniqueID, BAUninstallCode, BundleUpgradeCode);

                        // also delete actual packages caches, not used any more, and they should only exist in the last BA cache entry
                        if (BAUninstallCode.ToUpper() != OldundleUniqueID.ToUpper())
                        {
                            SPM.DeletePackageCache(OldundleUniqueID);
                        }
                    }

                    // TakeOverConfigFiles
                    if (!m_bNoPreviousInstall && !m_bInstallCanceled && m_bTakeOverConfigFiles)
                    {
                        // All three tests must pass: a folder name is set, the folder exists and
                        // it holds something. Otherwise only the log line in the else branch is
                        // written.
                        if (!string.IsNullOrEmpty(m_TempConfigFilesFolder) && SCUtils.MyDirExists(m_TempConfigFilesFolder) && !IsDirectoryEmpty(m_TempConfigFilesFolder))
                        {
                            // The Version constructor needs a dotted numeric string such as
                            // "4.3.2"; an empty or malformed detected version makes it throw here.
                            Version vDetectedFullversion = new Version(m_DetectedBaseFullVersion);
                            Version vReferenceVersionA = new Version("4.4.0");
                            sTempDir = TrailingBackslash(m_InstallDir);
                            // Example: with the matching product name and detected version 4.3.1,
                            // CompareTo against 4.4.0 is negative, so files go to
                            // InstallDir\RescuedCfg\. With 4.4.0 itself CompareTo returns zero and
                            // the files stay in the install folder root.
                            if (m_DetectedAppProductName == "CEREC" && vDetectedFullversion.CompareTo(vReferenceVersionA) < 0)
                            {
                                sTempDir = TrailingBackslash(m_InstallDir) + "RescuedCfg\\";
                            }

                            // A failure to create the target folder is only logged; the copies
                            // below are still attempted.
                            if (!SCUtils.MyDirExists(sTempDir))
                            {
                                try
                                {
                                    Directory.CreateDirectory(sTempDir);
                                }
                                catch (Exception ex)
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: CreateDirectory Exception: " + ex.Message);
                                }
                            }
                            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Copying previous config files");
                            // Only these three masks are carried over. The temp folder is deleted
                            // recursively after all three copies, so nothing in it outlives this
                            // step.
                            CopyFilesWithFilemask(m_TempConfigFilesFolder, sTempDir, "*.cfg");
                            CopyFilesWithFilemask(m_TempConfigFilesFolder, sTempDir, "*.sets");
                            CopyFilesWithFilemask(m_TempConfigFilesFolder, sTempDir, "*.path");
                            DeleteDirectory(m_TempConfigFilesFolder, true);
                        }
                        else
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: No previous config files found");
                        }
                    }
                }
            }

            // Second install block, with success recomputed the same way as above; it also
            // requires that the install was not cancelled.
            if (!m_bUninstallmode)
            {
                // Install

                bool bResultSuccessfull = (IVM.InstallationState == InstallationState.Applied) && (BootstrapperApp.Model.Result == 0);

                if (bResultSuccessfull && !m_bInstallCanceled)
                {
                    // TLibDir
                    MoveDemoData();

                    RemoveObsoleteDataFolder();

                    // Extras
                    string sExtrasFolder = TrailingBackslash(Directory.GetCurrentDirectory()) + "Extras\\";
                    if (SCUtils.MyDirExists(m_InstallDir) && SCUtils.MyDirExists(sExtrasFolder))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Copying files from Extras to installdir: " + m_InstallDir);
                        CopyFolderRecursively(sExtrasFolder, m_InstallDir, "*.*", true, true);
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: No Extras folder found");
                    }

                    // ApolloDI
                    string sCalibrationFilesFolder = "C:\\Program Files\\Evvovik\\ApolloDI\\2Dto3D\\";
                    // The fixed source path is copied only when it exists; the target is the
                    // 2Dto3D folder under the CADCAM install root. A failed folder creation is
                    // logged and the copy is still tried.
                    if (SCUtils.MyDirExists(sCalibrationFilesFolder))
                    {
                        string sTargetPath = TrailingBackslash(m_InstallRootCADCAM) + "2Dto3D\\";
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Copying ApolloDI calibration files to: " + sTargetPath);
                        try
                        {
                            Directory.CreateDirectory(TrailingBackslash(sTargetPath));
                        }
                        catch (Exception ex)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: CreateDirectory Exception: " + ex.Message);
                        }
                        CopyFilesWithFilemask(sCalibrationFilesFolder, sTargetPath, "*.*");
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: No ApolloDI calibration files found");
                    }

                    // Without config takeover, config files already in the install folder are
                    // removed so the new install starts from its own defaults.
                    if (!m_bTakeOverConfigFiles)
                    {
                        // config files
                        DeleteConfigFiles(m_InstallDir);
                    }

                    // The appinit file is written only for a full install: the product name has no
                    // "ORTHO" in any case, and this is neither patch, update nor web installer
                    // mode. Example: if no language or region was chosen, the fields are set to
                    // "en-US" and "840" first. Those same field values are then used by the
                    // Culture and Region writes further down.
                    if (!AppProductName.ToUpper().Contains("ORTHO") && !m_bPatchMode && !m_bUpdateMode && !m_bWebInstaller)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Before WriteAppinitTextFile");
                        if (string.IsNullOrEmpty(m_AppLanguageCode))
                        {
                            m_AppLanguageCode = "en-US";
                            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Setting ApplanguageCode to default: " + m_AppLanguageCode);
                        }
                        if (string.IsNullOrEmpty(m_AppRegionCode))
                        {
                            m_AppRegionCode = "840";
                            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Setting AppRegionCode to default: " + m_AppRegionCode);
                        }
                        WriteAppinitTextFile();
                    }

                    //Delete old path 
                    if (!m_bNoPreviousInstall && m_bReplaceOldversion && !string.IsNullOrEmpty(m_DetectedApplicationPath) &&
                            SCUtils.MyDirExists(m_DetectedApplicationPath) && m_DetectedApplicationPath.ToUpper() != m_InstallDir.ToUpper())
                    {
                        // The old folder is removed only when a previous install exists, replacing
                        // it was chosen, its path exists and it differs case-insensitively from
                        // the new install folder. Installing over the same folder therefore never
                        // deletes it.
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Deleting previous install folder=" + m_DetectedApplicationPath + " + InstallDir=" + m_InstallDir);
                        DeleteDirectory(m_DetectedApplicationPath, true);
                    }

                    //App Language and region code
                    if (!m_bWebInstaller)
                    {
                        // Culture and Region are written to the install folder's config unless
                        // running as web installer, which also skips the appinit file above.
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: WriteValueToConfig Culture=" + m_AppLanguageCode);
                        LanguageManager.WriteValueToConfig(TrailingBackslash(m_InstallDir), AppProductName, AppBaseName, m_AppLanguageCode, "Culture");
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: WriteValueToConfig Region=" + m_AppRegionCode);
                        LanguageManager.WriteValueToConfig(TrailingBackslash(m_InstallDir), AppProductName, AppBaseName, m_AppRegionCode, "Region");
                    }

                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Deleting temp data backupfolders");
                    // Each same-drive temp backup folder still present is removed recursively;
                    // missing ones are skipped without error.
                    foreach (string sTempPath in m_SameDriveTempPathList)
                    {
                        if (SCUtils.MyDirExists(sTempPath))
                        {
                            // delete all Backup/safe dirs in the Data/LogsDir dir
                            DeleteDirectory(sTempPath, true);
                        }
                    }
                    //ngen
                    if (m_bRunNGEN)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Creating NGEN Install Batch");
                        // The NGEN batch is only created here; this method does not run it.
                        CreateNGENBatch();
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: ExecuteFinalCleanUp Install done");

                    // Ends the successful install path; the uninstall branch below is never
                    // reached in install mode.
                    return;
                }
            }
            else if (m_bUninstallmode)
            {
                // The NGEN uninstall batch is created before any files or folders are removed
                // below.
                if (m_bRunNGEN)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Creating NGEN Uninstall Batch");
                    CreateNGENUninstallBatch();
                }
                // Uninstall

                // Check if there are other Evvovik apps in the installroot dir before deleting something elsewhere
                // just in case installroot points to a partially shareable dir in root of drive, for example, C:\ .
                // note that it might still the wrong DetectedApplicationPath due to migrations from previous versions

                if (!string.IsNullOrEmpty(m_DetectedInstallRoot) && !string.IsNullOrEmpty(m_DetectedApplicationPath))
                {
                    // The result is inverted: true means FindEvvovikAppsInFolder found no other
                    // application under <root>\CADCAM\ besides the detected path. The deletions of
                    // the install root further down depend on this flag.
                    m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath);

                    // SPM gets the same flag for its own deletions. When root or path is empty,
                    // the else branch leaves m_bNoOtherEvvovikApps at its earlier value, and the
                    // install-root deletions at the end then use that value.
                    SPM.NoOtherEvvovikApps = m_bNoOtherEvvovikApps;
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: NoOtherEvvovikApps in DetectedApplicationPath: " + m_bNoOtherEvvovikApps.ToString());
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Could not check NoOtherEvvovikApps with DetectedInstallRoot=" + m_DetectedInstallRoot + " DetectedApplicationPath=" + m_DetectedApplicationPath);
                }

                // SPM receives the current install roots before any of its delete calls below run.
                SPM.InstallRoot = m_InstallRoot;
                SPM.InstallRootCADCAM = m_InstallRootCADCAM;
                SPM.InstallDir = m_InstallDir;

                // The portal temp folder is removed only when the base name contains "CONNECT" in
                // any case and the matching uninstall option is set.
                if (AppBaseName.ToUpper().Contains("CONNECT") && m_bUninstallConnectInternetPortalTemp)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteDir " + m_ConnectInternetPortalTemp);
                    DeleteDirectory(m_ConnectInternetPortalTemp, true);
                }

                if (!string.IsNullOrEmpty(m_DetectedProductCode))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteProductRegistry: " + m_DetectedProductCode + " UninstallDevicesRegistry: " + m_bUninstallDevicesRegistry.ToString());
                    // AddEvvovikRegistry is set before the delete call so that the device registry
                    // choice applies to it.
                    SPM.AddEvvovikRegistry = m_bUninstallDevicesRegistry;
                    SPM.DeleteProductRegistryByProductDefinition(m_DetectedProductCode, BundleUniqueID, "App");


                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall removing DetectedPreviousProductsList");
                    // A previous product's registry entry is removed only when its application
                    // path equals the detected path, compared case-insensitively and with trailing
                    // backslashes added, and its code differs from the detected code. The first
                    // item failing this test ends the loop. Example: list [A, B, C], where A
                    // matches and B has another path: A is deleted, B is skipped, C is never
                    // looked at.
                    if (m_DetectedPreviousProductsList.Count > 0)
                    {
                        foreach (string sItem in m_DetectedPreviousProductsList)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: ExecuteRemovePreviousInstall before DeleteProductRegistry: " + sItem);

                            string OldPreviousAppPath = SPM.GetProductDefinitionApplicationPath(sItem);
                            // FD 167691: Common installroot folder, but different application so the comparison is with ApplicationPath
                            if (!string.IsNullOrEmpty(OldPreviousAppPath) && !string.IsNullOrEmpty(m_DetectedApplicationPath) &&
                                TrailingBackslash(m_DetectedApplicationPath).ToUpper() == TrailingBackslash(OldPreviousAppPath).ToUpper()
                                && sItem != m_DetectedProductCode)
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteProductRegistry: " + sItem + " DeleteEvvovikRegistry: " + m_bUninstallDevicesRegistry.ToString());
                                SPM.DeleteProductRegistryByProductDefinition(sItem, BundleUniqueID, "App");
                            }
                            else
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Skipping DeleteProductRegistry: " + sItem + " ApplicationPath: " + OldPreviousAppPath);
                                break;
                            }
                        }
                    }
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteBAUninstallEntries");
                // Entries under both the bundle ID and BAUninstallCode are removed with an empty
                // second argument. The install path passes BAUninstallCode there instead.
                SPM.DeleteBAUninstallEntries(BundleUniqueID, string.Empty, BundleUpgradeCode);
                SPM.DeleteBAUninstallEntries(BAUninstallCode, string.Empty, BundleUpgradeCode);
                // Remove BAUninstallEntries - only the latest package should be removed by this Uninstall. Other applications will take care for their own BAUninstallEntries on their install
                foreach (string sOldBAUninstallCode in IVM.RelatedBAUninstallIDs)
                {
                    SPM.DeleteBAUninstallEntries(sOldBAUninstallCode, BAUninstallCode, BundleUpgradeCode);
                    // also delete actual packages caches, not used any more
                    SPM.DeletePackageCache(sOldBAUninstallCode);
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteEmptyEvvovikShortcutFolder");
                SPM.DeleteEmptyEvvovikShortcutFolder();

                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before RenameCADCAMSubdirsTemp");
                // Built from the detected root, not the current one, and used only after the data
                // folders have been removed below.
                string AllProductsInstallroot = TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\";

                // The temp backup is restored again on uninstall, before the chosen data folders
                // are deleted.
                RestoreTempBackup();

                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteAppDir");
                // Each detected folder is removed only when its own uninstall option is set; the
                // options are independent, so any mix of folders can remain.
                if (m_bUninstallData)
                {
                    DeleteAppDir(m_DetectedDataDir);
                }
                if (m_bUninstallTLib)
                {
                    DeleteAppDir(m_DetectedTLibDir);
                }
                if (m_bUninstallStackdata)
                {
                    DeleteAppDir(m_DetectedStackdataDir);
                }
                if (m_bUninstallCommonData)
                {
                    DeleteAppDir(m_DetectedCommonDataDir);
                }
                if (m_bUninstallLogs)
                {
                    DeleteAppDir(m_DetectedLogsDir);
                }
                if (m_bUninstallTLibBio)
                {
                    DeleteAppDir(m_DetectedTLibBioDir);
                }
                if (m_bUninstallCAMdata)
                {
                    DeleteAppDir(m_DetectedCAMdataDir);
                }

                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Deleting temp data backupfolders");
                // Same temp backup cleanup as on install, after the data folders are gone.
                foreach (string sTempPath in m_SameDriveTempPathList)
                {
                    if (SCUtils.MyDirExists(sTempPath))
                    {
                        // delete all Backup/safe dirs in the Data/LogsDir dir
                        DeleteDirectory(sTempPath, true);
                    }
                }
                // The application folder is deleted recursively here if it survived the uninstall.
                if (SCUtils.MyDirExists(m_DetectedApplicationPath))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: DetectedApplicationPath still exists, deleting now: " + m_DetectedApplicationPath);
                    DeleteDirectory(m_DetectedApplicationPath, true);
                }
                if (SCUtils.MyDirExists(AllProductsInstallroot))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: InstallrootCADCAM still exists: " + AllProductsInstallroot);
                    if (m_bNoOtherEvvovikApps)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Uninstall before DeleteDir " + AllProductsInstallroot);
                        // Remove the "CADCAM" folder here since FinalCleanup is always executed and this folder should not remain after uninstall
                        // also should not be shared with others using ProductDefinitions so the normal Uninstall fails.
                        // Finally it could be a partially shared folder like C:\program files (x86)\evvovik.
                        // App dirs have been removed above if choosed, so only empty sub dirs will be removed
                        DeleteEmptySubDirectories(AllProductsInstallroot);
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: FindEvvovikAppsInFolder true for " + AllProductsInstallroot);
                    }
                }
                // no remaining Evvovik applications, so try to delete the empty dirs
                if (m_bNoOtherEvvovikApps && !string.IsNullOrEmpty(m_DetectedInstallRoot) && SCUtils.MyDirExists(m_DetectedInstallRoot))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Deleting dir and empty subdirs: " + m_DetectedInstallRoot);
                    DeleteEmptySubDirectories(m_DetectedInstallRoot);
                }

                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: ExecuteFinalCleanUp uninstall done");
            }
        }

        /// <summary>
        /// Matches the BackgroundWorker RunWorkerCompleted signature. It sets the completion flag
        /// first, then raises Next's Click through Dispatcher.Invoke, which waits until the UI
        /// thread has handled it, so the wizard moves on after the cleanup.
        /// </summary>
        void ExecuteFinalCleanUpCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: ExecuteFinalCleanUpCompleted");
            m_bFinalCleanupComplete = true;
            this.Dispatcher.Invoke(() =>
            {
                Next.RaiseEvent((new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent)));
            });
        }

        /// <summary>
        /// Each report adds exactly one to the progress value, whatever percentage the report
        /// carries.
        /// </summary>
        void BackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            PGVM.Progress = PGVM.Progress + 1;
        }

        /// <summary>
        /// Creates the start folder if it is missing so the picker can open there, and remembers
        /// that it did. A picked folder is used only when the dialog returns OK and
        /// CheckPathValidity accepts it; otherwise the input folder is returned unchanged.
        /// </summary>
        private string FolderBrowse(string inputfolder)
        {
            bool bDeleteTestDir = false;
            string targetpath = inputfolder;
            // check if we can create the folder chosen
            try
            {
                if (!SCUtils.MyDirExists(inputfolder))
                {
                    Directory.CreateDirectory(inputfolder);
                    bDeleteTestDir = true;
                }
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: FolderBrowse Exception: " + ex.Message);
            }
            Evvovik_Converter.FolderBrowser2 fbr = new Evvovik_Converter.FolderBrowser2();
            fbr.DirectoryPath = inputfolder;
            System.Windows.Forms.DialogResult result = fbr.ShowDialog(null, Evvovik_Converter.FolderBrowser2.FOS.FOS_PICKFOLDERS, false);
            if (result == System.Windows.Forms.DialogResult.OK && CheckPathValidity(fbr.DirectoryPath))
            {
                inputfolder = fbr.DirectoryPath;
            }
            // test folder has been created or the user aborted the selection, remove the test folder as it might not be used and is empty anyway
            if (bDeleteTestDir && targetpath.ToUpper() != inputfolder.ToUpper())
            {
                // Runs only when this method created the folder and the result differs from it,
                // compared case-insensitively.
                DeleteEmptySubDirectories(targetpath);
            }

            return inputfolder;
        }

        /// <summary>
        /// UNC paths are refused with a message and no field changes. A new root is taken when
        /// updating the previous install is allowed or the root differs from the detected one.
        /// Example: detected C:\Apps\X and picked c:\apps\x\ compare equal after ToUpper and
        /// trailing backslashes, so they are refused unless updating is allowed.
        /// SetupApplicationFolders then rebuilds the dependent folders from the new root before the
        /// text and static labels refresh.
        /// </summary>
        private void InstalldirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string sTempInstallRoot = FolderBrowse(m_InstallRoot);

            // For FD187118, check for UNC path, RDP does not work with installing to a network drive - setup would need access
            if (IsUNCPath(sTempInstallRoot))
            {
                // Show message and do not accept UNC pathes
                new GenericMessageBox(LanguageManager.ResolveText("InvalidPath"), MessageTypes.ErrorMessage, ButtonTypes.OK, AppProductName)
                {
                    Owner = this
                }.ShowDialog();
                return;
            }

            if (m_bUpdatePreviousAllowed || TrailingBackslash(sTempInstallRoot.ToUpper()) != TrailingBackslash(m_DetectedInstallRoot.ToUpper()))
            {
                // FD189251: if no previous installation was detected and no detected installroot is empty allow to change to the proposed value
                m_InstallRoot = sTempInstallRoot;
                SetupApplicationFolders();
                InstallDirText.Text = m_InstallDir;
                ProductConfigurationInfo.MainInstallDir = m_InstallDir;
                UpdateStaticText();
            }
            else
            {
                // Show message that no change was possible
                new GenericMessageBox(LanguageManager.ResolveText("InvalidPath"), MessageTypes.ErrorMessage, ButtonTypes.OK, AppProductName)
                {
                    Owner = this
                }.ShowDialog();
            }
        }

        /// <summary>
        /// The result always ends in a backslash, and "Data\" is appended unless it already ends in
        /// \DATA\ or equals the detected data folder, both checked case-insensitively. Example:
        /// D:\Work becomes D:\Work\Data\. For a UNC result, DataDirText was already set and shows
        /// that path, the field falls back to its value from before the dialog, and the UNC path is
        /// kept in m_StoredDataDir.
        /// </summary>
        private void DatadirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string sTempDataDir = m_DataDir;
            m_DataDir = TrailingBackslash(FolderBrowse(m_DataDir));
            if (!m_DataDir.ToUpper().EndsWith("\\DATA\\") && m_DataDir.ToUpper() != m_DetectedDataDir.ToUpper())
            {
                m_DataDir = m_DataDir + "Data\\";
            }
            DataDirText.Text = m_DataDir;
            // For FD187118, check for UNC path, RDP does not work with installing to a network drive - setup would need access
            if (IsUNCPath(m_DataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: WARNING - DataDir is UNC Path: " + m_DataDir);
                m_StoredDataDir = m_DataDir;
                // Set DataDir to lokal Datadir if available or default
                m_DataDir = sTempDataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Resetting DataDir to lokal Path: " + m_DataDir);
            }
        }

        /// <summary>
        /// Same pattern as the data folder with "CommonData\" as the suffix. Example: E:\Shared
        /// becomes E:\Shared\CommonData\. A UNC result is stored in m_StoredCommonDataDir and the
        /// field goes back to its value from before the dialog.
        /// </summary>
        private void CommonDataDirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string sTempCommonDataDir = m_CommonDataDir;
            m_CommonDataDir = TrailingBackslash(FolderBrowse(m_CommonDataDir));
            if (!m_CommonDataDir.ToUpper().EndsWith("\\COMMONDATA\\") && m_CommonDataDir.ToUpper() != m_DetectedCommonDataDir.ToUpper())
            {
                m_CommonDataDir = m_CommonDataDir + "CommonData\\";
            }
            CommonDataDirText.Text = m_CommonDataDir;
            // For FD187118, check for UNC path, RDP does not work with installing to a network drive - setup would need access
            if (IsUNCPath(m_CommonDataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: WARNING - CommonDataDir is UNC Path: " + m_CommonDataDir);
                m_StoredCommonDataDir = m_CommonDataDir;
                // Set DataDir to lokal Datadir if available or default
                m_CommonDataDir = sTempCommonDataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Resetting CommonDataDir to lokal Path: " + m_CommonDataDir);
            }
        }

        /// <summary>
        /// Appends "TLibBio\" unless the path already ends in \TLIBBIO\ or equals the detected
        /// folder, both case-insensitive. Example: F:\Libs becomes F:\Libs\TLibBio\.
        /// </summary>
        private void TLibdirBrowse_Click(object sender, RoutedEventArgs e)
        {
            m_TLibBioDir = TrailingBackslash(FolderBrowse(m_TLibBioDir));
            if (!m_TLibBioDir.ToUpper().EndsWith("\\TLIBBIO\\") && m_TLibBioDir.ToUpper() != m_DetectedTLibBioDir.ToUpper())
            {
                m_TLibBioDir = m_TLibBioDir + "TLibBio\\";
            }
            TLibDirText.Text = m_TLibBioDir;
        }

        /// <summary>
        /// Same pattern with "CAMdata\" as the suffix. A UNC result is kept in m_StoredCAMdataDir
        /// and the field goes back to its value from before the dialog.
        /// </summary>
        private void CAMdatadirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string sTempCAMdataDir = m_CAMdataDir;
            m_CAMdataDir = TrailingBackslash(FolderBrowse(m_CAMdataDir));
            if (!m_CAMdataDir.ToUpper().EndsWith("\\CAMDATA\\") && m_CAMdataDir.ToUpper() != m_DetectedCAMdataDir.ToUpper())
            {
                m_CAMdataDir = m_CAMdataDir + "CAMdata\\";
            }
            CAMdataDirText.Text = m_CAMdataDir;
            // For FD187118, check for UNC path, RDP does not work with installing to a network drive - setup would need access
            if (IsUNCPath(m_CAMdataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: WARNING - CommonDataDir is UNC Path: " + m_CAMdataDir);
                m_StoredCAMdataDir = m_CAMdataDir;
                // Set DataDir to lokal Datadir if available or default
                m_CAMdataDir = sTempCAMdataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Resetting CommonDataDir to lokal Path: " + m_CAMdataDir);
            }
        }

        #region Language management methods

        public string GetCurrentLang()
        {
            return LanguageManager.GetSelLang().languageCode;
        }

        /// <summary>
        /// Points the XAML "Lang" data provider at the selected language file's absolute path so
        /// bound texts reload, then refreshes the texts that code sets directly.
        /// </summary>
        public void UpdateLang()
        {
            string sXMLLanguageFile = LanguageManager.GetSelLangFullPath();
            xmlDataLanguage = (XmlDataProvider)FindResource("Lang");
            xmlDataLanguage.Source = new Uri(sXMLLanguageFile, UriKind.Absolute);
            UpdateStaticText();
        }

        /// <summary>
        /// The header and instruction texts get a trailing space so the product name does not run
        /// into them. A web installer shows the window Title instead. With an empty AppFullName the
        /// labels keep their earlier content and only a log line is written. The path boxes are
        /// then re-synced from the fields, so this also refreshes the display after a browse.
        /// </summary>
        public void UpdateStaticText()
        {
            string sWelcomeHeader = string.Empty;
            string sUninstallInstruction = string.Empty;

            sWelcomeHeader = LanguageManager.ResolveText("WelcomeHeader");
            if (sWelcomeHeader[sWelcomeHeader.Length - 1] != ' ') sWelcomeHeader += " ";
            // FD 199266 Web installer has only a "Title" temporarily received by the local server's bakground poxy (call to web service)
            sUninstallInstruction = LanguageManager.ResolveText("UninstallInstruction");
            if (sUninstallInstruction[sUninstallInstruction.Length - 1] != ' ') sUninstallInstruction += " ";
            if (m_bWebInstaller)
            {
                WelcomeLabel.Content = Title;
                UninstallInstruction.Text = Title;
                // could show it in InstallationView without using progress bar
                SetupInstructions.Text = LanguageManager.ResolveText("SCCInstallSetupInstructions");
            }
            else if (!string.IsNullOrEmpty(AppFullName))
            {
                WelcomeLabel.Content = sWelcomeHeader + AppFullName;
                UninstallInstruction.Text = sUninstallInstruction + AppFullName;
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: AppFullName is empty");
            }
            // FD196166 Mini ES Setup: Selected Old Directory if old version is found deactivated
            InstallDirText.Text = m_InstallDir;
            DataDirText.Text = m_DataDir;
            CommonDataDirText.Text = m_CommonDataDir;
            TLibDirText.Text = m_TLibBioDir;
            CAMdataDirText.Text = m_CAMdataDir;
            DetectedVersionVar.Text = m_DetectedAppFullName;
            DetectedVersionVar.ToolTip = m_DetectedApplicationPath;
            DetectedPathVar.Text = m_DetectedApplicationPath;

            DeleteAllCheckBox.Content = LanguageManager.ResolveText("DeleteAllCheckBox");
            DeleteApplicationCheckBox.Content = LanguageManager.ResolveText("DeleteApplicationCheckBox");
            DeleteCAMdatadirCheckBox.Content = LanguageManager.ResolveText("DeleteCAMdatadirCheckBox");
            DeleteCommonDatadirCheckBox.Content = LanguageManager.ResolveText("DeleteCommonDatadirCheckBox");
            DeleteDatadirCheckBox.Content = LanguageManager.ResolveText("DeleteDatadirCheckBox");
            DeleteLogsDirCheckBox.Content = LanguageManager.ResolveText("DeleteLogsDirCheckBox");
            DeleteRegistryCheckBox.Content = LanguageManager.ResolveText("DeleteRegistryCheckBox");
            DeleteTLibDirCheckBox.Content = LanguageManager.ResolveText("DeleteTLibdirCheckBox");
            DeleteTLibBioDirCheckBox.Content = LanguageManager.ResolveText("DeleteTLibBioDirCheckBox");
            DeleteStackdataDirCheckBox.Content = LanguageManager.ResolveText("DeleteStackdataDirCheckBox");

            AppSettingsLabel.Content = LanguageManager.ResolveText("AppSettings");
            ConfigurationLabel.Content = LanguageManager.ResolveText("ConfigurationSettings");

            NextLabel.Content = LanguageManager.ResolveText("Next");


            ResultStartDescriptionTextBlock.Text = LanguageManager.ResolveText("ResultStartDescription");
        }

        #endregion

        /// <summary>
        /// ProductAppLanguages is split on ";" and newlines with empty parts dropped. Example:
        /// "de-DE;en-US" plus a newline and "fr-FR;" gives three codes. An empty setting, or one
        /// holding only separators, falls back to a copy of the built-in twelve-code list.
        /// </summary>
        public void FillApplanguageCodeList()
        {
            ArrayList a_lang = new ArrayList { "de-DE", "en-GB", "en-US", "es-ES", "fr-FR", "it-IT", "ja-JP", "ko-KR", "pt-BR", "ru-RU", "zh-CN", "zh-TW" };

            string[] CountryCodeSeparator = { ";", Environment.NewLine };
            if (string.IsNullOrEmpty(ProductAppLanguages))
            {
                m_AppLanguageCodeList = (ArrayList)a_lang.Clone();
            }
            else
            {
                string[] configLanguages = ProductAppLanguages.Split(CountryCodeSeparator, StringSplitOptions.RemoveEmptyEntries);
                if (configLanguages.Length > 0)
                {
                    m_AppLanguageCodeList = new ArrayList(configLanguages);
                }
                else
                {
                    m_AppLanguageCodeList = (ArrayList)a_lang.Clone();
                }
            }
            string sAppLanguageCodeList = string.Join(";", m_AppLanguageCodeList.ToArray());
            BootstrapperApp.Model.Engine.Log(LogLevel.Standard, "IV: Applanguagecodelist=" + sAppLanguageCodeList);
        }

        /// <summary>
        /// Language names are built in the same order as m_AppLanguageCodeList. An empty current
        /// code is filled from the detected code if valid, else from the installer code if valid,
        /// else "en-US". The selection is then made by native name, not by code.
        /// </summary>
        public void LoadSelectionBoxes()
        {
            ArrayList languages = new ArrayList();

            // create native language names from codes
            foreach (string localLanguage in m_AppLanguageCodeList)
            {
                languages.Add(LanguageManager.GetNativeNameFromLangCode(localLanguage));
            }

            //fill app language selection box
            AppLanguageSelectionBox.ItemsSource = languages;
            // try to take over from detected version or installer lang code
            if (string.IsNullOrEmpty(m_AppLanguageCode))
            {
                if ( !string.IsNullOrEmpty(m_DetectedAppLanguageCode) && LanguageManager.IsValidAppLang(m_DetectedAppLanguageCode, m_AppLanguageCodeList))
                {
                    m_AppLanguageCode = m_DetectedAppLanguageCode;
                }
                else if (LanguageManager.IsValidAppLang(m_InstallerLanguageCode, m_AppLanguageCodeList))
                {
                    m_AppLanguageCode = m_InstallerLanguageCode;
                }
                else
                {
                    m_AppLanguageCode = "en-US";
                }
            }
            AppLanguageSelectionBox.SelectedItem = LanguageManager.GetNativeNameFromLangCode(m_AppLanguageCode);
            AppLanguageSelectionBox.IsEnabled = true;

            //fill app region filter selection box and the installation setting app region combobox
            {
                // sort the list of EvvovikRegion entries based on the region resource name and fill the region settings lists
                List<string> a_EvvovikRegion = new List<string>();
                string sDefaultvalue = LanguageManager.ResolveText("RegionlistDefaultValue");
                if (sDefaultvalue[0] != ' ') sDefaultvalue = " " + sDefaultvalue; // small hack to ensure sorting with localized " <Nicht gesetzt>" entry on top, *after* " less than A"

                a_EvvovikRegion.Add(sDefaultvalue);
                // m_RegionCodeList keeps insertion order: default entry first, then one numeric
                // code per EvvovikRegion.List entry. a_EvvovikRegion is sorted below and
                // m_RegionCodeList is not, so an index into the sorted display list does not point
                // at the matching code here.
                m_RegionCodeList.Add(sDefaultvalue);
                foreach (EvvovikRegion tcLang in EvvovikRegion.List)
                {
                    a_EvvovikRegion.Add(tcLang.LocalizedName(m_InstallerLanguageCode));
                    m_RegionCodeList.Add(tcLang.NumericCode);
                }
                a_EvvovikRegion.Sort();

                AppRegionSelectionBox.ItemsSource = a_EvvovikRegion;
                RegionSettingsAppRegionSelectionBox.ItemsSource = a_EvvovikRegion;
                // The region settings box gets the default entry only when no region was
                // requested; otherwise its selection is left as it was.
                if (string.IsNullOrEmpty(m_AppRegion))
                {
                    // no specific selection requested yet in registry or configfile
                    RegionSettingsAppRegionSelectionBox.SelectedItem = a_EvvovikRegion[a_EvvovikRegion.IndexOf(sDefaultvalue)];
                }

                if (string.IsNullOrEmpty(m_DetectedAppRegionCode))
                {
                    AppRegionSelectionBox.SelectedItem = a_EvvovikRegion[a_EvvovikRegion.IndexOf(sDefaultvalue)];
                }
                else
                {
                    // The detected code is matched against each region's NumericCode. The
                    // selection uses that region's localized name looked up in the sorted list,
                    // and with no match nothing is selected.
                    foreach (EvvovikRegion tcLang in EvvovikRegion.List)
                    {
                        if (tcLang.NumericCode == m_DetectedAppRegionCode )
                        {
                            AppRegionSelectionBox.SelectedItem = a_EvvovikRegion[a_EvvovikRegion.IndexOf(tcLang.LocalizedName(m_InstallerLanguageCode))];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The TextBlock's Uid holds the target that is started. Marking the event handled stops it
        /// from being passed on to parent elements.
        /// </summary>
        private void link_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var link = (TextBlock)sender;
            string targeturi = link.Uid;
            Process.Start(new ProcessStartInfo(targeturi));
            e.Handled = true;
        }

        #endregion
    }
}
