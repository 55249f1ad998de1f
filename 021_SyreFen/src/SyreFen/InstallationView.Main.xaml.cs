// Main partial of InstallationView, written from what the other six partial files use: the
// constructor, the fields, the product settings read from the bundle's variables, the start of the
// wizard after Burn's detection, the removal of a previous install before the new one is applied,
// and the helpers that no other partial holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace SyreFen
{
    /// <summary>Folder chosen for the program, shared with the other setup helpers.</summary>
    public static class ProductConfigurationInfo
    {
        public static string MainInstallDir { get; set; }
    }

    public partial class InstallationView : Window
    {
        #region Windows calls
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call returned false, and
        /// CharSet.Unicode binds to the wide-character entry point so paths with non-ASCII names
        /// pass unchanged.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        /// <summary>
        /// This is the Win32 flag that makes MoveFileEx only record the move, or the deletion when
        /// the new name is null, and carry it out at the next restart. It is meant for files that
        /// are locked while setup runs.
        /// </summary>
        private const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;
        private const int MAXWAITFORCODEMETERKILL = 90000;
        #endregion

        #region Product settings (bundle variables)
        private string AppProductName;
        private string AppBaseName;
        private string AppDirName;
        private string AppFullName;
        private string ProductCode;
        private string BundleUniqueID;
        private string BAUninstallCode;
        private string BundleUpgradeCode;
        private string ProductAppLanguages;
        private string LicenseCheckParameters;
        private string ProtectionSetting;
        private string ShortCompanyName;
        /// <summary>
        /// This list starts empty. ReadProductSettings fills only the string
        /// LicenseCheckParameters, not this list.
        /// </summary>
        private List<string> LicenseCheckParametersList = new List<string>();
        #endregion

        #region Fields
        /// <summary>
        /// IVM and PGVM read through this reference, so it has to be set before either of them is
        /// touched. The constructor sets it first for that reason.
        /// </summary>
        private readonly RootViewModel m_root;
        /// <summary>
        /// DetectPreviousInstall uses this to find installed products and their data folders.
        /// ExecuteRemovePreviousInstall uses it to delete the detected product's registration.
        /// </summary>
        private EvvovikProductManager SPM = new EvvovikProductManager();
        private XmlDataProvider xmlDataLanguage;
        private bool _bIsShowingCancelDialog;
        private bool m_bWizardStarted;
        private int currentprogressitem;

        /// <summary>
        /// ReadProductSettings sets these. Uninstall mode comes from the launch action, and the
        /// others come from bundle flags.
        /// </summary>
        private bool m_bUninstallmode, m_bPatchMode, m_bUpdateMode, m_bWebInstaller, m_bBetaProduct;
        /// <summary>
        /// m_bRunLicenseCheck starts true. The other two stay false until their bundle flags say
        /// otherwise.
        /// </summary>
        private bool m_bRunLicenseCheck = true, m_bRunNGEN, m_bShowNewsletter;
        private bool m_DelayStartCodeMeterService;
        private string m_CodeMeterInstallerVersion = string.Empty;

        // Language and region
        private string m_InstallerLanguageCode = LanguageManager.DefaultLanguageCode;
        /// <summary>
        /// WriteAppinitTextFile writes m_AppLanguageCode and m_AppRegionCode into Appinit.txt. They
        /// stay empty until something sets them.
        /// </summary>
        private string m_AppLanguageCode = string.Empty, m_AppRegionCode = string.Empty, m_AppRegion = string.Empty;
        /// <summary>
        /// FillApplanguageCodeList fills this in the constructor. The installer language is then
        /// checked against it.
        /// </summary>
        private ArrayList m_AppLanguageCodeList = new ArrayList();
        private ArrayList m_RegionCodeList = new ArrayList();

        // Folders of the new install
        private string m_InstallRoot = string.Empty, m_InstallRootCADCAM = string.Empty, m_InstallDir = string.Empty;
        /// <summary>
        /// SetupApplicationFolders derives these from the install root. Each one ends in a
        /// backslash, so file names are appended to them directly.
        /// </summary>
        private string m_LicenseManagerDir = string.Empty, m_ServiceDir = string.Empty;
        /// <summary>
        /// These data folders are rebuilt under &lt;root&gt;CADCAM\ each time
        /// SetupApplicationFolders runs while m_bDataFoldersDependent is true.
        /// </summary>
        private string m_DataDir = string.Empty, m_CAMdataDir = string.Empty, m_CommonDataDir = string.Empty, m_TLibBioDir = string.Empty;
        private string m_StoredDataDir = string.Empty, m_StoredCAMdataDir = string.Empty, m_StoredCommonDataDir = string.Empty;
        /// <summary>
        /// Dependent data folders are the default, so the data paths follow the install root. The
        /// Show flags come from bundle flags.
        /// </summary>
        private bool m_bDataFoldersDependent = true, m_bDataDirShow, m_bCAMdataDirShow, m_bCommonDataDirShow, m_bTLibBioDirShow;
        private string m_ConnectInternetPortalTemp = string.Empty;

        // Detected previous install
        private bool m_bNoPreviousInstall = true, m_bThisProductExists, m_bDetectedVersionIsNewer, m_bDetectedBetaProduct;
        /// <summary>
        /// DetectPreviousInstall sets m_bUpdatePreviousAllowed and m_bReplaceOldversion to true
        /// whenever it finds a product. m_bTakeOverConfigFiles starts false, and config files are
        /// parked only once it is set.
        /// </summary>
        private bool m_bCompatibleConfigFiles, m_bUpdatePreviousAllowed, m_bReplaceOldversion, m_bTakeOverConfigFiles;
        /// <summary>
        /// All m_Detected strings stay empty when no previous install is found.
        /// </summary>
        private string m_DetectedProductCode = string.Empty, m_DetectedAppProductName = string.Empty, m_DetectedAppFullName = string.Empty;
        private string m_DetectedBaseFullVersion = string.Empty, m_DetectedVersionPolicy = string.Empty;
        private string m_DetectedInstallRoot = string.Empty, m_DetectedApplicationPath = string.Empty;
        private string m_DetectedDataDir = string.Empty, m_DetectedCAMdataDir = string.Empty, m_DetectedCommonDataDir = string.Empty;
        private string m_DetectedTLibDir = string.Empty, m_DetectedTLibBioDir = string.Empty, m_DetectedStackdataDir = string.Empty, m_DetectedLogsDir = string.Empty;
        private string m_DetectedAppLanguageCode = string.Empty, m_DetectedAppRegionCode = string.Empty;
        /// <summary>
        /// This holds the product codes of installed products other than this bundle's own
        /// ProductCode.
        /// </summary>
        private List<string> m_DetectedPreviousProductsList = new List<string>();

        // Uninstall choices
        private bool m_bNoOtherEvvovikApps;
        private bool m_bUninstallData, m_bUninstallCAMdata, m_bUninstallCommonData, m_bUninstallTLib, m_bUninstallTLibBio;
        private bool m_bUninstallStackdata, m_bUninstallLogs, m_bUninstallDevicesRegistry, m_bUninstallConnectInternetPortalTemp;
        private bool m_bUninstallKeepData, m_bUninstallKeepCAMdata, m_bUninstallKeepCommonData, m_bUninstallKeepTLib;
        private bool m_bUninstallKeepTLibBio, m_bUninstallKeepStackdata, m_bUninstallKeepLogs;

        // Licence check
        private bool m_bLicenseCheckOK, m_bValidlicense, m_bDonglePresent, m_bDemolicense, m_bDongleChecked, m_bInstallDemoOption;
        private bool m_bExecuteLCNow, m_bExecuteLMNow, m_bLicenseCheckRunning, m_bLicenseManagerRunning;
        /// <summary>
        /// Results of the licence check.
        /// </summary>
        private List<string> m_LicenseCheckResult = new List<string>();

        // CodeMeter runtime
        private bool m_bCodeMeterInstallCompleted, m_bCheckCodeMeterNow, m_bExecutingCodeMeterRuntime, m_bExecutingKillCodeMeter;
        private bool m_bStartCodeMeterServiceExecuting;

        // Install run
        private bool m_bRemovePreviousInstallComplete, m_bFinalCleanupComplete, m_bInstallCompleted, m_bInstallCanceled;
        private bool m_bRemoveThisBAEntriesDone, m_bSiConfigRemoved, m_bRestoredTempBackup, m_bAddFirewallExceptionsDoneAlready;
        private bool m_bStartAppCheck = true, m_bRebootCheck;
        /// <summary>
        /// m_BackupCADCAMDir remembers the detected CADCAM folder whose subfolders were parked.
        /// m_TempConfigFilesFolder is the Config\ folder that holds the parked config files.
        /// </summary>
        private string m_BackupCADCAMDir = string.Empty, m_TempConfigFilesFolder = string.Empty;
        private List<string> m_SameDriveTempPathList = new List<string>();
        #endregion

        /// <summary>
        /// Both shortcuts re-read m_root on every access, so they always return the root's current
        /// child view models.
        /// </summary>
        private InstallationViewModel IVM { get { return m_root.InstallationViewModel; } }
        private ProgressViewModel PGVM { get { return m_root.ProgressViewModel; } }

        private static string ProgramFiles64
        {
            // On 64-bit Windows, ProgramW6432 names the 64-bit Program Files even inside a 32-bit
            // process, where SpecialFolder.ProgramFiles would give the x86 folder. When the
            // variable is missing, the special folder is used instead.
            get { return Environment.GetEnvironmentVariable("ProgramW6432") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); }
        }

        private static string ProgramFiles86
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86); }
        }

        /// <summary>
        /// The steps run in a fixed order: settings, language list, installer language, detection,
        /// folders, texts. The engine's state events are hooked only at the end.
        /// </summary>
        public InstallationView(RootViewModel root)
        {
            m_root = root;
            InitializeComponent();
            DataContext = root;

            // This has to run first, because detection and folder setup use AppProductName,
            // ProductCode, AppDirName, ShortCompanyName and INSTALLDIR.
            ReadProductSettings();
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: " + AppProductName + " " + ProductCode + " uninstall=" + m_bUninstallmode + " silent=" + BootstrapperApp.IsSilentMode);

            FillApplanguageCodeList();
            // The UI culture is accepted only if it is in the language list, compared ignoring
            // case. Otherwise en-US is used. For example, "de-DE" with de-DE in the list gives
            // de-DE, and "fr-CA" missing from the list gives en-US.
            m_InstallerLanguageCode = LanguageManager.IsValidAppLang(CultureInfo.CurrentUICulture.Name, m_AppLanguageCodeList) ? CultureInfo.CurrentUICulture.Name : LanguageManager.DefaultLanguageCode;
            DetectPreviousInstall();
            SetupApplicationFolders();
            RefreshInstallLanguage(m_InstallerLanguageCode);

            // State changes may arrive off the UI thread, so BeginInvoke queues the handler on the
            // dispatcher. Because the subscription comes last, the handler always finds the fields
            // filled. A change raised before this point is not seen.
            IVM.StateChanged += (s, e) => Dispatcher.BeginInvoke((Action)OnInstallationStateChanged);
        }

        #region Product settings
        private static string Var(string name)
        {
            return BootstrapperApp.GetStringVariable(name);
        }

        private static bool Flag(string name)
        {
            // The check trims and upper-cases the value first. So " yes ", "True" and "1" count as
            // set, while "0", "no" and an empty string do not.
            string value = Var(name).Trim().ToUpperInvariant();
            return value == "1" || value == "TRUE" || value == "YES";
        }

        /// <summary>Reads the product this bundle installs from the bundle's string variables.</summary>
        private void ReadProductSettings()
        {
            // When AppDirName is empty, the base name is used instead. AppDirName is the name of
            // the program folder under CADCAM.
            AppProductName = Var("AppProductName");
            AppBaseName = Var("AppBaseName");
            AppDirName = string.IsNullOrEmpty(Var("AppDirName")) ? AppBaseName : Var("AppDirName");
            AppFullName = Var("AppFullName");
            ProductCode = Var("ProductCode");
            // WixBundleProviderKey is Burn's built-in dependency provider key of this bundle. It
            // is later passed along when the detected product's registration is deleted.
            BundleUniqueID = Var("WixBundleProviderKey");
            BAUninstallCode = Var("BAUninstallCode");
            BundleUpgradeCode = Var("BundleUpgradeCode");
            ProductAppLanguages = Var("ProductAppLanguages");
            LicenseCheckParameters = Var("LicenseCheckParameters");
            // The prefix test runs on the upper-cased base name, so any casing of the prefix picks
            // the first value. A null base name counts as empty and picks the second.
            if (string.IsNullOrEmpty(LicenseCheckParameters))
            {
                // An empty group would count as licensed in EvalLicenseCheck. Without the bundle's
                // list, the product family's item that EvalLicenseCheck names is required instead.
                LicenseCheckParameters = (AppBaseName ?? string.Empty).ToUpper().StartsWith("INLAB") ? "3742" : "3740";
            }
            ProtectionSetting = Var("ProtectionSetting");
            // When ShortCompanyName is empty, the built-in name is used. SetupApplicationFolders
            // uses this name as the default folder under Program Files.
            ShortCompanyName = string.IsNullOrEmpty(Var("ShortCompanyName")) ? "Evvovik Dental Systems" : Var("ShortCompanyName");
            m_CodeMeterInstallerVersion = Var("CodeMeterInstallerVersion");

            // Uninstall mode comes from the launch action Burn was started with, not from a
            // variable.
            m_bUninstallmode = BootstrapperApp.Model.Command.Action == LaunchAction.Uninstall;
            m_bPatchMode = Flag("PatchMode");
            m_bUpdateMode = Flag("UpdateMode");
            m_bWebInstaller = Flag("WebInstaller");
            // This comparison is exact and case-sensitive, so "beta" does not count here. The
            // detected ReleaseType, by contrast, is compared ignoring case.
            m_bBetaProduct = ProtectionSetting.Equals("BETA");
            m_bRunNGEN = Flag("RunNGEN");
            m_bShowNewsletter = Flag("ShowNewsletter");
            m_DelayStartCodeMeterService = Flag("DelayStartCodeMeterService");
            m_bDataDirShow = Flag("DataDirShow");
            m_bCAMdataDirShow = Flag("CAMdataDirShow");
            m_bCommonDataDirShow = Flag("CommonDataDirShow");
            m_bTLibBioDirShow = Flag("TLibBioDirShow");
            // INSTALLDIR may be empty. SetupApplicationFolders then falls back to the default
            // root.
            m_InstallRoot = Var("INSTALLDIR");
        }

        /// <summary>
        /// Looks for an installed version of this product (SPM.FindInstalledProducts) and takes its
        /// folders, version and language over into the m_Detected fields.
        /// </summary>
        private void DetectPreviousInstall()
        {
            // Clearing the list first keeps a repeated call from piling up duplicate product
            // codes.
            m_DetectedPreviousProductsList.Clear();
            // FindInstalledProducts fills SPM.InstalledProducts, which is read on the next line.
            SPM.FindInstalledProducts(AppProductName, "App");
            var products = SPM.InstalledProducts;
            // Product codes are compared ignoring case, so the same code written in upper or lower
            // case still matches.
            m_bThisProductExists = products.Any(p => string.Equals(p.ProductCode, ProductCode, StringComparison.OrdinalIgnoreCase));
            foreach (var product in products.Where(p => !string.Equals(p.ProductCode, ProductCode, StringComparison.OrdinalIgnoreCase)))
                m_DetectedPreviousProductsList.Add(product.ProductCode);

            // This product's own entry is preferred. Otherwise the first other entry found becomes
            // the detected install, for example an older version with a different product code.
            var detected = products.FirstOrDefault(p => string.Equals(p.ProductCode, ProductCode, StringComparison.OrdinalIgnoreCase)) ?? products.FirstOrDefault();
            m_bNoPreviousInstall = detected == null;
            if (detected == null)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No previous install of " + AppProductName);
                return;
            }

            m_DetectedProductCode = detected.ProductCode;
            m_DetectedAppProductName = detected.AppProductName;
            m_DetectedAppFullName = detected.AppFullName;
            m_DetectedBaseFullVersion = detected.BaseFullVersion;
            m_DetectedApplicationPath = detected.ApplicationPath;
            // When no InstallRoot is registered, the root is cut from the application path. For
            // example, "D:\Apps\CADCAM\Prog\" has its last "\CADCAM\" starting at index 7, and
            // Substring(0, 8) keeps "D:\Apps\". Upper-casing does not change the length, so
            // indexes found in the upper-case copy fit the original. A path without "\CADCAM\"
            // gives an empty root.
            m_DetectedInstallRoot = !string.IsNullOrEmpty(detected.InstallRoot) ? TrailingBackslash(detected.InstallRoot)
                : (m_DetectedApplicationPath.ToUpper().Contains("\\CADCAM\\") ? m_DetectedApplicationPath.Substring(0, m_DetectedApplicationPath.ToUpper().LastIndexOf("\\CADCAM\\") + 1) : string.Empty);
            m_bDetectedBetaProduct = string.Equals(detected.ReleaseType, "BETA", StringComparison.OrdinalIgnoreCase);
            // An empty VersionPolicy means "Update". ExecuteRemovePreviousInstall treats
            // "Uninstall" specially.
            m_DetectedVersionPolicy = string.IsNullOrEmpty(Var("VersionPolicy")) ? "Update" : Var("VersionPolicy");

            Version own, found;
            // Both versions have to parse, otherwise the result is false. For example, own 2.0.1
            // and found 2.1 gives true, because the minor part 1 is greater than 0.
            m_bDetectedVersionIsNewer = Version.TryParse(Var("BaseFullVersion"), out own) && Version.TryParse(m_DetectedBaseFullVersion, out found) && found > own;

            // Each data folder kind is looked up separately from the same code, root and path.
            m_DetectedDataDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "Data");
            m_DetectedCAMdataDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "CAMData");
            m_DetectedCommonDataDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "CommonData");
            m_DetectedTLibDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "TLib");
            m_DetectedTLibBioDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "TLibBio");
            m_DetectedStackdataDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "StackData");
            m_DetectedLogsDir = SPM.DetermineDataFolderLocation(m_DetectedProductCode, m_DetectedInstallRoot, m_DetectedApplicationPath, "Logs");

            // The file name is appended with no separator, so the detected application path is
            // expected to end in a backslash.
            string cfg = m_DetectedApplicationPath + "ConfigAndGroupParameters.cfg";
            // Config files count as compatible only when this file exists. Only then are the
            // previous culture and region read from it.
            m_bCompatibleConfigFiles = SCUtils.MyFileExists(cfg);
            if (m_bCompatibleConfigFiles)
            {
                m_DetectedAppLanguageCode = ZLibCfg.ZLibCfg.GetCfgValue(cfg, "Culture");
                m_DetectedAppRegionCode = ZLibCfg.ZLibCfg.GetCfgValue(cfg, "Region");
            }
            // These are set whenever a previous install is found, whatever the version comparison
            // gave.
            m_bUpdatePreviousAllowed = true;
            m_bReplaceOldversion = true;
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Detected " + m_DetectedAppFullName + " " + m_DetectedBaseFullVersion + " in " + m_DetectedApplicationPath);
        }

        /// <summary>
        /// Derives the program and data folders from the install root (the default root when none
        /// is chosen): &lt;root&gt;CADCAM\&lt;AppDirName&gt;\ for the program and &lt;root&gt;CADCAM\Data\ and its
        /// neighbours for the data, which follow the root only while the data folders are dependent.
        /// </summary>
        private void SetupApplicationFolders()
        {
            // Default root example: "C:\Program Files" with short name "X" gives "C:\Program
            // Files\X\", then "...\X\CADCAM\", and the program goes in "...\CADCAM\<AppDirName>\".
            if (string.IsNullOrEmpty(m_InstallRoot))
                m_InstallRoot = TrailingBackslash(ProgramFiles64) + ShortCompanyName + "\\";
            // A root chosen by the user may lack the final backslash. Normalising it here keeps
            // the concatenations below well formed.
            m_InstallRoot = TrailingBackslash(m_InstallRoot);
            m_InstallRootCADCAM = m_InstallRoot + "CADCAM\\";
            m_InstallDir = m_InstallRootCADCAM + AppDirName + "\\";
            m_LicenseManagerDir = m_InstallRootCADCAM + "LicenseManager\\";
            m_ServiceDir = m_InstallRootCADCAM + "Service\\";
            // The data folders are rebuilt while they are dependent, or while still empty, which
            // covers the first call. Once they are independent and set, a change of root leaves
            // them alone.
            if (m_bDataFoldersDependent || string.IsNullOrEmpty(m_DataDir))
            {
                m_DataDir = m_InstallRootCADCAM + "Data\\";
                m_CAMdataDir = m_InstallRootCADCAM + "CAMData\\";
                m_CommonDataDir = m_InstallRootCADCAM + "CommonData\\";
                m_TLibBioDir = m_InstallRootCADCAM + "TLibBio\\";
            }
            // Other helpers read the program folder from here. It always reflects the most recent
            // call.
            ProductConfigurationInfo.MainInstallDir = m_InstallDir;
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: SetupApplicationFolders InstallDir=" + m_InstallDir + " DataDir=" + m_DataDir);
        }
        #endregion

        #region Engine state
        /// <summary>
        /// Starts the wizard once Burn has detected (first page, or the uninstall page), and runs
        /// the final cleanup once the engine has applied the plan.
        /// </summary>
        private void OnInstallationStateChanged()
        {
            var state = IVM.InstallationState;
            // Waiting means detection has finished. m_bWizardStarted makes sure a later return to
            // Waiting does not reopen the first page.
            if (state == InstallationState.Waiting && !m_bWizardStarted)
            {
                m_bWizardStarted = true;
                // Silent uninstall goes straight to progress. Interactive uninstall goes to its
                // welcome page. Silent install goes to the detection checks, and interactive
                // install goes to the language page.
                if (m_bUninstallmode && BootstrapperApp.IsSilentMode)
                {
                    // Without a user, uninstall starts at once and setup closes on the result page.
                    UninstallProgressTab.IsSelected = true;
                    // SelectionChanged bubbles up from selectors nested in the tabs, so the
                    // OriginalSource test reacts only to the menu itself. Closing is queued so the
                    // tab switch finishes first. The null sender keeps CloseScreenClick from
                    // rebooting or starting the program.
                    MainMenu.SelectionChanged += (s, e) =>
                    {
                        if (e.OriginalSource == MainMenu && UninstallResultTab.IsSelected)
                            Dispatcher.BeginInvoke((Action)(() => CloseScreenClick(null, null)));
                    };
                }
                else if (m_bUninstallmode)
                {
                    UninstallWelcomeTab.IsSelected = true;
                }
                else if (BootstrapperApp.IsSilentMode)
                {
                    // A silent install goes through the detection checks (downgrade, obsolete or
                    // missing base version end it with -4001 to -4004), then to the install.
                    DetectionTab.IsSelected = true;
                }
                else
                {
                    InstallLanguageTab.IsSelected = true;
                }
                MainMenuLoop();
            }
            else if ((state == InstallationState.Applied || state == InstallationState.Failed) && m_bWizardStarted && !m_bFinalCleanupComplete)
            {
                // The OR keeps a cancel that was already recorded, even if the root's flag is
                // false.
                m_bInstallCanceled = m_bInstallCanceled || m_root.Canceled;
                BackgroundStart("FinalCleanUp");
            }
            else if (state == InstallationState.Failed && !m_bWizardStarted)
            {
                // Detection failed: nothing to show, the run ends with the engine's code.
                CloseScreenClick(null, null);
            }
        }
        #endregion

        #region Buttons and windows
        /// <summary>Closes setup: starts the program or restarts Windows when chosen on the result page, then quits the engine.</summary>
        private void CloseScreenClick(object sender, RoutedEventArgs e)
        {
            // Programmatic calls pass a null sender, as on silent close and on detection failure.
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CloseScreenClick result=" + BootstrapperApp.Model.Result);
            // Only a user's click after a completed, non-silent install may reboot or start the
            // program.
            if (m_bInstallCompleted && !BootstrapperApp.IsSilentMode && sender != null)
            {
                // A reboot takes precedence over starting the program.
                if (m_bRebootCheck)
                {
                    // /r with /t 0 restarts at once. /c shows the localized RebootInfo text, which
                    // is quoted so that spaces survive. /d records the reason given.
                    ExecuteCommandSync("shutdown", "/t 0 /r /d P:4:2 /c \"" + LanguageManager.ResolveText("RebootInfo") + "\"", false);
                }
                else if (m_bStartAppCheck && !m_bUninstallmode && StartAppCheckBox.Visibility == Visibility.Visible)
                {
                    string exe = m_InstallDir + AppBaseName + ".exe";
                    if (SCUtils.MyFileExists(exe))
                        ExecuteProcessInstantly(exe, string.Empty);
                }
            }
            // The slideshow is stopped before the close command runs.
            ProgressPhotoFrame.Stop();
            IVM.CloseCommand.Execute(null);
        }

        private void BringBAWindowToFront()
        {
            if (BootstrapperApp.IsSilentMode)
                return;
            // Setting Topmost and then clearing it raises the window and gives it focus, while
            // still letting other windows cover it later.
            Topmost = true;
            Activate();
            Topmost = false;
        }

        /// <summary>Lets the licence manager's own window come above this one.</summary>
        private void BringLMWindowToFront()
        {
            // Clearing Topmost is enough to let the other window be raised over this one.
            Topmost = false;
        }

        private void ActivatePhotoFrame()
        {
            ProgressPhotoFrame.Start();
        }

        private bool CheckPathValidity(string path)
        {
            // An empty path or one with invalid characters fails first. A relative path such as
            // "Apps\X" fails the rooted test. GetFullPath throws on some malformed rooted paths,
            // and the catch turns that into false.
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                return Path.IsPathRooted(path) && !string.IsNullOrEmpty(Path.GetFullPath(path));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Loads License_&lt;language&gt;.rtf (en-US when missing) from the setup folder.</summary>
        private void LoadLicenseAgreement()
        {
            LoadRtf(LicenseAgreement, "License_");
        }

        /// <summary>Loads Disclaimer_&lt;language&gt;.rtf (en-US when missing) from the setup folder.</summary>
        private void LoadDisclaimerDocument()
        {
            LoadRtf(DisclaimerAgreement, "Disclaimer_");
        }

        private void LoadRtf(RichTextBox box, string prefix)
        {
            // The setup folder is taken as the current directory. For German this looks for
            // "License_de-DE.rtf", then "License_en-US.rtf". If neither exists, the box is left
            // unchanged.
            string folder = TrailingBackslash(Directory.GetCurrentDirectory());
            string file = folder + prefix + m_InstallerLanguageCode + ".rtf";
            if (!SCUtils.MyFileExists(file))
                file = folder + prefix + "en-US.rtf";
            if (!SCUtils.MyFileExists(file))
                return;
            // The range spans the whole document, so loading replaces everything already in it.
            var range = new TextRange(box.Document.ContentStart, box.Document.ContentEnd);
            using (var stream = File.OpenRead(file))
                range.Load(stream, DataFormats.Rtf);
        }
        #endregion

        #region CodeMeter
        /// <summary>True when a CodeMeter runtime of at least that version is registered as installed.</summary>
        private bool IsCodeMeterInstalled(string codemeterversion)
        {
            try
            {
                Version wanted;
                // A null, empty or unparsable version means any matching entry counts. For
                // example, "7.10" needs DisplayVersion 7.10 or higher, so an installed "7.2" fails
                // because its minor part 2 is less than 10.
                bool anyVersion = !Version.TryParse(codemeterversion ?? string.Empty, out wanted);
                // The 64-bit registry view reads the native Uninstall key even from a 32-bit
                // process. Entries under WOW6432Node are not searched.
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var uninstall = baseKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall"))
                {
                    if (uninstall == null)
                        return false;
                    foreach (var name in uninstall.GetSubKeyNames())
                    {
                        using (var entry = uninstall.OpenSubKey(name))
                        {
                            string displayname = entry?.GetValue("DisplayName") as string;
                            // The DisplayName prefix is matched ignoring case. Entries with no
                            // DisplayName are skipped.
                            if (string.IsNullOrEmpty(displayname) || !displayname.StartsWith("CodeMeter Runtime", StringComparison.OrdinalIgnoreCase))
                                continue;
                            Version installed;
                            // When a specific version is wanted, an entry whose DisplayVersion is
                            // missing or unparsable is skipped, and the search goes on.
                            if (anyVersion || (Version.TryParse(entry.GetValue("DisplayVersion") as string ?? string.Empty, out installed) && installed >= wanted))
                                return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any registry failure is logged and reported as not installed.
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: IsCodeMeterInstalled: " + ex.Message);
            }
            return false;
        }
        #endregion

        #region Remove previous install (first pass of the install tab)
        /// <summary>
        /// Before the new version is applied: parks the config files of the detected version for the
        /// take-over, parks the other CADCAM folders (the final cleanup restores them), and removes
        /// the detected version's registration when it is replaced.
        /// </summary>
        public void ExecuteRemovePreviousInstall(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall");
            currentprogressitem = 0;
            // The cap of 55 applies even when there is nothing to remove. The progress values 20,
            // 30 and 50 reported below stay under it.
            PGVM.ProgressPhaseMaximum = 55;
            if (m_bNoPreviousInstall)
                return;

            // Config files are parked only when take-over was chosen and the old program folder
            // still exists. They go to a Config\ folder under the temporary path that
            // FindSameDriveTempPath returns for the old folder.
            if (m_bTakeOverConfigFiles && SCUtils.MyDirExists(m_DetectedApplicationPath))
            {
                m_TempConfigFilesFolder = FindSameDriveTempPath(m_DetectedApplicationPath) + "Config\\";
                Directory.CreateDirectory(m_TempConfigFilesFolder);
                CopyFilesWithFilemask(m_DetectedApplicationPath, m_TempConfigFilesFolder, "*.cfg");
                CopyFilesWithFilemask(m_DetectedApplicationPath, m_TempConfigFilesFolder, "*.sets");
                CopyFilesWithFilemask(m_DetectedApplicationPath, m_TempConfigFilesFolder, "*.path");
            }
            OnProgressUpdate(20, "config");

            // Removal happens either when the old version is being replaced or when the version
            // policy is "Uninstall".
            if (m_bReplaceOldversion || m_DetectedVersionPolicy == "Uninstall")
            {
                string cadcam = TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\";
                if (SCUtils.MyDirExists(cadcam))
                {
                    // The CADCAM folder is remembered only when it exists, so the final cleanup
                    // knows what to restore.
                    m_BackupCADCAMDir = cadcam;
                    BackupCADCAMSubdirsTemp(cadcam);
                }
                OnProgressUpdate(30, "backup");
                // The old program folder itself is deleted by the final cleanup, once the new
                // version is in place.
                SPM.IgnoreUninstallCode = BAUninstallCode;
                // IgnoreUninstallCode is set to this bundle's BAUninstallCode right before the
                // deletion, so the call runs with it in place.
                SPM.DeleteProductRegistryByProductDefinition(m_DetectedProductCode, BundleUniqueID, "App");
            }
            OnProgressUpdate(50, "removed");
        }

        private void ExecuteRemovePreviousInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstallCompleted");
            // An error is only logged. The phase still counts as complete, and the wizard moves on
            // either way.
            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall error: " + e.Error.Message);
            m_bRemovePreviousInstallComplete = true;
            // The progress cap is raised for the next phase.
            PGVM.ProgressPhaseMaximum = 99;
            // Raising ClickEvent runs Next's Click handlers as if the user had pressed the button.
            Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
        #endregion

        #region Files
        /// <summary>Copies the files of sourceFolder that match filemask (not its subfolders), overwriting.</summary>
        private static void CopyFilesWithFilemask(string sourceFolder, string destFolder, string filemask)
        {
            // A missing source copies nothing. CreateDirectory does nothing when the target
            // already exists. A failed file is logged, and the rest are still copied.
            if (!SCUtils.MyDirExists(sourceFolder))
                return;
            Directory.CreateDirectory(destFolder);
            foreach (var file in Directory.GetFiles(sourceFolder, filemask))
            {
                try
                {
                    File.Copy(file, Path.Combine(destFolder, Path.GetFileName(file)), true);
                }
                catch (Exception ex)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CopyFilesWithFilemask " + file + ": " + ex.Message);
                }
            }
        }

        /// <summary>Deletes the config files (*.cfg, *.sets, *.path) of a program folder.</summary>
        private static void DeleteConfigFiles(string folder)
        {
            // Each mask is handled in turn. A file that cannot be deleted is logged and skipped.
            if (!SCUtils.MyDirExists(folder))
                return;
            foreach (var mask in new[] { "*.cfg", "*.sets", "*.path" })
            {
                foreach (var file in Directory.GetFiles(folder, mask))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DeleteConfigFiles " + file + ": " + ex.Message);
                    }
                }
            }
        }

        /// <summary>Deletes a data folder chosen on the uninstall page, and its parent when that is left empty.</summary>
        private void DeleteAppDir(string dirname)
        {
            if (!SCUtils.MyDirExists(dirname))
                return;
            // The folder is deleted with its contents. For example, "D:\R\CADCAM\Data\" is trimmed
            // to "D:\R\CADCAM\Data", and its parent "D:\R\CADCAM" is then removed only if it is
            // empty, without recursion.
            DeleteDirectory(dirname, true);
            string parent = Path.GetDirectoryName(dirname.TrimEnd('\\'));
            if (!string.IsNullOrEmpty(parent) && IsDirectoryEmpty(parent))
                DeleteDirectory(parent, false);
        }

        /// <summary>Writes the program's first-start settings (culture and region) into Appinit.txt in the program folder.</summary>
        private void WriteAppinitTextFile()
        {
            // When the program folder is missing, nothing is written. Otherwise Appinit.txt is
            // overwritten with exactly two lines.
            if (!SCUtils.MyDirExists(m_InstallDir))
                return;
            File.WriteAllLines(m_InstallDir + "Appinit.txt", new[] { "Culture=" + m_AppLanguageCode, "Region=" + m_AppRegionCode });
        }

        /// <summary>Copies the update search console of the payload to the Connect Center folder and starts it.</summary>
        private void CopyAndExecuteUpdateSearchConsole()
        {
            // The payload must contain an UpdateSearchConsole folder. Without it, nothing is
            // copied or started.
            string source = TrailingBackslash(BootstrapperApp.PayloadDirectory) + "UpdateSearchConsole\\";
            if (!SCUtils.MyDirExists(source))
                return;
            // The target is a fixed folder under the 64-bit Program Files, not under the chosen
            // install root.
            string target = TrailingBackslash(ProgramFiles64) + "Evvovik Dental Systems\\CADCAM\\Evvovik Connect Center\\UpdateSearchConsole\\";
            CopyFolderRecursively(source, target, "*.*", true, true);
            if (SCUtils.MyFileExists(target + "UpdateSearchConsole.exe"))
                ExecuteProcessInstantly(target + "UpdateSearchConsole.exe", string.Empty);
        }

        private static string NgenPath
        {
            // This is a fixed path to the 64-bit .NET Framework 4 ngen.exe under the Windows
            // folder.
            get { return TrailingBackslash(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) + "Microsoft.NET\\Framework64\\v4.0.30319\\ngen.exe"; }
        }

        /// <summary>Writes ngen_install.bat into the program folder: native images for its programs.</summary>
        private void CreateNGENBatch()
        {
            if (!SCUtils.MyDirExists(m_InstallDir))
                return;
            // The file is overwritten with one line per .exe at the top of the program folder, in
            // the form "<ngen>" install "<exe>". Subfolders and DLLs are not listed.
            File.WriteAllLines(m_InstallDir + "ngen_install.bat",
                Directory.GetFiles(m_InstallDir, "*.exe").Select(f => "\"" + NgenPath + "\" install \"" + f + "\""));
        }

        /// <summary>Writes ngen_uninstall.bat beside the detected program: removes its native images.</summary>
        private void CreateNGENUninstallBatch()
        {
            if (!SCUtils.MyDirExists(m_DetectedApplicationPath))
                return;
            // The batch is written to the user's temp folder (Path.GetTempPath). It lists an
            // uninstall line for each .exe at the top of the detected program folder.
            File.WriteAllLines(Path.Combine(Path.GetTempPath(), "ngen_uninstall.bat"),
                Directory.GetFiles(m_DetectedApplicationPath, "*.exe").Select(f => "\"" + NgenPath + "\" uninstall \"" + f + "\""));
        }
        #endregion
    }
}
