/*
 * Contract for checking for client updates, downloading assemblies with cancellation, and reading,
 * saving and deleting a user log file of update data in a folder; the check takes optional
 * updateMain and updateMainVersion arguments, false and 0 by default.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;


namespace Evvovik.PortalClient.Domain.Interfaces
{

    public interface ISoftwareUpdateManager
    {
        Task<Model.Results.UpdatePortalClientResult>  DoCheckForSoftwareUpdateAsync(bool updateMain = false, int updateMainVersion = 0);

        void CancelRunningDownload();

        Task DownloadAssemblyAsync(AssemblyFile assemblyToDownload);

        
        UpdateLogFileData ReadUserLogFile(string folder);

        bool UpdateHasBeenDownloaded(AssemblyFile fileToCheck);
        
        DirectoryInfo GetUpdateFolder(List<string> folders, string plugin = null);

        bool DeleteUserLogFile(string folder);

        bool SaveUserLogFile(UpdateLogFileData logFileData, string folder);
    }
}
