// The rest of EvvovikProductManager that the installer view calls (SPM.* and the static registry
// and folder helpers), written from those callers. It reads and cleans the Windows Installer / Burn
// registrations: the Uninstall keys (64-bit view), Burn's dependency keys and its package cache.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace SyreFen
{
    public partial class EvvovikProductManager
    {
        private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        private const string DependenciesKey = "SOFTWARE\\Classes\\Installer\\Dependencies";

        /// <summary>Progress of the cleanup steps (delta, message).</summary>
        public event ProgressUpdate OnProgressUpdate;
        /// <summary>When set, log lines go here instead of the engine log.</summary>
        public event LogUpdate OnLogUpdate;

        private ProgressUpdate bq { get { return OnProgressUpdate; } }
        private int currentprogress;
        private int currentmaxprogress = 100;
        private int progressstep = 1;
        private string commonprograms_shortcutpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms);

        public string InstallRoot { get; set; }
        public string InstallRootCADCAM { get; set; }
        public string InstallDir { get; set; }

        /// <summary>Products found by the last FindInstalledProducts.</summary>
        public List<EvvovikProductDefinition> InstalledProducts { get; } = new List<EvvovikProductDefinition>();

        public bool AddEvvovikRegistry
        {
            get { return m_bAddEvvovikRegistry; }
            set { m_bAddEvvovikRegistry = value; }
        }

        public bool NoOtherEvvovikApps
        {
            get { return m_bNoOtherEvvovikApps; }
            set { m_bNoOtherEvvovikApps = value; }
        }

        /// <summary>An uninstall code that the delete calls leave in place.</summary>
        public string IgnoreUninstallCode
        {
            get { return m_IgnoreUninstallCode; }
            set { m_IgnoreUninstallCode = value ?? string.Empty; }
        }

        public static string TrailingBackslash(string inputstring)
        {
            if (!string.IsNullOrEmpty(inputstring) && inputstring[inputstring.Length - 1] != '\\')
                return inputstring + "\\";
            return inputstring;
        }

        public static bool IsDirectoryEmpty(string path)
        {
            return MyDirExists(path) && !Directory.EnumerateFileSystemEntries(path).Any();
        }

        public static void DeleteDirectory(string path, bool recursive)
        {
            if (!MyDirExists(path))
                return;
            WriteToLog("DeleteDirectory: " + path + " recursive=" + recursive);
            if (recursive)
            {
                // Read-only files would stop Directory.Delete.
                foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(path, recursive);
        }

        private static RegistryKey OpenRoot(string root)
        {
            var hive = root.ToUpper() == "HKCU" || root.ToUpper() == "HKEY_CURRENT_USER" ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            return RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
        }

        public static bool RegkeyExists(string root, string keyname)
        {
            using (var baseKey = OpenRoot(root))
            using (var key = baseKey.OpenSubKey(keyname))
                return key != null;
        }

        /// <summary>True when the value exists; with a non-empty value, only when it also holds that value.</summary>
        public static bool RegvalueExists(string root, string keyname, string valuename, string value)
        {
            using (var baseKey = OpenRoot(root))
            using (var key = baseKey.OpenSubKey(keyname))
            {
                object found = key?.GetValue(valuename);
                if (found == null)
                    return false;
                return string.IsNullOrEmpty(value) || string.Equals(found.ToString(), value, StringComparison.OrdinalIgnoreCase);
            }
        }

        public static bool AddRegkeyEntry(string root, string keyname, string valuename, string value)
        {
            try
            {
                using (var baseKey = OpenRoot(root))
                using (var key = baseKey.CreateSubKey(keyname))
                    key.SetValue(valuename, value ?? string.Empty);
                return true;
            }
            catch (Exception e)
            {
                WriteToLog("AddRegkeyEntry " + root + "\\" + keyname + "\\" + valuename + ": " + e.Message);
                return false;
            }
        }

        private static void DeleteRegkey(string root, string keyname)
        {
            try
            {
                using (var baseKey = OpenRoot(root))
                {
                    if (baseKey.OpenSubKey(keyname) != null)
                    {
                        WriteToLog("DeleteRegkey: " + root + "\\" + keyname);
                        baseKey.DeleteSubKeyTree(keyname, false);
                    }
                }
            }
            catch (Exception e)
            {
                WriteToLog("DeleteRegkey " + root + "\\" + keyname + ": " + e.Message);
            }
        }

        private bool IsIgnored(string code)
        {
            return !string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(m_IgnoreUninstallCode) && code.ToUpper() == m_IgnoreUninstallCode.ToUpper();
        }

        /// <summary>
        /// Lists the installed products (Uninstall entries whose name starts with one of ProductNames)
        /// into InstalledProducts; appproductname narrows to one product ("" = all), apptype to one
        /// type ("App" for the applications). Returns how many were found.
        /// </summary>
        public int FindInstalledProducts(string appproductname, string apptype)
        {
            InstalledProducts.Clear();
            using (var baseKey = OpenRoot("HKLM"))
            using (var uninstall = baseKey.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                    return 0;
                foreach (var code in uninstall.GetSubKeyNames().Where(IsProductCode))
                {
                    using (var entry = uninstall.OpenSubKey(code))
                    {
                        string displayname = entry?.GetValue("DisplayName") as string;
                        if (string.IsNullOrEmpty(displayname))
                            continue;
                        string productname = ProductNames.FirstOrDefault(p => displayname.StartsWith(p, StringComparison.OrdinalIgnoreCase));
                        if (productname == null)
                            continue;
                        var definition = new EvvovikProductDefinition
                        {
                            ProductCode = code,
                            AppProductName = productname.Replace(" ", string.Empty),
                            AppFullName = displayname,
                            AppType = (entry.GetValue("AppType") as string) ?? "App",
                            BaseFullVersion = (entry.GetValue("DisplayVersion") as string) ?? string.Empty,
                            InstallRoot = (entry.GetValue("InstallRoot") as string) ?? string.Empty,
                            ApplicationPath = TrailingBackslash((entry.GetValue("InstallLocation") as string) ?? string.Empty),
                            Policy = (entry.GetValue("Policy") as string) ?? string.Empty,
                            IsInstalled = true
                        };
                        if (!string.IsNullOrEmpty(appproductname) && !string.Equals(definition.AppProductName, appproductname, StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (!string.IsNullOrEmpty(apptype) && !string.Equals(definition.AppType, apptype, StringComparison.OrdinalIgnoreCase))
                            continue;
                        InstalledProducts.Add(definition);
                    }
                }
            }
            WriteToLog("FindInstalledProducts " + appproductname + "/" + apptype + ": " + InstalledProducts.Count);
            return InstalledProducts.Count;
        }

        /// <summary>Program folder (InstallLocation) of an installed product; empty when unknown.</summary>
        public string GetProductDefinitionApplicationPath(string productcode)
        {
            using (var baseKey = OpenRoot("HKLM"))
            using (var entry = baseKey.OpenSubKey(UninstallKey + "\\" + productcode))
            {
                string path = entry?.GetValue("InstallLocation") as string;
                return string.IsNullOrEmpty(path) ? string.Empty : TrailingBackslash(path);
            }
        }

        /// <summary>
        /// Removes a product's registration (its Uninstall entry and Burn dependency key); with
        /// AddEvvovikRegistry also the device settings under Software\Evvovik Dental Systems\CADCAM\Device.
        /// </summary>
        public void DeleteProductRegistryByProductDefinition(string productcode, string bundleid, string apptype)
        {
            if (!IsProductCode(productcode) || IsIgnored(productcode))
                return;
            DoProgress(1, "DeleteProductRegistry " + productcode + " (" + apptype + ") bundle " + bundleid);
            DeleteRegkey("HKLM", UninstallKey + "\\" + productcode);
            DeleteRegkey("HKLM", DependenciesKey + "\\" + productcode);
            if (m_bAddEvvovikRegistry)
            {
                DeleteRegkey("HKLM", "Software\\Evvovik Dental Systems\\CADCAM\\Device");
                DeleteRegkey("HKCU", "Software\\Evvovik Dental Systems\\CADCAM\\Device");
            }
        }

        /// <summary>
        /// Removes the Uninstall entries of a bundle: its own key and the keys that Burn registered
        /// with that provider key for the same upgrade code, except ignorecode and IgnoreUninstallCode.
        /// </summary>
        public void DeleteBAUninstallEntries(string bundleid, string ignorecode, string upgradecode)
        {
            if (string.IsNullOrEmpty(bundleid))
                return;
            DoProgress(1, "DeleteBAUninstallEntries " + bundleid + " ignore " + ignorecode);
            var toDelete = new List<string>();
            using (var baseKey = OpenRoot("HKLM"))
            using (var uninstall = baseKey.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                    return;
                foreach (var name in uninstall.GetSubKeyNames())
                {
                    using (var entry = uninstall.OpenSubKey(name))
                    {
                        string providerkey = entry?.GetValue("BundleProviderKey") as string;
                        object upgradecodes = entry?.GetValue("BundleUpgradeCode");
                        bool sameUpgrade = string.IsNullOrEmpty(upgradecode) || (upgradecodes is string[] list ? list : new[] { upgradecodes as string ?? string.Empty })
                            .Any(c => string.Equals(c, upgradecode, StringComparison.OrdinalIgnoreCase));
                        if (string.Equals(name, bundleid, StringComparison.OrdinalIgnoreCase)
                            || (string.Equals(providerkey, bundleid, StringComparison.OrdinalIgnoreCase) && sameUpgrade))
                            toDelete.Add(name);
                    }
                }
            }
            foreach (var name in toDelete.Where(n => !IsIgnored(n) && !string.Equals(n, ignorecode, StringComparison.OrdinalIgnoreCase)))
                DeleteRegkey("HKLM", UninstallKey + "\\" + name);
        }

        public void DeleteBAUninstallEntry(string code)
        {
            if (string.IsNullOrEmpty(code) || IsIgnored(code))
                return;
            DeleteRegkey("HKLM", UninstallKey + "\\" + code);
        }

        /// <summary>Removes Burn's dependency registration of a provider key.</summary>
        public void DeleteDependencies(string providerkey)
        {
            if (string.IsNullOrEmpty(providerkey) || IsIgnored(providerkey))
                return;
            DeleteRegkey("HKLM", DependenciesKey + "\\" + providerkey);
        }

        /// <summary>Removes the bundle from the dependents of a product.</summary>
        public void DeleteProductDependentsBA(string productcode, string bundlecode)
        {
            if (string.IsNullOrEmpty(productcode) || string.IsNullOrEmpty(bundlecode))
                return;
            DeleteRegkey("HKLM", DependenciesKey + "\\" + productcode + "\\Dependents\\" + bundlecode);
        }

        /// <summary>Deletes Burn's per-machine package cache folder of a bundle or package.</summary>
        public void DeletePackageCache(string code)
        {
            if (string.IsNullOrEmpty(code) || IsIgnored(code))
                return;
            string cache = TrailingBackslash(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)) + "Package Cache\\" + code;
            try
            {
                DeleteDirectory(cache, true);
            }
            catch (Exception e)
            {
                WriteToLog("DeletePackageCache " + cache + ": " + e.Message);
            }
        }

        /// <summary>Uninstalls the installed CodeMeter runtime packages (msiexec /x, quiet); returns how many were removed.</summary>
        public int RemoveCodeMeter(bool quiet)
        {
            int removed = 0;
            var codes = new List<string>();
            using (var baseKey = OpenRoot("HKLM"))
            using (var uninstall = baseKey.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                    return 0;
                foreach (var code in uninstall.GetSubKeyNames().Where(IsProductCode))
                {
                    using (var entry = uninstall.OpenSubKey(code))
                    {
                        string displayname = entry?.GetValue("DisplayName") as string;
                        if (!string.IsNullOrEmpty(displayname) && displayname.StartsWith("CodeMeter Runtime", StringComparison.OrdinalIgnoreCase))
                            codes.Add(code);
                    }
                }
            }
            foreach (var code in codes)
            {
                WriteToLog("RemoveCodeMeter: " + code);
                using (var process = Process.Start(new ProcessStartInfo("msiexec.exe", "/x " + code + (quiet ? " /qn" : string.Empty) + " /norestart") { UseShellExecute = false }))
                {
                    process.WaitForExit();
                    if (process.ExitCode == 0 || process.ExitCode == 3010)
                        removed++;
                }
            }
            return removed;
        }
    }
}
