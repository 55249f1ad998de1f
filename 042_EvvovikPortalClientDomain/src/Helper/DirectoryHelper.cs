using System.IO;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.Domain.Helper
{
    /// <summary>
    /// The portal client's folder for temporary files (downloaded additional files, work tickets,
    /// chat attachments), which 041's file transfer and 044's view models use and whose expired
    /// files 041 cleans up. No file held it; written from its callers.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// The folder under the user's temp path; it is not created here.
        /// </summary>
        public static string GetPortalClientTempDirectory(IRuntimeData runtimeData)
        {
            return Path.Combine(Path.GetTempPath(), "Evvovik.PortalClient");
        }

        /// <summary>
        /// Creates the folder when it does not exist yet.
        /// </summary>
        public static void CheckPortalClientTempDirectory(IRuntimeData runtimeData)
        {
            Directory.CreateDirectory(GetPortalClientTempDirectory(runtimeData));
        }
    }
}
