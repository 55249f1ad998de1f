/*
 * Finds, checks and launches the Firefox browser on Windows, so that a configuration URL can be
 * opened in it. Installation is judged from registry entries: the registered browser names, or
 * else a pair of Mozilla keys. A running Firefox process supplies its executable path to
 * _filePath, which ShowConfigUrlWithFireFox then reuses. StartFireFox instead reads the path from
 * the FireFoxURL open command. Every launch goes through StartProcess, which logs any failure and
 * leaves its message in ErrorMessage instead of throwing.
 */
using Microsoft.Win32;
using Evvovik.Framework.Plugin;
using System.Linq;
using System.Diagnostics;
using System;
using System.IO;
using System.Collections.Generic;

namespace Evvovik.Launcher
{
    public class FirefoxInfo
    {
        /// <summary>
        /// Its extension is dropped to give the process name "firefox". The full name is also
        /// searched for in the registry command string.
        /// </summary>
        private const string FileName = "firefox.exe";
        /// <summary>
        /// Set only by IsFireFoxProcessRunning when a process is found. Until then it is null, and
        /// ShowConfigUrlWithFireFox would hand null to StartProcess, which fails and records an
        /// error.
        /// </summary>
        private string _filePath;

        public FirefoxInfo()
        {
            this.ErrorMessage = string.Empty;
        }

        #region PublicMethods

        internal string ErrorMessage { get; private set; }

        /// <summary>
        /// A registered browser whose name contains "Mozilla Firefox" is enough. Otherwise both the
        /// Mozilla key and the FireFoxURL command key must exist.
        /// </summary>
        internal static bool IsFireFoxInstalled()
        {
            var browserList = GetBrowserList();
            // The null check is needed because GetBrowserList leaves a slot null for each subkey
            // it cannot open.
            var result = browserList != null && browserList.Any(s => s != null && s.Contains("Mozilla Firefox"));

            if (result)
            {
                return true;
            }
            if (!LoadRegKey(Registry.LocalMachine, @"SOFTWARE\Mozilla"))
            {
                return false;
            }
            // In this registry key we can find the value of the location path of the .exe
            if (!LoadRegKey(Registry.LocalMachine, @"SOFTWARE\Classes\FireFoxURL\shell\open\command"))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns true and caches the executable path when at least one process named "firefox"
        /// exists. Any exception is logged and stored in ErrorMessage, and the method returns
        /// false.
        /// </summary>
        internal bool IsFireFoxProcessRunning()
        {
            var result = false;
            var name = Path.GetFileNameWithoutExtension(FileName);
            try
            {
                var processList = Process.GetProcessesByName(name);
                if (processList.Length > 0)
                {
                    // Only the first matching process is used. Reading MainModule can throw, and
                    // that lands in the catch below.
                    _filePath = processList.First().MainModule.FileName;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
                this.ErrorMessage = ex.Message;
            }
            return result;
        }

        internal bool ShowConfigUrlWithFireFox( string configUrl)
        {
            return StartProcess(_filePath, configUrl);
        }

        internal bool StartFireFox(string configUrl)
        { 
            var fireFoxPath = GetPathToFireFox(FileName);
            if (string.IsNullOrEmpty(fireFoxPath))
            {
                return false;
            }
            return StartProcess(fireFoxPath, configUrl);
        }

        internal bool StartPortableFireFox(string fileName, string configUrl)
        {
            return StartProcess(fileName, configUrl);
        }
        #endregion
        #region PrivateMethods

        /// <summary>
        /// Cuts the executable path out of the open command. For example, with the command
        /// "C:\ff\firefox.exe" -url "%1", pos is 7 and Substring(1, 17) yields C:\ff\firefox.exe.
        /// If fileName does not occur, the raw command is returned unchecked.
        /// </summary>
        private static string GetPathToFireFox(string fileName)
        {
            var sFireFoxPath = LoadRegKey(Registry.LocalMachine, @"SOFTWARE\Classes\FireFoxURL\shell\open\command", "" );
            if (string.IsNullOrEmpty(sFireFoxPath))
            {
                return string.Empty;
            }
            var validPath = sFireFoxPath;
            var pos = sFireFoxPath.IndexOf(fileName, StringComparison.Ordinal);
            if (pos != -1)
            {
                // A leading quote shifts the start by one and shortens the length to match, so the
                // closing quote is dropped too.
                validPath = sFireFoxPath.StartsWith("\"") ? sFireFoxPath.Substring(1, pos + fileName.Length - 1) : sFireFoxPath.Substring(0, pos + fileName.Length);
                if (! File.Exists(validPath))
                {
                    return string.Empty;
                }
            }
            return validPath;
        }

        /// <summary>
        /// Returns true as soon as Start does not throw; that is not a check that the page loaded.
        /// The URL is passed through as the sole argument string.
        /// </summary>
        private bool StartProcess(string fileName, string configUrl)
        {
            var result = false;
            var myProcess = new Process();
            try
            {
                // With UseShellExecute false, fileName must name an executable, not a document or
                // URL.
                ProcessStartInfo startInfo = new ProcessStartInfo(fileName)
                {
                    Arguments = $"{configUrl}",
                    UseShellExecute = false,
                    CreateNoWindow = false
                };
                myProcess.StartInfo = startInfo;
                myProcess.Start();
                result = true;
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex.Message );
                this.ErrorMessage = ex.Message;
            }
            return result;
        }

        private static IEnumerable<string> GetBrowserList()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet"))
            {
                if (key != null)
                {
                    var length = key.GetSubKeyNames().Count();
                    var browserNames = new string[length];
                    int position = 0;
                    // The array is sized to the subkey count, so any subkey that fails to open
                    // leaves a trailing null entry.
                    foreach (var subkey_name in key.GetSubKeyNames())
                    {
                        using (var subkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet\" + subkey_name))
                          if(subkey != null) browserNames[position++] = subkey.GetValue("", "").ToString();
                    }
                    return browserNames;
                }
            }
            return null;
        }

        private static bool LoadRegKey(RegistryKey registryKey, string subKey)
        {
            var skey = registryKey;
            using (var rkey = skey.OpenSubKey(subKey))
            {
                return rkey != null;
            }
        }

        /// <summary>
        /// Reads a value; a missing key or missing value both give an empty string.
        /// </summary>
        private static string LoadRegKey(RegistryKey registryKey, string subKey, string name)
        {
            var skey = registryKey;
            using (var rkey = skey.OpenSubKey(subKey))
            {
                if (rkey == null)
                    return "";
                var skeyvalue = rkey.GetValue(name, "");
                skey.Close();
                return skeyvalue.ToString();
            }
        }
        #endregion
    }
}
