/*
 * Reads the ConnectCenterConfig section once, in the constructor, and exposes its values as
 * read-only settings, using built-in defaults for blank entries. The download directory comes from
 * the config only if that folder already exists. Otherwise it falls back to a Download folder
 * under the per-user application data tree, which is created on demand. The state file names are
 * fixed constants, and the app data path is rebuilt on every read.
 */
#region

using System;
using System.Configuration;
using System.IO;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

#endregion

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    public class ConfigManager : IConfigManager
    {
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        public ConfigManager()
        {
            // The section is looked up by name in the application's configuration file; absent or
            // blank entries are handled by the IsNullOrWhiteSpace checks below.
            var section = (ConnectCenterConfigSection) ConfigurationManager.GetSection("ConnectCenterConfig");
            if (!string.IsNullOrWhiteSpace(section.DownloadDirectory))
            {
                DownloadDirectory = new DirectoryInfo(section.DownloadDirectory);
                // A configured folder that does not exist is not created. It is replaced by the
                // default folder and the switch is logged as an error, so downloads still have a
                // usable target.
                if (!DownloadDirectory.Exists)
                {
                    DownloadDirectory = GetDefaultDownloadDirectory();
                    Log.Log.ErrorFormat("Download directory given in config file '{0}' does not exist. Falling back to default directory: {1}",
                        section.DownloadDirectory, DownloadDirectory.FullName);
                }  
            }
            else
            {
                DownloadDirectory = GetDefaultDownloadDirectory();
            }

            if (string.IsNullOrWhiteSpace(section.NamedPipeServiceBaseUri))
            {
                NamedPipeServiceBaseUri = "net.pipe://localhost";
                Log.Log.Info("Entry 'NamedPipeServiceBaseUri' is missing in config file, falling back to default value: " + NamedPipeServiceBaseUri);
            }
            else
            {
                NamedPipeServiceBaseUri = section.NamedPipeServiceBaseUri;            
            }

            if (string.IsNullOrWhiteSpace(section.NamedPipeServiceName))
            {
                NamedPipeServiceName = "EvvovikConnectCenterAutoUpdateEventManager";
                Log.Log.Info("Entry 'NamedPipeServiceName' is missing in config file, falling back to default value: " + NamedPipeServiceName);
            }
            else
            {
                NamedPipeServiceName = section.NamedPipeServiceName;
            }

            if (string.IsNullOrWhiteSpace(section.DataServiceUri))
            {
                // Unlike the two pipe settings, a blank DataServiceUri falls back to its default
                // without a log entry.
                DataServiceUri = "https://autoupdate-service.example/SCC/AutoUpdate";
            }
            else
            {
                DataServiceUri = section.DataServiceUri;
            }

            // GuiColorTheme gets no default and keeps whatever the section holds, which may be
            // null or empty.
            GuiColorTheme = section.GuiColorTheme;
        }

        /// <summary>
        /// CreateSubdirectory creates each missing level and otherwise returns the existing folder,
        /// so every call makes sure the two-level path exists under the roaming application data
        /// folder.
        /// </summary>
        public DirectoryInfo GetAppDataDirectory()
        {
            var dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            return dir.CreateSubdirectory("EVVOVIK Dental Systems").CreateSubdirectory("CadCamAutoUpdate");
        }

        /// <summary>
        /// Creating this folder also creates the app data path above it, so the default download
        /// directory always exists once this returns.
        /// </summary>
        internal DirectoryInfo GetDefaultDownloadDirectory()
        {
            return GetAppDataDirectory().CreateSubdirectory("Download");
        }

        public string SccDownloadManagerStateFilename
        {
            get { return @"SccDownloadManagerState.xml"; }
        }

        public string SccUpdateManagerStateFileName
        {
            get { return @"SccUpdateManagerState.xml"; }
        }

        public string GuiColorTheme { get; private set; }

        public String NamedPipeServiceBaseUri { get; private set; }
        public String NamedPipeServiceName { get; private set; }
        
        public DirectoryInfo DownloadDirectory { get; private set; }
        public string DataServiceUri { get; private set; }
        /// <summary>
        /// Each read goes through GetAppDataDirectory, so it returns a new DirectoryInfo and
        /// recreates the folders if they were deleted in the meantime.
        /// </summary>
        public DirectoryInfo AppDataDirectory
        {
            get { return GetAppDataDirectory(); }
        }
    }
}
