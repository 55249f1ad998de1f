using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Brarario.Setup.Launcher
{
    /// <summary>
    /// Runs Scripts\Update2.cmd elevated and hidden, waits for it, then raises UpdateDone. Does
    /// nothing when the script is missing, and does not raise UpdateDone when the UAC prompt is
    /// declined.
    /// </summary>
    class Update2Worker
    {
        public event EventHandler UpdateDone;

        public void DoWork()
        {
            // get the current running path of our executable
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            FileInfo launchPath = new FileInfo(Uri.UnescapeDataString(uri.Path));

            // get the directory of the executing assembly
            string currentPath = launchPath.DirectoryName;

            // the path we are searching
            string searchPath = "Scripts\\Update2.cmd";

            // Logfile
            string Update2LogFile = Path.Combine(Path.GetTempPath(), "update2Cmd.log");


            // build the path to the setup
            string setupPath = Path.Combine(currentPath, searchPath);

            // found the setup
            FileInfo fi = new FileInfo(setupPath);
            if (fi.Exists)
            {

                ProcessStartInfo startInfo = new ProcessStartInfo();
                // runas asks for elevation; it relies on UseShellExecute, which defaults to true
                // on .NET Framework.
                startInfo.Verb = "runas";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // bypass the issue that .CMD files are not a supported native image (Win32 error 193)
                startInfo.FileName = "cmd.exe";
                // The '>' redirect is handled by cmd.exe itself, which overwrites update2Cmd.log
                // in the temp folder on each run.
                string scriptpath = string.Concat("/c \"\"", setupPath, "\" > \"", Update2LogFile, "\"\"");
                startInfo.Arguments = scriptpath;

                try
                {
                    var p = Process.Start(startInfo);

                    // Blocks the calling thread until the script ends.
                    p.WaitForExit();

                    // notify application that we are done, exit the application
                    UpdateDone?.Invoke(this, EventArgs.Empty);
                }
                catch (Win32Exception)
                {
                    // The user clicked no on the UAC Prompt.
                }


            }
        }
    }
}
