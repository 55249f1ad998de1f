/*
 * Detects whether Firefox is installed or running and launches it with a URL argument, recording
 * failures in ErrorMessage instead of throwing. Installation is judged first from the registered
 * browser names under StartMenuInternet, then from two HKLM key checks. The executable path comes
 * either from the FireFoxURL open command or from a running process. IsFireFoxProcessRunning
 * stores that process's path for ShowConfigUrlWithFireFox, so it must succeed first, and every
 * launch goes through StartProcess.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Evvovik.Framework.Plugin;

namespace Evvovik.Registry.Server
{
    public class FirefoxInfo
    {
        const string FileName = "firefox.exe";
        string _filePath;

        public FirefoxInfo()
        {
            ErrorMessage = string.Empty;
        }

        internal string ErrorMessage { get; private set; }

        internal static bool IsFireFoxInstalled()
        {
            var list = GetBrowserList();
            // Matches any registered browser name containing "Mozilla Firefox" and skips null
            // entries; a null list falls through to the key checks.
            var b = list != null && list.Any(s => s != null && s.Contains("Mozilla Firefox"));
            if (b)
                return true;

            // Both keys must exist for the fallback to report Firefox as installed.
            if (!LoadRegKey(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Mozilla"))
                return false;

            if (!LoadRegKey(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Classes\FireFoxURL\shell\open\command"))
                return false;

            return true;
        }

        internal bool IsFireFoxProcessRunning()
        {
            var b = false;

            try
            {
                var processes = System.Diagnostics.Process.GetProcessesByName(Path.GetFileNameWithoutExtension(FileName));
                if (processes.Length > 0)
                {
                    // Only the first matching process is inspected, and b is set after MainModule
                    // is read. If that read throws, the catch leaves b false and _filePath
                    // unchanged.
                    var mainModule = processes.First().MainModule;
                    _filePath = mainModule.FileName;
                    b = true;
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
                ErrorMessage = ex.Message;
            }

            return b;
        }

        internal bool ShowConfigUrlWithFireFox(string configUrl)
        {
            // Uses the path stored by a prior successful IsFireFoxProcessRunning call.
            return StartProcess(_filePath, configUrl);
        }

        internal bool StartFireFox(string configUrl)
        {
            var filePath = GetPathToFireFox(FileName);

            if (string.IsNullOrEmpty(filePath))
                return false;

            return StartProcess(filePath, configUrl);
        }

        internal bool StartPortableFireFox(string fileName, string configUrl)
        {
            return StartProcess(fileName, configUrl);
        }

        //SOFTWARE\Classes\FireFoxURL\shell\open\command
        static string GetPathToFireFox(string fileName)
        {
            string path;

            var pathToFireFox = LoadRegKey(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Classes\FireFoxURL\shell\open\command", "");
            if (string.IsNullOrEmpty(pathToFireFox))
                return string.Empty;

            path = pathToFireFox;

            // Example: for the value "C:\ff\firefox.exe" -url "%1", with its leading quote, index
            // is 7. Substring(1, 7+11-1) then yields C:\ff\firefox.exe without the quote or the
            // trailing arguments.
            var index = pathToFireFox.IndexOf(fileName, StringComparison.Ordinal);
            // When firefox.exe is not found in the command, the whole command string is returned
            // without checking that the file exists.
            if (index != -1)
            {
                path = pathToFireFox.StartsWith("\"")
                    ? pathToFireFox.Substring(1, index + fileName.Length - 1)
                    : pathToFireFox.Substring(0, index + fileName.Length);

                if (!File.Exists(path))
                    return string.Empty;
            }

            return path;
        }
        bool StartProcess(string fileName, string configUrl)
        {
            var b = false;
            var process = new System.Diagnostics.Process();

            try
            {
                //http://support.mozilla.org/en-US/kb/Command%20Line%20Arguments
                var startInfo = new System.Diagnostics.ProcessStartInfo(fileName);
                // configUrl becomes the entire argument string, passed as is without added
                // quoting.
                var args = $"{configUrl}";

                startInfo.Arguments = args;
                // With shell execution off, fileName must name an executable that is run directly,
                // not a document or URL.
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = false;

                process.StartInfo = startInfo;
                process.Start();
                // ok
                b = true;
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex.Message);
                ErrorMessage = ex.Message;
            }

            return b;
        }

        static System.Collections.Generic.IEnumerable<string> GetBrowserList()
        {
            using (var startPage = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet"))
            {
                if (startPage != null)
                {
                    // The array is sized to the subkey count, so any subkey that cannot be opened
                    // leaves a null slot at the end.
                    var array = new string[startPage.GetSubKeyNames().Count()];
                    var i = 0;
                    foreach (var s in startPage.GetSubKeyNames())
                    {
                        var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet\" + s);
                        if (key != null)
                        {
                            // Reads each browser subkey's default value, its display name, or
                            // stores null when the value is absent.
                            array[i++] = key.GetValue("")?.ToString();
                            key.Close();
                        }
                    }

                    return array;
                }
            }

            return null;
        }

        static bool LoadRegKey(RegistryKey registryKey, string subKey)
        {
            using (var key = registryKey.OpenSubKey(subKey))
            {
                // Only tests that the key exists; the key is disposed at once.
                return null != key;
            }
        }

        static string LoadRegKey(RegistryKey registryKey, string subKey, string name)
        {
            using (var key = registryKey.OpenSubKey(subKey))
            {
                if (null == key)
                {
                    return "";
                }

                // The "" fallback stops a missing value from producing null, and the name "" reads
                // the key's default value.
                var value = key.GetValue(name, "");
                registryKey.Close();
                return value.ToString();
            }
        }
    }
}
