/*
 * Moves an application's folders aside to a temporary location on the same drive and back again,
 * migrates demo data into the configured data folders, and removes leftover folders when an old
 * version is replaced. BackupCADCAMSubdirsTemp sends folders to the temporary area through
 * RenameAppDirTemp in backup mode. RestoreTempBackup, which runs at most once, later brings them
 * back through RestoreCADCAMSubdirsTemp and the same helper in restore mode. MoveDemoData picks a
 * file mask for the current product and passes it to MoveFolderRecursively. That method splits
 * masks joined by '|' and hands off to MoveDataFolder or MoveCAMdataFolder depending on the source
 * path; each of those copies a file, then deletes the original, and first renames any clashing
 * target to a timestamped backup. The methods share the instance's detected, stored and current
 * directory fields, and everything is logged at verbose level through Engine.Log.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Linq;
using Engine = BootstrapperApp.Model.Engine;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Moves every subfolder of the detected CADCAM folder that belongs to no known product
        /// into the temporary area, and does the same for each detected application folder that
        /// lies outside the CADCAM folder; an empty or null CADCAM path makes the method return
        /// without touching anything.
        /// </summary>
        private void BackupCADCAMSubdirsTemp( string detectedcadcamdir)
        {
            Engine.Log(LogLevel.Verbose, "IV: BackupCADCAMSubdirsTemp: " + detectedcadcamdir);
            if (string.IsNullOrEmpty(detectedcadcamdir))
                return;

            foreach (var subfolder in Directory.GetDirectories(detectedcadcamdir))
            {
                bool keepfolder = false;
                var foldername = new DirectoryInfo(subfolder).Name;

                // Folder names are compared in upper case, so "License" and "LICENSE" both count;
                // a name only has to contain these words anywhere to be kept.
                if ((foldername.ToUpper().Contains("CONNECT CENTER")) || (foldername.ToUpper().Contains("LICENSE")))
                    keepfolder = true;
                else
                {
                    // Product folders are recognised by prefix, so with a product name "Inlab" a
                    // folder called "inLab 22" is kept, while "Old inLab" is moved away.
                    if (EvvovikProductManager.ProductNames.Any(productname => foldername.ToUpper().StartsWith(productname.ToUpper())))
                        keepfolder = true;
                    if (EvvovikProductManager.AppProductNames.Any(productname => foldername.ToUpper().StartsWith(productname.ToUpper())))
                        keepfolder = true;
                }
                if (keepfolder == false)
                {
                    // Backup mode removes the folder from the CADCAM directory;
                    // RestoreCADCAMSubdirsTemp brings it back later from the temporary area.
                    RenameAppDirTemp(subfolder, true);
                }
            }   

            if (!string.IsNullOrEmpty(detectedcadcamdir))
            {
                // A detected folder whose path starts with the CADCAM path is not moved on its own
                // here: it stays or goes together with its top-level subfolder in the loop above;
                // only folders living elsewhere are backed up separately.
                if (!m_DetectedDataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()))
                {
                    RenameAppDirTemp(m_DetectedDataDir, true);
                }
                if (m_DetectedCommonDataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedCommonDataDir, true);
                }

                if (m_DetectedTLibDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedTLibDir, true);
                }
                if (m_DetectedStackdataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedStackdataDir, true);
                }
                if (m_DetectedTLibBioDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedTLibBioDir, true);
                }
                if (m_DetectedCAMdataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedCAMdataDir, true);
                }
                if (m_DetectedLogsDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedLogsDir, true);
                }
            }
        }
        /// <summary>
        /// Reverses BackupCADCAMSubdirsTemp by restoring the backed-up folders into
        /// m_BackupCADCAMDir, creating that directory first if needed.
        /// </summary>
        private void RestoreTempBackup()
        {
            if (m_bRestoredTempBackup) return;
            // The flag is set before any work is done, so a second call returns at once even if
            // the first restore failed part way.
            m_bRestoredTempBackup = true;
            Engine.Log(LogLevel.Verbose, "IV: RestoreTempBackup");
            // Records whether the CADCAM folder under the detected install root holds no other
            // product applications, judged with m_DetectedApplicationPath as the second argument.
            m_bNoOtherEvvovikApps = (FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath) == false);
            var restoredir = m_BackupCADCAMDir;
            Engine.Log(LogLevel.Verbose, "IV: Before RestoreCADCAMSubdirsTemp: " + restoredir);

            // A failure to create the folder is only logged; the existence check that follows then
            // skips the restore.
            if (SCUtils.MyDirExists(restoredir) == false)
            {//if the InstallRoot doesnt exist ... create
                Engine.Log(LogLevel.Verbose, "IV: InstallRootCADCAM does not exist, creating it now: " + restoredir);
                try
                {
                    Directory.CreateDirectory(restoredir);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + ex.Message);
                }
            }
            // Exceptions from the restore, including the one raised when the temporary folder
            // cannot be listed, are logged and swallowed so the caller carries on.
            if (SCUtils.MyDirExists(restoredir))
            {
                try
                {
                    RestoreCADCAMSubdirsTemp(restoredir);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: Exception in RestoreCADCAMSubdirsTemp: " + restoredir);
                    Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
            }
        }        
        /// <summary>
        /// Moves demo data from the current data folders into the stored and detected data folders,
        /// choosing the file types by product name and removing source folders once they are empty.
        /// </summary>
        private void MoveDemoData()
        {
            Engine.Log(LogLevel.Verbose, "IV: MoveDemoData");

            string extensionfilter = "*.*";
            // The product name is upper-cased before the switch; an unknown product keeps the
            // "*.*" mask, so every file type is moved.
            switch (AppProductName.ToUpper())
            {
                case "CEREC":
                    extensionfilter = "*.rst";
                    break;
                case "CERECPREMIUM":
                    extensionfilter = "*.clab";
                    break;
                case "CERECPREMIUMCAM":
                    // Two extensions joined by '|' are not a single search pattern;
                    // MoveFolderRecursively splits them and runs one pass per extension.
                    extensionfilter = "*.cblc|*.ccam";
                    break;
                case "ORTHO":
                    extensionfilter = "*.ortho";
                    break;
                case "CONNECT":
                    extensionfilter = "*.con";
                    break;
                case "INLAB":
                    extensionfilter = "*.lab";
                    break;
                case "INLABCAM":
                    extensionfilter = "*.blc|*.cam";
                    break;
            }
            Engine.Log(LogLevel.Verbose, "IV: MoveDemoData Extensionfilter: " + extensionfilter);

            // Paths are compared with ordinary case-sensitive string inequality, so two paths that
            // differ only in case count as different and trigger a move.
            if (!string.IsNullOrEmpty(m_StoredDataDir) && m_StoredDataDir != m_DataDir)
            {
                if ((string.Equals(AppProductName, "CEREC", StringComparison.InvariantCultureIgnoreCase)) ||
                    (string.Equals(AppProductName, "CERECPREMIUM", StringComparison.InvariantCultureIgnoreCase))   ||
                    (string.Equals(AppProductName, "ORTHO", StringComparison.InvariantCultureIgnoreCase))           ||
                    (string.Equals(AppProductName, "CONNECT", StringComparison.InvariantCultureIgnoreCase))         ||
                    (string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase)))
                {
                    //are there any source folder(s) in the sourcedir?
                    DirectoryInfo ddinfo = new DirectoryInfo(m_DataDir);

                    // The stored target is handled before the detected one; if this move empties
                    // m_DataDir and it is deleted, the detected-target block below finds no source
                    // folder and does nothing.
                    if (ddinfo.Exists)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Data directory found! Move demo data to: " + m_StoredDataDir);
                        MoveFolderRecursively(m_DataDir, m_StoredDataDir, extensionfilter);
                        // Delete 
                        if (IsDirectoryEmpty(m_DataDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Delete empty source DataDir: " + m_DataDir);
                            DeleteDirectory(m_DataDir, true);
                        }
                    }
                }
            }

            // Same move as above with the detected data folder as target; it only gets the files
            // that the stored-target pass left behind.
            if (!string.IsNullOrEmpty(m_DetectedDataDir) && m_DetectedDataDir != m_DataDir)
            {
                if ((string.Equals(AppProductName, "CEREC", StringComparison.InvariantCultureIgnoreCase)) ||
                    (string.Equals(AppProductName, "CERECPREMIUM", StringComparison.InvariantCultureIgnoreCase)) ||
                    (string.Equals(AppProductName, "ORTHO", StringComparison.InvariantCultureIgnoreCase))           ||
                    (string.Equals(AppProductName, "CONNECT", StringComparison.InvariantCultureIgnoreCase))        ||
                        (string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase)))
                {
                    //are there any source folder(s) in the sourcedir?
                    DirectoryInfo ddinfo = new DirectoryInfo(m_DataDir);

                    if (ddinfo.Exists)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Data directory found! Move demo data to: " + m_DetectedDataDir);
                        MoveFolderRecursively(m_DataDir, m_DetectedDataDir, extensionfilter);
                        // Delete 
                        if (IsDirectoryEmpty(m_DataDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Delete empty source DataDir: " + m_DataDir);
                            DeleteDirectory(m_DataDir, true);
                        }
                    }
                }
            }

            // CAM products move their data from m_CAMdataDir rather than m_DataDir, again stored
            // target first and detected target second.
            if (!string.IsNullOrEmpty(m_StoredCAMdataDir) && m_StoredCAMdataDir != m_CAMdataDir)
            {
                if ((string.Equals(AppProductName, "CERECPREMIUMCAM", StringComparison.InvariantCultureIgnoreCase)) ||
                    (string.Equals(AppProductName, "INLABCAM", StringComparison.InvariantCultureIgnoreCase)))
                {
                    //are there any source folder(s) in the sourcedir?
                    DirectoryInfo cinfo = new DirectoryInfo(m_CAMdataDir);

                    if (cinfo.Exists)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CAMdata directory found! Move demo data to: " + m_StoredCAMdataDir);
                        MoveFolderRecursively(m_CAMdataDir, m_StoredCAMdataDir, extensionfilter);
                        // Delete 
                        if (IsDirectoryEmpty(m_CAMdataDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Delete empyt Source CAMdataDir: " + m_CAMdataDir);
                            DeleteDirectory(m_CAMdataDir, true);
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(m_DetectedCAMdataDir) && m_DetectedCAMdataDir != m_CAMdataDir)
            {
                if ((string.Equals(AppProductName, "CERECPREMIUMCAM", StringComparison.InvariantCultureIgnoreCase)) ||
                    (string.Equals(AppProductName, "INLABCAM", StringComparison.InvariantCultureIgnoreCase)))
                {
                    //are there any source folder(s) in the sourcedir?
                    DirectoryInfo cinfo = new DirectoryInfo(m_CAMdataDir);

                    if (cinfo.Exists)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CAMdata directory found! Move demo data to: " + m_DetectedCAMdataDir);
                        MoveFolderRecursively(m_CAMdataDir, m_DetectedCAMdataDir, extensionfilter);
                        // Delete 
                        if (IsDirectoryEmpty(m_CAMdataDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Delete empyt Source CAMdataDir: " + m_CAMdataDir);
                            DeleteDirectory(m_CAMdataDir, true);
                        }
                    }
                }
            }
            //only for InLab required
            if (!string.IsNullOrEmpty(m_StoredCommonDataDir) && m_StoredCommonDataDir != m_CommonDataDir)
            {
                // Only the INLAB product also moves its common data, and there only ".ini" files
                // are moved, whatever mask the product switch chose.
                if (string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase))
                {
                    //are there any source folder(s) in the sourcedir?
                    DirectoryInfo cinfo = new DirectoryInfo(m_CommonDataDir);

                    if (cinfo.Exists)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CommonData directory found! Move generic maschine info to: " + m_StoredCommonDataDir);
                        // The "*.ini" mask contains no '|', so it runs as a single pass; which
                        // helper moves the files depends on the text of m_CommonDataDir, as
                        // decided in MoveFolderRecursively.
                        MoveFolderRecursively(m_CommonDataDir, m_StoredCommonDataDir, "*.ini");
                        // Delete 
                        if (IsDirectoryEmpty(m_CommonDataDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Delete empty Source CommonDataDir: " + m_CommonDataDir);
                            DeleteDirectory(m_CommonDataDir, true);
                        }
                    }
                }
            }

            //only for InLab required
            if (!string.IsNullOrEmpty(m_DetectedCommonDataDir) && m_DetectedCommonDataDir != m_CommonDataDir)
            {
                if (string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Runs after the stored-target pass, so it sees only what that pass left in
                    // m_CommonDataDir.
                    DirectoryInfo cinfo = new DirectoryInfo(m_CommonDataDir);

                    if (cinfo.Exists)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CommonData directory found! Move generic maschine info to: " + m_DetectedCommonDataDir);
                        MoveFolderRecursively(m_CommonDataDir, m_DetectedCommonDataDir, "*.ini");
                        // Delete 
                        if (IsDirectoryEmpty(m_CommonDataDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Delete empty Source CommonDataDir: " + m_CommonDataDir);
                            DeleteDirectory(m_CommonDataDir, true);
                        }
                    }
                }
            }
        }        
        /// <summary>
        /// Deletes the detected TLib and Stackdata folders when the installation replaces an old
        /// version at the same install root and no other product applications are found in that
        /// root's CADCAM folder.
        /// </summary>
        private void RemoveObsoleteDataFolder()
        {
            Engine.Log(LogLevel.Verbose, "IV: RemoveObsoleteDataFolder");
          
            var cadcamdir = SCUtils.TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\";

            try
            {
                // The install roots are compared in upper case, so "C:\App" and "c:\app" count as
                // the same root; both m_bReplaceOldversion and a matching root are needed before
                // anything is deleted.
                if (m_InstallRoot.ToUpper() == m_DetectedInstallRoot.ToUpper() && m_bReplaceOldversion)
                {
                    if ((!string.IsNullOrEmpty(m_DetectedTLibDir)) && (SCUtils.MyDirExists(m_DetectedTLibDir)))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: TLib folder exists");
                        // The search is repeated for each folder; a folder is deleted only when
                        // FindEvvovikAppsInFolder returns false for the CADCAM path with
                        // m_InstallDir as its second argument.
                        if (FindEvvovikAppsInFolder(cadcamdir, m_InstallDir) == false)
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Removing obsolete TLib folder");
                            DeleteDirectory(m_DetectedTLibDir, true);
                        }
                    }
                    if ((!string.IsNullOrEmpty(m_DetectedStackdataDir)) && (SCUtils.MyDirExists(m_DetectedStackdataDir)))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Stackdata folder exists");
                        if (FindEvvovikAppsInFolder(cadcamdir, m_InstallDir) == false)
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Removing obsolete Stackdata folder");
                            DeleteDirectory(m_DetectedStackdataDir, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null root path reaching ToUpper, ends the method
                // here; it is logged and not rethrown, so a folder deleted before the failure
                // stays deleted.
                Engine.Log(LogLevel.Verbose, "IV: Exception in RemoveObsoleteDataFolder: " + cadcamdir);
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }
        /// <summary>
        /// Moves the backed-up folders from the temporary area back to where
        /// BackupCADCAMSubdirsTemp took them from; an exception while listing the temporary folder
        /// propagates to RestoreTempBackup.
        /// </summary>
        private void RestoreCADCAMSubdirsTemp(string cadcamdir)
        {
            Engine.Log(LogLevel.Verbose, "IV: RestoreCADCAMSubdirsTemp: " + cadcamdir);
            cadcamdir = TrailingBackslash(cadcamdir);
            // The temporary folder is looked up from the CADCAM path, so it is the same-drive
            // location that RenameAppDirTemp used for the CADCAM subfolders.
            string tempdir = TrailingBackslash(FindSameDriveTempPath(cadcamdir));
            if (!string.IsNullOrEmpty(cadcamdir))
            {
                // Folders that lived outside the CADCAM folder are restored first and by their
                // full original path; once restored, their temporary copy is deleted, so the loop
                // below, which puts every remaining temporary subfolder under the CADCAM path,
                // does not pick them up if they share the same temporary folder.
                if (m_DetectedDataDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedDataDir, false);
                }
                if (m_DetectedCommonDataDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedCommonDataDir, false);
                }

                if (m_DetectedTLibDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedTLibDir, false);
                }
                if (m_DetectedStackdataDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedStackdataDir, false);
                }
                if (m_DetectedTLibBioDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedTLibBioDir, false);
                }
                if (m_DetectedCAMdataDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedCAMdataDir, false);
                }
                if (m_DetectedLogsDir.ToUpper().StartsWith(cadcamdir.ToUpper()) == false)
                {
                    RenameAppDirTemp(m_DetectedLogsDir, false);
                }
            }

            // Every other subfolder in the temporary area is treated as a former CADCAM subfolder
            // and restored as cadcamdir plus its name.
            foreach (var subfolder in Directory.GetDirectories(tempdir))
            {
                var tempsubfolder = new DirectoryInfo(subfolder).Name;
                // The match is case-sensitive; folders whose names contain "_ConfigfilesTemp" stay
                // in the temporary area.
                if (tempsubfolder.Contains("_ConfigfilesTemp") == false)
                    RenameAppDirTemp(cadcamdir + tempsubfolder, false);
            }
        }
        /// <summary>
        /// In backup mode, moves dirname into the same-drive temporary folder, keeping only its
        /// last folder name; in restore mode, moves that temporary copy back to dirname. Each move
        /// is followed by deleting its source only when the move reports success.
        /// </summary>
        private void RenameAppDirTemp(string dirname, bool backup)
        {
            if (string.IsNullOrEmpty(dirname))
                return;
            // In restore mode dirname may be missing, since it is the target to recreate; in
            // backup mode a missing source means there is nothing to save.
            if ((backup) && (SCUtils.MyDirExists(dirname) == false))
                return;

            Engine.Log(LogLevel.Verbose, "IV: RenameAppDirTemp: " + dirname + " Backup: " + backup.ToString());

            string parentdir = Directory.GetParent(dirname).FullName;
            // With a trailing backslash, GetParent returns the folder itself without the slash, so
            // one more step up is taken: "C:\A\B\" gives "C:\A\B", then "C:\A", made into "C:\A\";
            // without the slash, "C:\A\B" gives "C:\A" directly.
            if (dirname[dirname.Length - 1] == '\\')
                parentdir = TrailingBackslash(Directory.GetParent(parentdir).FullName);
            string namedir = new DirectoryInfo(dirname).Name;
            // The temporary copy is named only after the last folder name, so "C:\A\B\" becomes
            // the temporary path plus "B\"; two folders with the same name whose parents resolve
            // to the same temporary path share one backup slot.
            string destdir = TrailingBackslash(FindSameDriveTempPath(parentdir) + namedir);

            try
            {
                if (backup)
                {
                    Engine.Log(LogLevel.Verbose, "IV: RenameAppDirTemp move from: " + dirname + " to: " + destdir);
                    // An earlier backup with the same name is deleted first, so the newest backup
                    // replaces it rather than being merged into it.
                    if (SCUtils.MyDirExists(destdir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Destdir exists already: " + destdir);
                        DeleteDirectory(destdir, true);
                    }
                    // The original is deleted only when the five-argument move reports success; a
                    // failed move leaves the original in place.
                    if (MoveFolderRecursively(dirname, destdir, "*.*", false, true))
                    {
                        DeleteDirectory(dirname, true);
                    }
                }
                else
                {
                    // If no temporary copy exists, restore mode does nothing and leaves dirname as
                    // it is.
                    if (SCUtils.MyDirExists(destdir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: RenameAppDirTemp copy from: " + destdir + " to: " + dirname);
                        if (MoveFolderRecursively(destdir, dirname, "*.*", false, true))
                        {
                            DeleteDirectory(destdir, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so callers going through a list of
                // folders carry on with the next one.
                Engine.Log(LogLevel.Verbose, "IV: Exception in RenameAppDirTemp from: " + dirname + " to: " + destdir);
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the files of sourceFolder into destFolder, creating destFolder when needed, and
        /// repeats this for each subfolder when recursive is true; it returns false if the
        /// destination cannot be created or any exception occurs at this level.
        /// </summary>
        public static bool CopyFolderRecursively(string sourceFolder, string destFolder, string filemask, bool overwriteexisting, bool recursive)
        {
            Engine.Log(LogLevel.Verbose, "IV: CopyFolderRecursively: " + filemask + " from " + sourceFolder + " to: " + destFolder);
            bool success = true;

            if (SCUtils.MyDirExists(destFolder) == false)
            {
                try
                {
                    Directory.CreateDirectory(destFolder);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + ex.Message);
                    return false;
                }
           }

            try
            {
                //handle files in subfolder
                string[] files = Directory.GetFiles(sourceFolder);
                foreach (string file in files)
                {
                    string name = System.IO.Path.GetFileName(file);

                    string dest = System.IO.Path.Combine(destFolder, name);
                    // A file already present at the destination is left as it is and only logged,
                    // so existing destination files are kept.
                    if (SCUtils.MyFileExists(dest) == false)
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CopyFile: " + name + " from: " + sourceFolder + " to: " + destFolder);
                        File.Copy(file, dest, overwriteexisting);
                    }
                    else
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CopyFile exists already: " + dest);
                    }
                }
                //handle subfolder and maybe recursion
                if (recursive)
                {
                    // Each subfolder is copied to a folder of the same name under destFolder,
                    // passing on the same mask and flags.
                    string[] folders = Directory.GetDirectories(sourceFolder);
                    foreach (string folder in folders)
                    {
                        string name = System.IO.Path.GetFileName(folder);
                        string dest = System.IO.Path.Combine(destFolder, name);
                        CopyFolderRecursively(folder, dest, filemask, overwriteexisting, recursive);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception while listing or copying at this level stops the remaining files
                // and subfolders of this call.
                Engine.Log(LogLevel.Verbose, "IV: Exception in CopyFolderRecursively: " + ex.Message);
                return false;
            }
            return success;
        }

        /// <summary>
        /// Checks its arguments, expands a '|'-separated mask into one pass per extension, and
        /// hands each pass to MoveDataFolder or MoveCAMdataFolder depending on the source path
        /// text.
        /// </summary>
        public static bool MoveFolderRecursively(string sourceFolder, string destFolder, string filemask)
        {
            bool success = false;

            Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively(string sourceFolder, string destFolder, string filemask): " + filemask + " from " + sourceFolder + " to: " + destFolder);

            // Null arguments and a missing source folder raise exceptions instead of returning
            // false, so callers such as MoveDemoData check that the source exists first.
            if (sourceFolder == null)
                throw new ArgumentNullException("sourceFolder", "The sourceFolder can not be null.");

            if (destFolder == null)
                throw new ArgumentNullException("destFolder", "The destFolder can not be null.");

            if (filemask == null)
                throw new ArgumentNullException("filemask", "The filemask can not be null.");

            var dir = new DirectoryInfo(sourceFolder);

            if (!dir.Exists)
                throw new DirectoryNotFoundException("The path specified as src is invalid: " + sourceFolder);

            new DirectoryInfo(destFolder);

            // A blank or whitespace-only mask becomes "*.*", so every file is moved.
            if (filemask.Trim() == "")
            {
                filemask = "*.*";
                Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - No valid filemask found! Using: " + filemask);
            }

            char[] delimiterChars = { '|' };

            if (filemask.Contains("|"))
            {
                // For example "*.blc|*.cam" becomes two passes, first "*.blc" and then "*.cam";
                // the result of the last pass that ran is returned.
                string[] words = filemask.Split(delimiterChars);
                Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Multiple relvant fileextensions found!");
                foreach (string s in words)
                {
                    // The first pass may delete the source folder once it is empty, and a further
                    // pass on a missing folder would throw DirectoryNotFoundException, so the loop
                    // stops instead.
                    if (!Directory.Exists(sourceFolder))
                        break;
                    success = MoveFolderRecursively(sourceFolder, destFolder, s);
                }

                return success;
            }

            // The checks are case-sensitive; "CAMdata" does not contain "Data" with a capital D,
            // but a path such as "C:\Data\CAMdata" contains both, which is why the first branch
            // excludes "CAMdata". A path containing neither text moves no files.
            if (sourceFolder.Contains("Data") == true && sourceFolder.Contains("CAMdata") == false)
            {
                Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Using: MoveDataFolder");
                MoveDataFolder(sourceFolder, destFolder, filemask);
            }
            if (sourceFolder.Contains("CAMdata") == true)
            {
                Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Using: MoveCAMdataFolder");
                MoveCAMdataFolder(sourceFolder, destFolder, filemask);
            }

            return true;
        }

        /// <summary>
        /// Moves each file matching filemask anywhere under sourceFolder into destFolder, keeping
        /// the file's two nearest parent folders, and returns false at the first failed copy,
        /// leaving the files handled so far already moved.
        /// </summary>
        public static bool MoveDataFolder(string sourceFolder, string destFolder, string filemask)
        {
            // The file list is taken once up front; folders deleted during the loop only hold
            // files that no longer match the mask, so no listed file is lost.
            string[] files = Directory.GetFiles(sourceFolder, filemask, SearchOption.AllDirectories);
            foreach (string file in files)
            {
                var source = System.IO.Path.GetDirectoryName(file);
                var patient = System.IO.Path.GetDirectoryName(source);
                var gigapoint = System.IO.Path.GetDirectoryName(patient);
                // The path up to the folder three levels above the file is replaced by destFolder:
                // for "D:\Src\A\B\C\x.rst" that folder is "D:\Src\A", giving "dest\B\C\x.rst",
                // with destdir "dest\B\C", dest2 "dest\B" and dest3 "dest".
                string destpath = file.Replace(gigapoint, destFolder);
                var destdir = System.IO.Path.GetDirectoryName(destpath); //\\Giga_{Scan-Serial}-{CS-Serial}-{PIN}\\Patient\\Scan
                var dest2 = System.IO.Path.GetDirectoryName(destdir); //\\Giga_{Scan-Serial}-{CS-Serial}-{PIN}\\Patient
                var dest3 = System.IO.Path.GetDirectoryName(dest2); //\\Giga_{Scan-Serial}-{CS-Serial}-{PIN}

                var checkfile = new FileInfo(destpath);
                // On a clash the whole destination folder two levels above the file is set aside,
                // not just the one file, so files already moved into it end up in the backup as
                // well.
                if (checkfile.Exists)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveDataFolder - Target file already exists: " + destpath);
                    var time = System.DateTime.Now;
                    string filetime = time.ToString("yyMMdd-HHmmss");
                    // The backup folder is a sibling under dest3, named "na,na,," plus the local
                    // time as yyMMdd-HHmmss plus ",Backup,".
                    string bkpname = "na,na,," + filetime + ",Backup,";
                    string destbkp = Path.Combine(dest3, bkpname);

                    Engine.Log(LogLevel.Verbose, "IV: MoveDataFolder - Creating Backup @: " + destbkp); 
                    var dirinfo = new DirectoryInfo(dest2);
                    // This move is outside the try block, so if it fails, for example because a
                    // backup with the same second-resolution name already exists, the exception
                    // goes to the caller.
                    dirinfo.MoveTo(destbkp);
                }

                // The destination levels are recreated after a possible backup move, since that
                // move removes dest2 and everything below it.
                if (!Directory.Exists(dest3))
                    Directory.CreateDirectory(dest3);
                if (!Directory.Exists(dest2))
                    Directory.CreateDirectory(dest2);
                if (!Directory.Exists(destdir))
                    Directory.CreateDirectory(destdir);

                // CopyTo does not overwrite, so the file is copied first and the original is
                // deleted only after the copy succeeds.
                try
                {
                    FileInfo fileinfo = new FileInfo(file);
                    fileinfo.CopyTo(destpath);
                }
                catch (Exception)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveDataFolder - Aborting ... Copy Exception!");
                    return false;
                }

                File.Delete(file);
                // Once no matching file is left beneath it, the whole source folder two levels above
                // the file is deleted, along with everything else in that folder.
                if (Directory.GetFiles(patient, filemask, SearchOption.AllDirectories).Length == 0)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveDataFolder - Deleting source patient: " + patient);
                    Directory.Delete(patient, true);
                }
           }
            return true;
        }

        /// <summary>
        /// Moves each file matching filemask anywhere under sourceFolder straight into destFolder,
        /// dropping any subfolder structure, and deletes sourceFolder once no files of any type
        /// remain under it.
        /// </summary>
        public static bool MoveCAMdataFolder(string sourceFolder, string destFolder, string filemask)
        {
            string[] files = Directory.GetFiles(sourceFolder, filemask, SearchOption.AllDirectories);
            foreach (string file in files)
            {
                string filename = System.IO.Path.GetFileName(file);

                var source = System.IO.Path.GetDirectoryName(file);
                // Replacing the file's own folder with destFolder flattens the tree:
                // "D:\Src\CAMdata\sub\a.ccam" becomes "dest\a.ccam", so files with the same name
                // from different subfolders meet at one target.
                string destpath = file.Replace(source, destFolder);

                var destdir = System.IO.Path.GetDirectoryName(destpath);

                var checkfile = new FileInfo(destpath);
                // An existing target file is renamed in place, so the earlier file is kept next to
                // the new one rather than overwritten.
                if (checkfile.Exists)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveCAMdataFolder - Target file already exists: " + destpath);
                    var time = System.DateTime.Now;
                    string filetime = time.ToString("yyMMdd-HHmmss");
                    // For "a.ccam" the backup is named "Backup", then the local time as
                    // yyMMdd-HHmmss, then "_a.ccam".
                    string bkpname = "Backup" + filetime + "_" + filename;
                    string destbkp = Path.Combine(destdir, bkpname);

                    Engine.Log(LogLevel.Verbose, "IV: MoveCAMdataFolder - Creating Backup @: " + destbkp);
                    var dirinfo = new FileInfo(destpath);
                    dirinfo.MoveTo(destbkp);
                }
                if (!Directory.Exists(destdir))
                    Directory.CreateDirectory(destdir);

                try
                {
                    FileInfo fileinfo = new FileInfo(file);
                    fileinfo.CopyTo(destpath);
                }
                catch (Exception)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveCAMdataFolder - Aborting ... Copy Exception!");
                    // Returning here leaves the source folder in place, with the files not yet
                    // moved still in it.
                    return false;
                }

                Engine.Log(LogLevel.Verbose, "IV: MoveCAMdataFolder - Deleting source file: " + file);
                File.Delete(file);
            }

            // All files count for this check, not just the masked ones, so a folder that still
            // holds files of another type is kept.
            DirectoryInfo dicheck = new DirectoryInfo(sourceFolder);
            if (dicheck.GetFiles("*", SearchOption.AllDirectories).Length == 0)
            {
                Engine.Log(LogLevel.Verbose, "IV: MoveCAMdataFolder - Deleting empty CAMdata folder: " + sourceFolder);
                Directory.Delete(sourceFolder, true);
            }
            return true;
        }
    }
}
