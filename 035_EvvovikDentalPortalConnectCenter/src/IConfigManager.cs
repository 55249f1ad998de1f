/*
 * Read-only settings source: download and app-data directories, state-file names, data service and
 * named-pipe endpoints, and the GUI colour theme.
 */
using System.IO;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface IConfigManager
    {
        DirectoryInfo DownloadDirectory { get; }
        DirectoryInfo AppDataDirectory { get; }
        string SccDownloadManagerStateFilename { get; }
        string DataServiceUri { get; }
        string NamedPipeServiceBaseUri { get; }
        string NamedPipeServiceName { get; }
        string SccUpdateManagerStateFileName { get; }
        string GuiColorTheme { get; }
    }
}
