/*
 * Helpers and WPF event handlers for the installer window. They cover file-system work (moving
 * folder trees, deleting directories, spotting earlier installations, building per-drive temp
 * folders) and system queries (installed hotfixes, Windows Update history, running processes,
 * netsh firewall rules). They also cover the option pages. Most handlers record the user's choice
 * in the window's m_ fields and then enable or dim controls. The Next button is the shared
 * control: full opacity when enabled and 0.2 when disabled. Several handlers flip their flag on
 * every click instead of reading the checkbox, so each flag stays correct only if every click
 * reaches its handler.
 */
namespace SyreFen
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using global::BootstrapperApp.Model;
    using Ionic.Zip;
    using WUApiLib;

    using Engine = global::BootstrapperApp.Model.Engine;

    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Moves every file, and if recursive every subfolder, from sourceFolder into destFolder,
        /// creating destFolder when needed. It moves entries and never copies them, and it leaves
        /// the emptied source folders in place. It returns false if the destination cannot be
        /// created or an exception stops the walk. It also returns false if any nested call fails,
        /// but the other subfolders are still processed.
        /// </summary>
        public static bool MoveFolderRecursively(string sourceFolder, string destFolder, string filemask, bool overwriteexisting, bool recursive)
        {
            Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively: " + filemask + " from " + sourceFolder + " to: " + destFolder);
            bool retval = true;

            // create the folder if it does not exist
            if (!SCUtils.MyDirExists(destFolder))
            {
                try
                {
                    Directory.CreateDirectory(destFolder);
                }
                catch (Exception exx)
                {
                    Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + exx.Message);
                    return false;
                }
            }

            // move the files
            try
            {
                // move files first
                string[] matchingfilepaths = Directory.GetFiles(sourceFolder);
                // A file whose name already exists at the destination is left where it is, so
                // after a run the source can still hold files that clash with the target.
                foreach (string filepath in matchingfilepaths)
                {
                    // get the filename from path
                    string fileshortname = Path.GetFileName(filepath);
                    string filelongname = new FileInfo(filepath).Name;

                    // the destination path 
                    string destinationpath = Path.Combine(destFolder, fileshortname);

                    // move the file only if the destination file does not yet exist
                    if (!SCUtils.MyFileExists(destinationpath))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: MoveFile: " + fileshortname + " from: " + sourceFolder + " to: " + destFolder);
                        File.Move(filepath, destinationpath);
                    }
                    else
                    {
                        Engine.Log(LogLevel.Verbose, "IV: MoveFile exists already: " + destinationpath);
                    }
                }

                if (recursive)
                {
                    string[] matchingdirpaths = Directory.GetDirectories(sourceFolder);
                    foreach (string dirpath in matchingdirpaths)
                    {
                        // current directory file name
                        string currentdirectoryname = Path.GetFileName(dirpath);

                        // the destination path 
                        string destinationpath = Path.Combine(destFolder, currentdirectoryname);

                        // The subfolder is handled by the same method with its own destination
                        // path, so a tree such as src\a\b ends up as dest\a\b. A failure here only
                        // clears retval, and the loop goes on to the next sibling.
                        if (!MoveFolderRecursively(dirpath, destinationpath, filemask, overwriteexisting, recursive))
                        {
                            retval = false;
                        }
                    }
                }
            }
            catch (Exception exx)
            {
                // An exception ends the whole walk at once. Files and subfolders moved before the
                // failure stay at the destination, and the rest remain in the source.
                Engine.Log(LogLevel.Verbose, "IV: Exception in MoveFolderRecursively: " + exx.Message);
                return false;
            }

            return retval;
        }

        /// <summary>
        /// Reports whether any direct subfolder of installrootcadcam looks like an installed
        /// product or app. It matches folder names against the product manager's name lists and
        /// skips the folder equal to ignorepath. On a match it also turns on the uninstall "keep"
        /// flags, which this method only ever sets to true. A missing root folder returns false and
        /// leaves the flags untouched.
        /// </summary>
        private bool FindEvvovikAppsInFolder(string installrootcadcam, string ignorepath)
        {
            bool retval = false;

            string currentshortname = string.Empty;
            string currentfullname = string.Empty;

            // check whether CADCAM dir exists
            if (!SCUtils.MyDirExists(installrootcadcam))
            {
                return false;
            }

            // search the CADCAM directory for already available recognized Evvovik application installations, but ignore eventually a certain path
            string[] installedproductdirpaths = Directory.GetDirectories(installrootcadcam);
            foreach (string dirpath in installedproductdirpaths)
            {
                // The full name gets a trailing backslash before the case-insensitive comparison,
                // so ignorepath matches only if it ends in a backslash too.
                currentfullname = new DirectoryInfo(dirpath).FullName;
                currentfullname = TrailingBackslash(currentfullname);

                if (string.IsNullOrEmpty(ignorepath) || currentfullname.ToUpper() != ignorepath.ToUpper())
                {
                    currentshortname = new DirectoryInfo(dirpath).Name;

                    // check product names
                    foreach (string prodname in EvvovikProductManager.ProductNames)
                    {
                        // Because && binds tighter than ||, this reads as "exact name match, or a
                        // prefix match that is not one of the two excluded names". For example, a
                        // folder named after a product plus " 2" counts through the prefix test,
                        // while "CONNECT CENTER" counts only if a product name is exactly that
                        // text.
                        if (currentshortname.ToUpper() == prodname.ToUpper() 
                            || currentshortname.ToUpper().StartsWith(prodname.ToUpper()) 
                                && currentshortname.ToUpper() != "EVVOVIK CONNECT CENTER" 
                                && currentshortname.ToUpper() != "CONNECT CENTER")
                        {
                            retval = true;

                            // Product names containing INLAB or PREMIUM also turn on keeping the
                            // CAM data. Other matches leave that flag as it was.
                            if (prodname.ToUpper().Contains("INLAB") || prodname.ToUpper().Contains("PREMIUM"))
                            {
                                m_bUninstallKeepCAMdata = true;
                            }
                        }
                    }

                    // check appproduct names
                    foreach (string appprodname in EvvovikProductManager.AppProductNames)
                    {
                        if (currentshortname.ToUpper() == appprodname.ToUpper() 
                            || currentshortname.ToUpper().StartsWith(appprodname.ToUpper()) 
                                && currentshortname.ToUpper() != "EVVOVIK CONNECT CENTER" 
                                && currentshortname.ToUpper() != "CONNECT CENTER")
                        {
                            retval = true;

                            if (appprodname.ToUpper().Contains("INLAB") || appprodname.ToUpper().Contains("PREMIUM"))
                            {
                                m_bUninstallKeepCAMdata = true;
                            }
                        }
                    }
                }
            }

            // Any recognized installation means the shared data, libraries, logs and stack data
            // are kept on uninstall.
            if (retval)
            {
                m_bUninstallKeepData = true;
                m_bUninstallKeepTLib = true;
                m_bUninstallKeepTLibBio = true;
                m_bUninstallKeepCommonData = true;
                m_bUninstallKeepLogs = true;
                m_bUninstallKeepStackdata = true;
            }

            return retval;
        }

        /// <summary>
        /// Returns true when the folder can be removed without losing anything the installer does
        /// not know about. That is the case when the folder is missing, is empty, or holds only
        /// known subfolders. Only subdirectories are compared, so loose files in the folder do not
        /// change the result.
        /// </summary>
        private bool NoUnknownFilesOrFolders(string dirnanme)
        {
            bool canbedeleted = true;
            string currentdirname = string.Empty;

            if (!SCUtils.MyDirExists(dirnanme))
            {
                return true;
            }

            if (IsDirectoryEmpty(dirnanme))
            {
                return true;
            }

            string[] subdirs = Directory.GetDirectories(dirnanme);
            foreach (string subdir in subdirs)
            {
                currentdirname = new DirectoryInfo(subdir).Name;

                // A subfolder is known if its full path equals the detected application path (both
                // with trailing backslash, case-insensitive), or if its name is AppDirName or
                // CADCAM. The first other subfolder ends the scan.
                if (TrailingBackslash(subdir).ToUpper() != TrailingBackslash(m_DetectedApplicationPath).ToUpper() &&
                    currentdirname.ToUpper() != AppDirName.ToUpper() &&
                    currentdirname.ToUpper() != "CADCAM")
                {
                    // unknown file or directory included here
                    canbedeleted = false;
                    break; // get out of this foreach loop
                }
            }

            return canbedeleted;
        }

        /// <summary>
        /// Returns the full path of the folder that contains the given path. For a root such as
        /// "C:\", DirectoryInfo.Parent is null and reading FullName throws.
        /// </summary>
        private string GetParentDir(string myfilename)
        {
            DirectoryInfo diParent = new DirectoryInfo(myfilename);
            return diParent.Parent.FullName;
        }

        /// <summary>
        /// Passes the delete on to the product manager. Any exception is logged with the path and
        /// the recursive flag and then swallowed, so callers cannot tell whether the delete
        /// succeeded.
        /// </summary>
        public static void DeleteDirectory(string path, bool recursive)
        {
            try
            {
                EvvovikProductManager.DeleteDirectory(path, recursive);
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in DeleteDirectory path: " + path + " recursive=" + recursive.ToString());
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only for an existing directory with no files or subfolders. A missing path
        /// gives false, so callers that treat missing as empty must check existence first.
        /// </summary>
        public bool IsDirectoryEmpty(string path)
        {
            if (SCUtils.MyDirExists(path))
            {
                IEnumerable<string> items = Directory.EnumerateFileSystemEntries(path);
                using (IEnumerator<string> en = items.GetEnumerator())
                {
                    // Asking the lazy enumeration for one entry stops after the first item, so a
                    // large folder is not listed in full.
                    return !en.MoveNext();
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as DeleteDirectory: the product manager does the work, and failures are
        /// only logged.
        /// </summary>
        private static void DeleteEmptySubDirectories(string startLocation)
        {
            try
            {
                EvvovikProductManager.DeleteEmptySubDirectories(startLocation);
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in DeleteEmptySubDirectories path: " + startLocation);
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks the WMI Win32_QuickFixEngineering list for a hotfix whose HotFixID equals kbname,
        /// ignoring case. The match must be the whole ID, e.g. "kb123" matches "KB123" but not
        /// "KB1234". Errors during enumeration go to the console and leave the result false.
        /// </summary>
        public bool IsWindowsUpdateInstalled(string kbname)
        {
            bool retval = false;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT HotFixID FROM Win32_QuickFixEngineering");
            ManagementObjectCollection HotFixs = searcher.Get();

            try
            {
                foreach (ManagementObject HotFix in HotFixs)
                {
                    if (HotFix["HotFixID"].ToString().ToUpper() == kbname.ToUpper())
                    {
                        retval = true;
                        break;
                    }
                }
            }
            catch (Exception exx)
            {
                System.Console.WriteLine("Something went wrong: " + exx.Message);
            }

            return retval;
        }

        /// <summary>
        /// Searches the entire Windows Update history, from entry 0 to the reported total count,
        /// for an entry whose title contains kbname, ignoring case. It returns on the first hit.
        /// </summary>
        public bool IsWindowsUpdateInHistory(string kbname)
        {
            bool retval = false;

            // The COM class for this CLSID is created at run time and cast to the WUApiLib
            // UpdateSession interface, which supplies the history searcher.
            UpdateSession uSession = (UpdateSession)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")));
            IUpdateSearcher uSearcher = uSession.CreateUpdateSearcher();
            int count = uSearcher.GetTotalHistoryCount();
            var historyEntries = uSearcher.QueryHistory(0, count);
            for (int i = 0; i < count; i++)
            {
                // This is a substring test on the title, so "KB12" would also match a title that
                // mentions KB1234.
                if (historyEntries[i].Title.ToUpper().Contains(kbname.ToUpper()))
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Enables Next only while the license box is checked. Comparing the nullable IsChecked
        /// with true makes an indeterminate state count as unchecked.
        /// </summary>
        private void LicenseAgreement_Checked(object sender, RoutedEventArgs e)
        {
            bool bCheckValue = LicenseAgreementCheckbox.IsChecked == true;
            if (bCheckValue)
            {
                Next.Opacity = 1;
                Next.IsEnabled = true;
            }
            else
            {
                Next.Opacity = 0.2;
                Next.IsEnabled = false;
            }
        }

        /// <summary>
        /// Drives the same Next button as the license page, so the button reflects whichever of the
        /// two boxes was clicked last.
        /// </summary>
        private void DisclaimerAgreement_Checked(object sender, RoutedEventArgs e)
        {
            bool bCheckValue = DisclaimerAgreementCheckbox.IsChecked == true;
            if (bCheckValue)
            {
                Next.Opacity = 1;
                Next.IsEnabled = true;
            }
            else
            {
                Next.Opacity = 0.2;
                Next.IsEnabled = false;
            }
        }

        /// <summary>
        /// The radio button's Content holds the language's native name, which is mapped to a
        /// language code. That code becomes both the stored installer language and the active UI
        /// language.
        /// </summary>
        private void InstallerLanguageChanged(object sender, RoutedEventArgs radioButtonListener)
        {
            RadioButton radiobutton = (RadioButton)sender;
            String lang = (String)radiobutton.Content;

            m_InstallerLanguageCode = LanguageManager.GetLangCodeFromNativeName(lang);
            RefreshInstallLanguage(m_InstallerLanguageCode);
        }

        /// <summary>
        /// Makes langcode the selected language and then reloads the window text and both agreement
        /// documents.
        /// </summary>
        private void RefreshInstallLanguage(string langcode)
        {
            LanguageManager.SetSelLang(langcode, null);

            UpdateLang();
            LoadLicenseAgreement();
            LoadDisclaimerDocument();
        }

        private void AppLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            SetAppLanguage();
        }

        /// <summary>
        /// Maps the selected display entry back to a code through m_AppLanguageCode. The lookup
        /// list m_AppLanguageCodeList is passed along with the name.
        /// </summary>
        private void SetAppLanguage()
        {
            string applang = string.Empty;

            applang = (string)AppLanguageSelectionBox.SelectedItem;
            m_AppLanguageCode = LanguageManager.GetLangCodeFromCodeList(applang, m_AppLanguageCodeList);
        }

        /// <summary>
        /// The same region change goes to a different combo box depending on the page. On the
        /// region settings tab, ResetAppRegion reads RegionSettingsAppRegionSelectionBox; otherwise
        /// SetAppRegion reads AppRegionSelectionBox.
        /// </summary>
        private void AppRegionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectRegionTab.IsSelected)
            {
                ResetAppRegion();
                return;
            }

            SetAppRegion();
        }

        /// <summary>
        /// Index 0 is the empty entry and keeps Next disabled. Any other entry is matched against
        /// each region's name, localized in the application language, to find its numeric code.
        /// </summary>
        private void SetAppRegion()
        {
            int index = AppRegionSelectionBox.SelectedIndex;
            if (index != 0)
            {
                m_AppRegion = (string)AppRegionSelectionBox.SelectedItem;
                // The loop does not stop at a match, so if two regions share a localized name the
                // last one wins. If none matches, m_AppRegionCode keeps its earlier value.
                foreach (EvvovikRegion CurrRegion in EvvovikRegion.List)
                {
                    if (CurrRegion.LocalizedName(m_AppLanguageCode) == m_AppRegion)
                    {
                        m_AppRegionCode = CurrRegion.NumericCode;
                    }
                }

                Next.IsEnabled = true;
                Next.Opacity = 1;
            }
            else // <empty> region selected
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
            }
        }

        /// <summary>
        /// Same as SetAppRegion, except that names are compared in the installer language, since
        /// this box lists regions localized that way.
        /// </summary>
        private void ResetAppRegion()
        {
            int index = RegionSettingsAppRegionSelectionBox.SelectedIndex;
            if (index != 0)
            {
                m_AppRegion = (string)RegionSettingsAppRegionSelectionBox.SelectedItem;
                foreach (EvvovikRegion CurrRegion in EvvovikRegion.List)
                {
                    if (CurrRegion.LocalizedName(m_InstallerLanguageCode) == m_AppRegion)
                    {
                        m_AppRegionCode = CurrRegion.NumericCode;
                    }
                }

                Next.IsEnabled = true;
                Next.Opacity = 1;
            }
            else // <empty> region selected
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
            }
        }

        /// <summary>
        /// Asks the user to confirm cancelling. The flag is set before the modal dialog opens and
        /// cleared on the way out. A confirmed cancel before installation completes marks the view
        /// model as canceled, runs the cancel command, shows the cancel description and hides the
        /// Cancel button.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_bIsShowingCancelDialog == false)
            {
                _bIsShowingCancelDialog = true;

                lock (this)
                {
                    // ask the user to confirm the cancel
                    GenericMessageBox gmb = new GenericMessageBox(LanguageManager.ResolveText("QuitQuestion"), MessageTypes.WarningMessage, 
                        ButtonTypes.YesNo, AppProductName);
                    gmb.Owner = this;
                    gmb.ShowDialog();

                    if (gmb.bButton1_Clicked == true)
                    {
                        // After installation has completed, a confirmed "Yes" does nothing, so the
                        // finished result cannot be turned into a cancel.
                        if (!m_bInstallCompleted)
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Cancel was clicked and confirmed");
                            ((RootViewModel)DataContext).Canceled = true;
                            IVM.CancelCommand.Execute(null);
                            m_bInstallCanceled = true;
                            CancelDescription.IsSelected = true;
                            CancelButton.IsEnabled = false;
                            CancelButton.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
            // Cleared unconditionally, including on the path where the dialog was skipped.
            _bIsShowingCancelDialog = false;
        }

        /// <summary>
        /// Flips the take-over flag on each click. When it is turned on, the detected language and
        /// region, if any, are put back into the two combo boxes. The boxes are then locked or
        /// unlocked to match.
        /// </summary>
        private void ConfigFilesCheckedClick(object sender, RoutedEventArgs e)
        {
            m_bTakeOverConfigFiles = !m_bTakeOverConfigFiles;

            // if a detected application config is taken over,
            // set the entries to what they were previously
            if (m_bTakeOverConfigFiles == true
                && !String.IsNullOrEmpty(m_DetectedAppLanguageCode))
            {
                AppLanguageSelectionBox.SelectedItem = LanguageManager.GetNativeNameFromLangCode(m_DetectedAppLanguageCode);
            }

            if (m_bTakeOverConfigFiles == true
                && !String.IsNullOrEmpty(m_DetectedAppRegionCode))
            {
                foreach (EvvovikRegion CurrRegion in EvvovikRegion.List)
                {
                    if (CurrRegion.NumericCode == m_DetectedAppRegionCode)
                    {
                        // The region is located by its numeric code and selected by its name in
                        // the installer language. That name has to equal an item text in
                        // AppRegionSelectionBox for the selection to take effect.
                        AppRegionSelectionBox.SelectedItem = CurrRegion.LocalizedName(m_InstallerLanguageCode);
                    }
                }
            }

            SetAppLanguageControls();
        }

        /// <summary>
        /// A combo box is locked only while configs are taken over and a detected value exists for
        /// it. Locking uses opacity 0.5 with no focus and no hit-testing, rather than IsEnabled.
        /// For example, take-over with a detected language but no detected region locks only the
        /// language box.
        /// </summary>
        private void SetAppLanguageControls()
        {
            // Only allow to change the application language if no detected language is taken over
            bool bAllowToChangeApp = !(m_bTakeOverConfigFiles == true
                                        && !String.IsNullOrEmpty(m_DetectedAppLanguageCode));
            AppLanguageSelectionBox.Opacity = bAllowToChangeApp == true ? 1 : 0.5;
            AppLanguageSelectionBox.Focusable = bAllowToChangeApp;
            AppLanguageSelectionBox.IsHitTestVisible = bAllowToChangeApp;

            // Only allow to change the application region if no detected region is taken over
            bAllowToChangeApp = !(m_bTakeOverConfigFiles == true
                                        && !String.IsNullOrEmpty(m_DetectedAppRegionCode));
            AppRegionSelectionBox.Opacity = bAllowToChangeApp == true ? 1 : 0.5;
            AppRegionSelectionBox.Focusable = bAllowToChangeApp;
            AppRegionSelectionBox.IsHitTestVisible = bAllowToChangeApp;
        }

        /// <summary>
        /// Clearing the demo option records the choice and switches to the failed-license
        /// description.
        /// </summary>
        private void DemoOptionUnchecked_Click(object sender, RoutedEventArgs e)
        {
            m_bInstallDemoOption = false;
            LicenseCheckResultFailDescription.IsSelected = true;
        }

        private void DemoOptionChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bInstallDemoOption = true;
            LicenseCheckResultDemoDescription.IsSelected = true;
        }

        /// <summary>
        /// The flag is the inverse of the box: checking the box skips the license check and
        /// unchecking it runs the check.
        /// </summary>
        private void LicenseCheckCheckBoxUnChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bRunLicenseCheck = true;
        }

        private void LicenseCheckCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bRunLicenseCheck = false;
        }

        /// <summary>
        /// Flips the start-after-finish flag. It then sets the finish label and its description tab
        /// to either "start application" or "quit" text.
        /// </summary>
        private void StartAppCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bStartAppCheck = !m_bStartAppCheck;

            if (m_bStartAppCheck)
            {
                FinishLabel.Content = LanguageManager.ResolveText("ResultStartAppText");
                ResultStartDescription.IsSelected = true;
            }
            else
            {
                FinishLabel.Content = LanguageManager.ResolveText("Quit");
                ResultDescription.IsSelected = true;
            }

            // The panel's tooltip copies the label so both show the same text.
            FinishPanel.ToolTip = FinishLabel.Content;
        }

        /// <summary>
        /// Writes the same FinishLabel as the start-app box, so the label shows whichever option
        /// was clicked last. Here the tooltip goes on the Finish control rather than the panel.
        /// </summary>
        private void RebootCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bRebootCheck = !m_bRebootCheck;

            if (m_bRebootCheck)
            {
                FinishLabel.Content = LanguageManager.ResolveText("ResultRebootText");
            }
            else
            {
                FinishLabel.Content = LanguageManager.ResolveText("Quit");
            }

            Finish.ToolTip = FinishLabel.Content;
        }

        /// <summary>
        /// Lets the user edit data folders separately again. Each data-folder group box that is
        /// shown is re-enabled. The folder paths are not recomputed, so they keep the values they
        /// had while dependent.
        /// </summary>
        private void DataFoldersDependentUnchecked_Click(object sender, RoutedEventArgs e)
        {
            m_bDataFoldersDependent = false;
            UpdateStaticText();

            if (m_bDataDirShow)
            {
                DatadirGroupbox.IsEnabled = true;
                DatadirGroupbox.Opacity = 1;
            }

            if (m_bCommonDataDirShow)
            {
                CommonDatadirGroupbox.IsEnabled = true;
                CommonDatadirGroupbox.Opacity = 1;
            }

            if (m_bTLibBioDirShow)
            {
                TLibBioDirGroupbox.IsEnabled = true;
                TLibBioDirGroupbox.Opacity = 1;
            }

            if (m_bCAMdataDirShow)
            {
                CAMdatadirGroupbox.IsEnabled = true;
                CAMdatadirGroupbox.Opacity = 1;
            }
        }

        /// <summary>
        /// Makes the data folders follow the install location. The folders are derived again before
        /// the static text is refreshed, so the text shows the new paths. The shown group boxes are
        /// then disabled and dimmed.
        /// </summary>
        private void DataFoldersDependentChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bDataFoldersDependent = true;

            SetupApplicationFolders();

            UpdateStaticText();

            if (m_bDataDirShow)
            {
                DatadirGroupbox.IsEnabled = false;
                DatadirGroupbox.Opacity = 0.5;
            }

            if (m_bCommonDataDirShow)
            {
                CommonDatadirGroupbox.IsEnabled = false;
                CommonDatadirGroupbox.Opacity = 0.5;
            }

            if (m_bTLibBioDirShow)
            {
                TLibBioDirGroupbox.IsEnabled = false;
                TLibBioDirGroupbox.Opacity = 0.5;
            }

            if (m_bCAMdataDirShow)
            {
                CAMdatadirGroupbox.IsEnabled = false;
                CAMdatadirGroupbox.Opacity = 0.5;
            }
        }

        private string GetMutexName()
        {
            // Backslashes are replaced because a mutex name may not contain one beyond a namespace
            // prefix. The result gives one mutex per drive of the current directory. For example,
            // "C:\" becomes "C:_SyreFenMutex" and "\\srv\share" becomes
            // "__srv_share_SyreFenMutex".
            return Path.GetPathRoot(Environment.CurrentDirectory).Replace("\\", "_").Replace("/", "_") + @"SyreFenMutex";
        }

        /// <summary>
        /// Appends a backslash unless the string already ends with one. For example, "C:\Apps"
        /// becomes "C:\Apps\". A null or empty input is returned unchanged, and a trailing forward
        /// slash still gets a backslash added.
        /// </summary>
        private static string TrailingBackslash(string inputstring)
        {
            if (!string.IsNullOrEmpty(inputstring) && inputstring[inputstring.Length - 1] != '\\')
            {
                return inputstring + "\\";
            }

            return inputstring;
        }

        /// <summary>
        /// Returns a per-product temp folder on the same drive as path, so later moves stay on one
        /// volume. The folder is created if missing and recorded once in m_SameDriveTempPathList.
        /// An empty path gives an empty string and records nothing.
        /// </summary>
        private string FindSameDriveTempPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            string tempdrivepath = Path.GetPathRoot(path);
            string systemtemppath = Path.GetTempPath();

            // When path shares a root with the system temp folder, the temp folder is used as the
            // base instead of the drive root. For example, "C:\Apps" with temp "C:\Temp\" gives
            // "C:\Temp\EvvovikTempfolder_...\".
            if (tempdrivepath.ToUpper() == Path.GetPathRoot(systemtemppath).ToUpper())
            {
                tempdrivepath = systemtemppath;
            }

            // For example, "D:\Apps" with the system temp on C: gives
            // "D:\EvvovikTempfolder_<AppProductName>_<ProductCode>\". This already ends with a
            // backslash, so the TrailingBackslash on return changes nothing.
            string sameDrivetempdir = TrailingBackslash(tempdrivepath) + @"EvvovikTempfolder_" + AppProductName + @"_" + ProductCode + @"\";

            // A failure to create the folder is only logged. The path is still recorded and
            // returned.
            try
            {
                if (!SCUtils.MyDirExists(sameDrivetempdir))
                {
                    Engine.Log(LogLevel.Verbose, "IV: Creating SameDriveTempPath: " + sameDrivetempdir);
                    Directory.CreateDirectory(sameDrivetempdir);
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: SameDriveTempPath already exists: " + sameDrivetempdir);
                }
            }
            catch (Exception exx)
            {
                Engine.Log(LogLevel.Verbose, "IV: FindSameDriveTempPath CreateDirectory Exception: " + exx.Message);
            }

            // Duplicates are detected case-insensitively, so the list holds each folder once.
            bool bIsNew = true;
            foreach (string lpath in m_SameDriveTempPathList)
            {
                if (lpath.ToUpper() == sameDrivetempdir.ToUpper())
                {
                    bIsNew = false;
                    break;
                }
            }

            if (bIsNew)
            {
                m_SameDriveTempPathList.Add(sameDrivetempdir);
            }

            return TrailingBackslash(sameDrivetempdir);
        }

        private string GetExecutableFileVersion(string exefilepath)
        {
            string retval = string.Empty;

            if (SCUtils.MyFileExists(exefilepath))
            {
                var exeversion = System.Diagnostics.FileVersionInfo.GetVersionInfo(exefilepath);

                //get MajorVersion
                string strMajorVersion = string.Empty;
                int MajorVersion = exeversion.FileMajorPart;
                strMajorVersion = MajorVersion.ToString();
                // int.ToString never yields an empty string, so all four parts are always joined,
                // including zeros.
                if (!string.IsNullOrEmpty(strMajorVersion))
                {
                    retval = strMajorVersion;
                }

                //get MinorVersion
                string strMinorVersion = string.Empty;
                int MinorVersion = exeversion.FileMinorPart;
                strMinorVersion = MinorVersion.ToString();
                if (!string.IsNullOrEmpty(strMinorVersion))
                {
                    retval = retval + "." + strMinorVersion;
                }

                //get FileBuildPart
                string strFileBuildPart = string.Empty;
                int FileBuildPart = exeversion.FileBuildPart;
                strFileBuildPart = FileBuildPart.ToString();
                if (!string.IsNullOrEmpty(strFileBuildPart))
                {
                    retval = retval + "." + strFileBuildPart;
                }

                //get FilePrivatePart
                string strFilePrivatePart = string.Empty;
                int FilePrivatePart = exeversion.FilePrivatePart;
                strFilePrivatePart = FilePrivatePart.ToString();
                if (!string.IsNullOrEmpty(strFilePrivatePart))
                {
                    retval = retval + "." + strFilePrivatePart;
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns the product version text stored in the file's version resource as is. It can
        /// differ in format from the numeric file version. A missing file gives an empty string.
        /// </summary>
        private string GetExecutableProductVersion(string exefilepath)
        {
            string retval = string.Empty;

            if (SCUtils.MyFileExists(exefilepath))
            {
                System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(exefilepath);
                retval = myFileVersionInfo.ProductVersion;
            }

            return retval;
        }

        private void StartEvvovikConnectCenterAndCopyConfig()
        {
            string fullconnectcentersvpath = TrailingBackslash(ProgramFiles64) + "Evvovik Dental Systems\\CADCAM\\Evvovik Connect Center\\";
            string connectcenterExe = fullconnectcentersvpath + "EvvovikConnectCenter.exe";

            // Copy inlab.config to EvvovikConnectCenter.exe.config if it exists
            if (SCUtils.MyDirExists(fullconnectcentersvpath) && SCUtils.MyFileExists(fullconnectcentersvpath + "inlab.config") 
                && AppProductName.ToUpper().Contains("INLAB"))
            {
                // This branch runs only for a product whose name contains INLAB, and only when the
                // connect center folder holds inlab.config. It swaps that file in as the
                // executable's active config.
                Engine.Log(LogLevel.Verbose, "IV: CopyEvvovikConnectCenterConfig");
                try
                {
                    if (SCUtils.MyFileExists(fullconnectcentersvpath + "inlab.config"))
                    {
                        // make sure Evvovik Connect Center is closed, otherwise we have an exception
                        if (SCUtils.IsProcessOpen("EvvovikConnectCenter.exe"))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: EvvovikConnectCenter.exe running, terminating");
                            // The running process is killed first because the config files are
                            // deleted and copied next.
                            SCUtils.KillProcess("EvvovikConnectCenter.exe");
                        }

                        // First take care of cerec.config (save application config)
                        if (SCUtils.MyFileExists(fullconnectcentersvpath + "EvvovikConnectCenter.exe.config"))
                        {
                            // The current config is copied to a backup file only when no backup
                            // exists yet, so the first saved config is never overwritten. The
                            // current config is then deleted because File.Copy below does not
                            // overwrite.
                            if (!SCUtils.MyFileExists(fullconnectcentersvpath + "cerec.config"))
                            {
                                Engine.Log(LogLevel.Verbose, "IV: Creating cerec.config");
                                File.Copy(fullconnectcentersvpath + "EvvovikConnectCenter.exe.config", fullconnectcentersvpath + "cerec.config");
                            }

                            Engine.Log(LogLevel.Verbose, "IV: Removing old EvvovikConnectCenter.exe.config");
                            File.Delete(fullconnectcentersvpath + "EvvovikConnectCenter.exe.config");
                        }

                        // now do the copy of the new product config
                        Engine.Log(LogLevel.Verbose, "IV: Copying inlab.config to EvvovikConnectCenter.exe.config");
                        // Any exception in these steps is caught below and only logged. A failure
                        // after the delete can leave the executable with no config file.
                        File.Copy(fullconnectcentersvpath + "inlab.config", fullconnectcentersvpath + "EvvovikConnectCenter.exe.config");
                    }
                    else
                    {
                        Engine.Log(LogLevel.Verbose, "IV: inlab.config not found");
                    }
                }
                catch (Exception exx)
                {
                    Engine.Log(LogLevel.Verbose, "IV: Exception in CopyEvvovikConnectCenterConfig");
                    Engine.Log(LogLevel.Verbose, "IV: Exception message: " + exx.Message);
                }
            }

            // The executable is started only if it exists and is not already running. Its working
            // directory is its own folder, so relative paths in its config resolve there.
            if (SCUtils.MyFileExists(connectcenterExe) && !SCUtils.IsProcessOpen("EvvovikConnectCenter.exe"))
            {
                Engine.Log(LogLevel.Verbose, "IV: starting EvvovikConnectCenter.exe");
                // start a new instance of EvvovikConnectCenter.exe in its own folder
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(connectcenterExe) { WorkingDirectory = fullconnectcentersvpath });
            }
        }

        /// <summary>
        /// Adds inbound allow rules through netsh for the main executable, Service\Service.exe and
        /// LicenseManager\LicenseManager.exe under m_InstallDir. A missing executable is logged and
        /// skipped. After one full pass the done flag makes later calls return at once.
        /// </summary>
        private bool AddFirewallExceptions()
        {
            if (m_bAddFirewallExceptionsDoneAlready)
            {
                // already done before, so get out right now
                return true;
            }

            // setup success flag
            bool retval = true;

            // setup string holders for the present of future arguments
            string executablefilepath = string.Empty;
            string executableargs = string.Empty;

            try
            {
                //
                // Add the application executable to Windows Firewall exception list
                //
                executablefilepath = TrailingBackslash(m_InstallDir) + AppBaseName + ".exe";
                if (SCUtils.MyFileExists(executablefilepath))
                {
                    // The rule name is AppDirName plus a suffix, such as "<AppDirName> FWX", and
                    // the path is quoted so spaces in the install folder survive.
                    executableargs = "advfirewall firewall add rule name=\"" + AppDirName + " FWX\" dir=in action=allow program=\"" + executablefilepath + "\" enable=yes";
                    Engine.Log(LogLevel.Verbose, "IV: AddFWExc: netsh " + executableargs);
                    ExecuteCommandSync("netsh", executableargs, false);
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: AddFWExc: Executable does not exist: " + executablefilepath);
                }

                //
                // Add Service.exe to Windows Firewall exception list
                //
                executablefilepath = TrailingBackslash(m_InstallDir) + @"Service\Service.exe";
                if (SCUtils.MyFileExists(executablefilepath))
                {
                    executableargs = "advfirewall firewall add rule name=\"" + AppDirName + " ServiceFWX\" dir=in action=allow program=\"" + executablefilepath + "\" enable=yes";
                    Engine.Log(LogLevel.Verbose, "IV: AddFWExc: netsh " + executableargs);
                    ExecuteCommandSync("netsh", executableargs, false);
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: AddFWExc: Executable does not exist: " + executablefilepath);
                }

                //
                // Add LicenseManager.exe to Windows Firewall exception list
                //
                executablefilepath = TrailingBackslash(m_InstallDir) + @"LicenseManager\LicenseManager.exe";
                if (SCUtils.MyFileExists(executablefilepath))
                {
                    executableargs = "advfirewall firewall add rule name=\"" + AppDirName + " LicenseManagerFWX\" dir=in action=allow program=\"" + executablefilepath + "\" enable=yes";
                    Engine.Log(LogLevel.Verbose, "IV: AddFWExc: netsh " + executableargs);
                    ExecuteCommandSync("netsh", executableargs, false);
                }
                else
                {
                    Engine.Log(LogLevel.Verbose, "IV: AddFWExc: Executable does not exist: " + executablefilepath);
                }

                // The flag is set only when all three steps finish without an exception, so a call
                // that threw will run every netsh command again. The return value is true on every
                // path.
                m_bAddFirewallExceptionsDoneAlready = true;
                retval = true;
            }
            catch (Exception exx)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in AddFirewallExceptions: netsh " + executableargs);
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + exx.Message);
            }

            return retval;
        }

        /// <summary>
        /// Returns the first name in this list whose process is running, in list order, or an empty
        /// string when none is.
        /// </summary>
        private string AnyApplicationsRunning()
        {
            ArrayList processnames = new ArrayList()
                {
                    "CEREC.exe",
                    "CERECSW4.exe",
                    "CEREC Connect.exe",
                    "CERECConnect.exe",
                    "CERECConnectSW.exe",
                    "Evvovik Connect.exe",
                    "EvvovikConnect.exe",
                    "EvvovikConnectSW.exe",
                    "CEREC Ortho.exe",
                    "CERECOrtho.exe",
                    "CERECOrthoSW.exe",
                    "CEREC Premium.exe",
                    "CERECPremium.exe",
                    "CERECPremiumSW.exe",
                    "CEREC Premium CAM.exe",
                    "CERECPremiumCAM.exe",
                    "CERECPremiumCAMSW.exe",
                    "CEREC Premium Stack.exe",
                    "CERECPremiumStack.exe",
                    "CERECPremiumStackSW.exe",
                    "inlab.exe",
                    "inlabSW.exe",
                    "inlab stack.exe",
                    "inlabstack.exe",
                    "inlabstackSW.exe",
                    "inlab CAM.exe",
                    "inlabCAM.exe",
                    "inlabCAMSW.exe",
                    "LicenseManager.exe"
                };

            // Only the first running process is reported, even if several from the list are open.
            foreach (string appprocessname in processnames)
            {
                if (SCUtils.IsProcessOpen(appprocessname))
                {
                    return appprocessname;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Flips the replace flag on each click. When replacing and the detected policy is not
        /// "Uninstall", the earlier install root is reused only if the beta state of both products
        /// matches. Every other case clears the root. In both cases the application folders are
        /// derived again.
        /// </summary>
        private void ReplaceOldversionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            m_bReplaceOldversion = !m_bReplaceOldversion;
            if (m_bReplaceOldversion && m_DetectedVersionPolicy != "Uninstall")
            {
                // install normal path
                if (m_bBetaProduct == m_bDetectedBetaProduct)
                {
                    m_InstallRoot = m_DetectedInstallRoot;
                }
                else
                {
                    m_InstallRoot = string.Empty;
                }
                SetupApplicationFolders();
            }
            else
            {
                m_InstallRoot = string.Empty;
                SetupApplicationFolders();
            }
        }

        #region Uninstall Event handling

        /// <summary>
        /// Forces the box back to checked, so removing the application itself cannot be deselected.
        /// </summary>
        private void DeleteApplicationCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            DeleteApplicationCheckBox.IsChecked = true;
        }

        private void DeleteDatadirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            // This handler and the ones after it copy their checkbox into the matching uninstall
            // flag, and an indeterminate state counts as unchecked.
            m_bUninstallData = DeleteDatadirCheckBox.IsChecked == true;
        }

        private void DeleteTLibDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallTLib = DeleteTLibDirCheckBox.IsChecked == true;
        }

        private void DeleteStackdataDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallStackdata = DeleteStackdataDirCheckBox.IsChecked == true;
        }

        private void DeleteTLibBioDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallTLibBio = DeleteTLibBioDirCheckBox.IsChecked == true;
        }

        private void DeleteCAMdatadirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallCAMdata = DeleteCAMdatadirCheckBox.IsChecked == true;
        }

        private void DeleteCommonDatadirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallCommonData = DeleteCommonDatadirCheckBox.IsChecked == true;
        }

        private void DeleteLogsDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallLogs = DeleteLogsDirCheckBox.IsChecked == true;
        }

        private void DeleteRegistryCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallDevicesRegistry = DeleteRegistryCheckBox.IsChecked == true;
        }

        #endregion
    }

}
