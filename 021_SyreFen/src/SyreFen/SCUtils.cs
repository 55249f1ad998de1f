// SCUtils: small file, process and service helpers of the installer, written from their callers.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;

namespace SyreFen
{
    public static class SCUtils
    {
        /// <summary>
        /// A null or empty name counts as absent and never reaches Directory.Exists.
        /// </summary>
        public static bool MyDirExists(string foldername)
        {
            return !string.IsNullOrEmpty(foldername) && Directory.Exists(foldername);
        }

        public static bool MyFileExists(string filename)
        {
            return !string.IsNullOrEmpty(filename) && File.Exists(filename);
        }

        /// <summary>
        /// Adds one backslash only when it is missing: "C:\Temp" gives "C:\Temp\", "C:\Temp\" comes
        /// back unchanged, and null or empty come back as they are.
        /// </summary>
        public static string TrailingBackslash(string inputstring)
        {
            if (string.IsNullOrEmpty(inputstring))
                return inputstring;
            return inputstring.EndsWith("\\") ? inputstring : inputstring + "\\";
        }

        // Callers pass the image name ("CodeMeter.exe"); processes are listed without extension.
        private static string ProcessName(string exename)
        {
            // Strips only a trailing ".exe" in any case: "Tool.EXE" gives "Tool", while "Tool.dll"
            // is left as it is.
            return exename.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? exename.Substring(0, exename.Length - 4) : exename;
        }

        public static bool IsProcessOpen(string exename)
        {
            return Process.GetProcessesByName(ProcessName(exename)).Length > 0;
        }

        /// <summary>Kills every process of that name; true when none is left running.</summary>
        public static bool KillProcess(string exename)
        {
            // Each matching process is killed and then waited on for up to ten seconds; one that
            // throws is logged, and the loop goes on with the rest.
            foreach (var process in Process.GetProcessesByName(ProcessName(exename)))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(10000);
                }
                catch (Exception e)
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "SCU: KillProcess " + exename + ": " + e.Message);
                }
            }
            // The result comes from a fresh lookup, so a process that survived, or one started
            // meanwhile, makes it false.
            return !IsProcessOpen(exename);
        }

        /// <summary>True when the service control manager knows a service of that name.</summary>
        public static bool CheckServiceInSCM(string servicename)
        {
            try
            {
                // Names are compared ignoring case; a failure to list the services is logged and
                // read as "not present".
                return ServiceController.GetServices().Any(s => string.Equals(s.ServiceName, servicename, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception e)
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "SCU: CheckServiceInSCM " + servicename + ": " + e.Message);
                return false;
            }
        }

        /// <summary>Starts the service and waits up to 30 s for it to run.</summary>
        public static bool StartService(string servicename)
        {
            try
            {
                using (var service = new ServiceController(servicename))
                {
                    // An already running service is not restarted, and the method returns true at
                    // once.
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        // When the 30 s pass first, WaitForStatus throws a timeout exception,
                        // which the catch turns into a logged false.
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    }
                    return service.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception e)
            {
                // An unknown service name, missing rights and a timeout all end here as false.
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "SCU: StartService " + servicename + ": " + e.Message);
                return false;
            }
        }
    }
}
