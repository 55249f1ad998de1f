/*
 * Implements IConfigManager with fixed values and no file access. Downloads go to the current
 * working directory, the service and pipe addresses are empty strings, and the remaining settings
 * are auto-properties left null unless the download state file name is assigned through its public
 * setter.
 */
#region

using System.IO;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

#endregion

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    public class ConfigManagerFake : IConfigManager
    {
        public DirectoryInfo DownloadDirectory
        {
            get { return new DirectoryInfo(@".\"); }
        }

        public string SccDownloadManagerStateFilename { get; set; }

        public string DataServiceUri
        {
            get { return ""; }
        }

        public string NamedPipeServiceBaseUri
        {
            get { return ""; }
        }

        public string NamedPipeServiceName
        {
            get { return ""; }
        }

        public string GuiColorTheme { get; private set; }
        public DirectoryInfo AppDataDirectory { get; private set; }
        public string SccUpdateManagerStateFileName { get; private set; }
    }
}
