/*
 * Holds shared helpers for a WiX bootstrapper application that works with installed products:
 * product name tables, definition classes, progress and logging, and file, folder, shortcut and
 * registry lookups. Product definitions carry update definitions and item lists for callers to
 * fill, and GetPreviousProducts hands the update list back as a non-generic collection. DoProgress
 * and both log methods send their text to the bootstrapper engine log with an "SPM: " prefix.
 * DetermineDataFolderLocation resolves a data folder by trying a config file, then the uninstall
 * registry key, then a default under the install root. Static flags hold process-wide settings
 * shared by every instance.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using Microsoft.Win32;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Management;
using System.Linq;
using System.ServiceModel;
using ZLibCfg;
using SyreFen;


namespace SyreFen
{
    public partial class EvvovikProductManager
    {
        /// <summary>
        /// The progress callback takes an int and a message. DoProgress passes only the increment
        /// for one call, not a running total.
        /// </summary>
        public delegate void ProgressUpdate(int value, string message);
        public delegate void LogUpdate(string message);

        // Define the products
        public static string[] ProductNames = { "CEREC Connect", "Evvovik Connect", "Connect", "CEREC Ortho", "CEREC Premium CAM", "CEREC Premium", "CEREC Guide", "CEREC", "inLab Stack", "inLab CAM", "inLab" };
        /// <summary>
        /// These are the same names with the spaces removed. This array has nine entries, while the
        /// one above has eleven, so the two arrays cannot be matched by index.
        /// </summary>
        public static string[] AppProductNames = {"CERECConnect","EvvovikConnect",
                         "CERECOrtho","CERECPremiumCAM","CERECPremium","CEREC",
                         "inLabStack","inLabCAM","inLab"};

        // Define the object to hold the product definition
        public class EvvovikProductUpdateDefinition
        {
            public string AppProductName;
            public string ProductCode;
            public string Policy;
            public string BaseFullVersion;
            public string BuildVersion;
        }

        /// <summary>
        /// Describes one product: its identifiers, version strings, install location and status
        /// flags. Both lists are created when the object is built, so callers can add to them
        /// without a null check.
        /// </summary>
        public class EvvovikProductDefinition
        {
            public string AppProductName;
            public string ProductCode;
            public string Description;
            public string ProviderKey;
            public string ProductGroup;
            public string AppType;
            public string ReleaseType;
            public string InstallType;
            public string AppName;
            public string AppBaseName;
            public string AppDirName;
            public string AppFullName;
            public string BaseVersion;
            public string BaseFullVersion;
            public string BuildVersion;
            public string UpgradeCode;
            public string CreationDate;
            public string BundleUpgradeCode;
            public string InstallRoot;
            public string ApplicationPath;
            public bool IsInstalled;
            public bool IsScannedAlready;
            public string Policy;
            public System.Collections.Generic.List<EvvovikProductManager.EvvovikProductUpdateDefinition> EvvovikProductUpdateDefinitions = new System.Collections.Generic.List<EvvovikProductManager.EvvovikProductUpdateDefinition>();
            public System.Collections.Generic.List<EvvovikProductManager.EvvovikItem> ItemList = new System.Collections.Generic.List<EvvovikProductManager.EvvovikItem>();

            /// <summary>
            /// Returns a non-generic ArrayList in the same order as
            /// EvvovikProductUpdateDefinitions. When there are no update definitions, the result is
            /// empty rather than null.
            /// </summary>
            public System.Collections.IEnumerable GetPreviousProducts()
            {
                System.Collections.ArrayList myarray = new System.Collections.ArrayList();
                if (EvvovikProductUpdateDefinitions.Count > 0)
                {
                    EvvovikProductUpdateDefinition NewUpdateDefinition;
                    foreach (EvvovikProductManager.EvvovikProductUpdateDefinition myoldprodupdate in EvvovikProductUpdateDefinitions)
                    {
                        NewUpdateDefinition = new EvvovikProductUpdateDefinition();
                        // The new instance is replaced by the existing reference, so the returned
                        // list shares the same objects as EvvovikProductUpdateDefinitions. It does
                        // not hold copies.
                        NewUpdateDefinition = myoldprodupdate;
                        myarray.Add(NewUpdateDefinition);
                    }
                }
                return myarray;
            }
        }


        /// <summary>
        /// Holds one item that belongs to a product. Every field is a plain string, and the string
        /// content is not checked.
        /// </summary>
        public class EvvovikItem
        {
            public string itemname;
            public string itembase;
            public string itemvaluename;
            public string itemvaluecontent;
            public string productcode;
            public string itemtype;
        }

        #region New BA framework handlers
        // New Bootstrapper Framework specific handlers
        private static string m_productoutputfile = string.Empty;
        /// <summary>
        /// These markers are static, so every instance in the process shares them, and each one
        /// starts as false.
        /// </summary>
        private static bool m_bFindCERECDoneAlready = false;
        private static bool m_bFindCERECGuideDoneAlready = false;
        private static bool m_bFindCERECOrthoDoneAlready = false;
        private static bool m_bFindCERECPremiumDoneAlready = false;
        private static bool m_bFindCERECPremiumCAMDoneAlready = false;
        private static bool m_bFindInLabDoneAlready = false;
        private static bool m_bFindInLabCAMDoneAlready = false;
        private static bool m_bFindEvvovikConnectDoneAlready = false;
        private static bool m_bFindCodeMeterDoneAlready = false;
        private static bool m_bFindLMDoneAlready = false;
        private static bool m_bFindAppLMDoneAlready = false;
        private static bool m_bFindConnectCenterDoneAlready = false;




        /// <summary>
        /// If a log handler is attached, the entry is not written to the engine log here. The
        /// progress counter grows by progressstep * mystep only while it is still below
        /// currentmaxprogress plus that same amount. For example, with progressstep 2 and mystep 3
        /// the step is 6, and a counter of 10 against a maximum of 8 grows to 16, since 10 &lt; 14.
        /// </summary>
        public void DoProgress(int mystep, string logentry)
        {
            if (!String.IsNullOrEmpty(logentry) && OnLogUpdate == null)
            {
                WriteToLog(logentry);
            }
            if (currentprogress < currentmaxprogress + progressstep * mystep)
                currentprogress += progressstep * mystep;
            // The callback gets the step size (6 in the example) rather than currentprogress, so
            // any running total has to be kept by the receiver.
            if (bq != null)
            {
                bq(progressstep * mystep, logentry);
            }
        }

        #endregion
        /// <summary>
        /// These static defaults act as process-wide switches, and every instance sees the same
        /// values.
        /// </summary>
        private static bool m_bFindComponentsAlways = false;
        private static bool m_bFindDependentBundles = true;
        private static bool m_bLoadProductDefinitions = true;
        private static bool m_bSearchGenericShortcuts = false;
        private static bool m_bSaveItemListLog = true;
        private static bool m_bAddDriverItems = false;
        private static bool m_bFilterSystemItems = true;
        private static bool m_bAddAppDataFolders = true;
        private static bool m_bDeleteAppDataFolders = true;
        private static bool m_bAddEvvovikRegistry = false;
        private static bool m_bAddLicenseManager = true;
        private static bool m_bIgnoreConnectCenter = true;
        private static bool m_bSkipExtractLicenseManager = true;
        private static bool m_bNoOtherEvvovikApps = false;
        private static string m_IgnoreUninstallCode = string.Empty;
        private static System.Collections.ArrayList m_SelectedProductCodes = new System.Collections.ArrayList();

        /// <summary>
        /// Returns the ProductVersion string from the file's version resource. It returns an empty
        /// string when the path is empty or the file does not exist.
        /// </summary>
        public string GetExecutableProductVersion(string exefilepath)
        {
            string myversion = String.Empty;
            if (MyFileExists(exefilepath))
            {
                FileVersionInfo myrunversioninfo = FileVersionInfo.GetVersionInfo(exefilepath);
                myversion = myrunversioninfo.ProductVersion;
            }
            return myversion;
        }

        /// <summary>
        /// Removes the vendor folder under the common programs shortcut path, but only when the
        /// folder exists and has nothing left in it.
        /// </summary>
        public void DeleteEmptyEvvovikShortcutFolder()
        {
            string CommonStartMenuProgramsFolderEvvovikDir = TrailingBackslash(commonprograms_shortcutpath) + "Evvovik Dental Systems";
            if (MyDirExists(CommonStartMenuProgramsFolderEvvovikDir) && IsDirectoryEmpty(CommonStartMenuProgramsFolderEvvovikDir))
            {
                DeleteDirectory(CommonStartMenuProgramsFolderEvvovikDir, false);
            }
        }
       

        /// <summary>
        /// Works depth first. Each child folder is emptied recursively before it is tested, so a
        /// chain of nested empty folders is removed from the bottom up. The start folder itself is
        /// also removed if it ends up empty.
        /// </summary>
        public static void DeleteEmptySubDirectories(string startLocation)
        {
            // Paths shorter than five characters are refused and logged. For example, "C:\" has
            // three characters and is rejected, which keeps a bare drive root from being walked
            // and deleted.
            if (string.IsNullOrEmpty(startLocation) || startLocation.Length < 5)
            {
                WriteToLog("DeleteEmptySubDirectories error, path is invalid: " + startLocation);
                return;
            }
            startLocation = TrailingBackslash(startLocation);
            if (string.IsNullOrEmpty(startLocation) || !MyDirExists(startLocation))
            {
                return;
            }

            foreach (var directory in System.IO.Directory.GetDirectories(startLocation))
            {
                DeleteEmptySubDirectories(directory);
                if (IsDirectoryEmpty(directory))
                {
                    DeleteDirectory(directory, false);
                }
            }

            if (IsDirectoryEmpty(startLocation))
            {
                DeleteDirectory(startLocation, false);
            }
        }

        

        /// <summary>
        /// Gets the target of the specified shortcut.
        /// </summary>
        /// <param name="file">the location of the file to process</param>
        /// <returns>a string representing the shortcut's target</returns>
        public string GetShortcutTargetFile(string file)
        {
            try
            {
                // The extension test is case-insensitive, so ".LNK" passes. Any other extension
                // returns an empty string before the file is opened.
                if (Path.GetExtension(file).ToLower() != ".lnk")
                    return String.Empty;
                
                using (FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read))
                using (BinaryReader fileReader = new BinaryReader(fs))
                {
                    fs.Seek(0x14, SeekOrigin.Begin);     // Seek to flags
                    uint flags = fileReader.ReadUInt32();// Read flags
                    // When the target ID list is present, its 16-bit length is read and skipped,
                    // so that the stream ends up at the start of the LinkInfo block. Without that
                    // flag, the block starts right after the header.
                    if ((flags & 1) == 1)
                    {                      // Bit 1 set means HasLinkTargetIDList
                        fs.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                        uint offset = fileReader.ReadUInt16();   // Read the length of the Shell item ID list
                        fs.Seek(offset, SeekOrigin.Current); // Seek past the shell item ID list
                    }
                    long startOfLinkInfo = fs.Position;                       // Store the offset where the file info struct begins
                    // After the 4-byte size, 12 bytes are skipped, and the fifth 32-bit field of
                    // the block is read as an offset from the block's start.
                    var infoHeaderSize = fileReader.ReadUInt32();             // Read the size of the file info struct
                    fs.Seek(0xc, SeekOrigin.Current);                         // Seek past unwanted data
                    uint localVolumeTableOffset = fileReader.ReadUInt32();    // Read the volume table offset
                    fs.Seek(startOfLinkInfo + localVolumeTableOffset, SeekOrigin.Begin);                  // Seek to where the data begins
                    long totalStructSize = infoHeaderSize + startOfLinkInfo; // Calculate total size of the structure
                    // The string runs from the current position to the end of the LinkInfo block,
                    // minus two. For example, a block at 200 with size 100 and offset 28 puts the
                    // position at 228, giving a length of 300 - 228 - 2 = 70.
                    long pathLength = totalStructSize - fs.Position - 0x2;   // Calculate length of the string
                    // A negative length or one above 2048 returns an empty string instead of
                    // reading chars.
                    if (pathLength < 0 || pathLength > 2048)
                        return String.Empty;                                  // Breaks if the path is too long or short.
                    char[] asciiPath = fileReader.ReadChars((int)pathLength);           // Read the file info struct volume table
                    string t = new String(asciiPath);                         // Convert bytes in volume tableto string
                    /*=TRY TO FIX UNICODE/NONUTF8 CORRUPTIONS!=*/
                    int x = t.IndexOf("\0\0");                                // Find the position of the first double null.

                    // When a double null is present, the result keeps the text before it and drops
                    // everything from there through the next double backslash and the null after
                    // that. For example, "C:\A" + "\0\0" + "x\\\\s" + "\0" + "B" becomes "C:\AB".
                    if (x > -1)
                    {
                        int y = t.IndexOf("\\\\", x + 2) + 2;                // Locate the second d-w backslash.
                        y = t.IndexOf('\0', y) + 1;                          // And skip it followed by the next null.

                        /*Split the address up in unicode and nonunicode parts, where x
                         * represents position of the unicode part and y* the other.
                         */
                        var unicode = t.Substring(0, x);
                        var nonUnicode = t.Substring(y);
                        return unicode + nonUnicode;
                    }
                    else
                        return t;
                }
            }
            catch
            {
                return String.Empty;
            }
        }
        /// <summary>
        /// Returns true when the root starts with two backslashes, as in "\\srv\share\x", or when
        /// DriveInfo reports the root as a network drive, as a mapped drive letter would be. A null
        /// or empty path returns false.
        /// </summary>
        private static bool IsUNCPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            var root = Path.GetPathRoot(path);

            if (root.StartsWith(@"\\"))
                return true;

            var drive = new DriveInfo(root);

            if (drive.DriveType == DriveType.Network)
                return true;

            return false;
        }
        /// <summary>
        /// Tries three sources in turn and returns the first existing folder, always with a
        /// trailing backslash. Both applicationpath and installroot are joined by plain
        /// concatenation in the first stage, so they need their own trailing backslash there.
        /// </summary>
        public string DetermineDataFolderLocation(string productcode, string installroot, string applicationpath, string dataname)
        {
            string myapplicationdata = string.Empty;
            // First try to find the data location from the ConfigAndGroupParameters.cfg
            if (dataname.ToUpper() == "DATA" || dataname.ToUpper() == "CAMDATA" || dataname.ToUpper() == "COMMONDATA")
            {
                var myCfg = applicationpath + "ConfigAndGroupParameters.cfg";
                if (!String.IsNullOrEmpty(applicationpath) && SCUtils.MyFileExists(myCfg))
                {
                    WriteToLog("ConfigAndGroupParameters.cfg does exist in: " + applicationpath);
                    try
                    {
                        string mynewvaluedatapath = string.Empty;
                        string mylocalpath = string.Empty;
                        if (dataname.ToUpper() == "DATA")
                        {
                            mylocalpath = installroot + "CADCAM\\Data\\";  // this is our default setup
                            mynewvaluedatapath = ZLibCfg.ZLibCfg.GetCfgValue(myCfg, "ExternalDataPath");
                        }
                        else if (dataname.ToUpper() == "CAMDATA")
                        {
                            mylocalpath = installroot + "CADCAM\\CAMData\\";  // this is our default setup
                            mynewvaluedatapath = ZLibCfg.ZLibCfg.GetCfgValue(myCfg, "ExternalStackDataPath");
                        }
                        else if (dataname.ToUpper() == "COMMONDATA")
                        {
                            mylocalpath = installroot + "CADCAM\\CommonData\\";  // this is our default setup
                            mynewvaluedatapath = ZLibCfg.ZLibCfg.GetCfgValue(myCfg, "CommonDataPath");
                        }

                        // A network path from the config is replaced by the local default under
                        // CADCAM. If that default folder is missing, control falls through to the
                        // registry stage rather than returning.
                        if(IsUNCPath(mynewvaluedatapath))
                        {
                            WriteToLog("UNCPath in Cfg:  " + mynewvaluedatapath);
                            WriteToLog("Using localPath:  " + mylocalpath);
                            if (!String.IsNullOrEmpty(mylocalpath) && SCUtils.MyDirExists(mylocalpath))
                            {
                                myapplicationdata = SCUtils.TrailingBackslash(mylocalpath);
                                return TrailingBackslash(myapplicationdata);
                            }
                        }
                        else
                        {
                            WriteToLog("ExternalDataPath in Cfg:  " + mynewvaluedatapath);
                            // A config value that is empty or names a missing folder also falls
                            // through to the registry stage.
                            if (!String.IsNullOrEmpty(mynewvaluedatapath) && SCUtils.MyDirExists(mynewvaluedatapath))
                            {
                                myapplicationdata = SCUtils.TrailingBackslash(mynewvaluedatapath);
                                return TrailingBackslash(myapplicationdata);
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        WriteToLog("Exception in GetCfgValue ExternalDataPath from: " + myCfg);
                        WriteToLog("Exception message: " + e.Message);
                    }
                    
                }
            }
            // Next if we are installed, we can use the Registry 
            RegistryKey mykey;
            try
            {
                // Reads the 64-bit view of the machine's uninstall key for the product code. The
                // value read is dataname plus "Location", for example "DataLocation" for "Data".
                mykey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                mykey = mykey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + productcode);
                if (mykey != null)
                {
                    if (mykey.GetValue(dataname + "Location") != null)
                    {
                        myapplicationdata = mykey.GetValue(dataname + "Location").ToString();
                        mykey.Close();
                        if (!String.IsNullOrEmpty(myapplicationdata) && SCUtils.MyDirExists(myapplicationdata))
                        {
                            return TrailingBackslash(myapplicationdata);
                        }
                    }
                }
            }
            catch (Exception e5)
            {
                WriteToLog("DetermineFolderLocation Exception: " + e5.Message);
            }
            // Last resort, if we are installed, we can use the install root variable and the default location
            if (!String.IsNullOrEmpty(installroot) && SCUtils.MyDirExists(installroot))
            {
                string mystandardfolder = TrailingBackslash(installroot) + "CADCAM\\" + dataname + "\\";
                if (SCUtils.MyDirExists(mystandardfolder))
                {
                    return TrailingBackslash(mystandardfolder);
                }
            }
            // We did not find it
            return myapplicationdata;
        }

        /// <summary>
        /// A null or empty name returns false without building a DirectoryInfo. Otherwise the
        /// result is the Exists property of a fresh DirectoryInfo.
        /// </summary>
        private static bool MyDirExists(string foldernname)
        {
            if (!String.IsNullOrEmpty(foldernname))
            {
                DirectoryInfo mydirname = new DirectoryInfo(foldernname);
                return mydirname.Exists;
            }
            else
                return false;
        }

        // Checks whether the file exists
        // Returns true if file exists
        // Returns false if file DOES NOT exist
        private static bool MyFileExists(string filename)
        {
            if (!String.IsNullOrEmpty(filename))
            {
                FileInfo myextension = new FileInfo(filename);
                return myextension.Exists;
            }
            else
                return false;
        }

        /// <summary>
        /// The path must have a parent. For a drive root, Parent is null, and reading FullName from
        /// it throws.
        /// </summary>
        private string GetParentDir(string myfilename)
        {
            DirectoryInfo mydirname = new DirectoryInfo(myfilename);
            return mydirname.Parent.FullName;
        }

        /// <summary>
        /// Checks only the length and the braces, not the hex digits or dashes. For example,
        /// "{12345678-1234-1234-1234-123456789012}" has 38 characters, with '{' at index 0 and '}'
        /// at index 37, so it returns true.
        /// </summary>
        public static bool IsProductCode(string productcode)
        {
            bool bpc = false;
            if (!String.IsNullOrEmpty(productcode))
            {
                if (productcode.Length == 38)
                {
                    bpc = productcode[0] == '{' && productcode[37] == '}';
                }
            }
            return bpc;
        }


        /// <summary>
        /// Logs at Verbose level through the bootstrapper engine, with an "SPM: " prefix. It always
        /// returns 0.
        /// </summary>
        public static int WriteToLog(string logentry)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "SPM: " + logentry);
            return 0;
        }

        /// <summary>
        /// Uses the same level and prefix as WriteToLog and also returns 0.
        /// </summary>
        public static int WriteToLogAlways(string logentry)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "SPM: " + logentry);
            return 0;
        }

    }
}
