using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Update check for the portal client. It sends both the version string and the MD5 hash of the
    /// running client assembly, along with the session and workstation ids.
    /// </summary>
    public interface ISoftwareUpdateRepository
    {
        /// <summary>
        /// Checks for the PC-PortalClient program update
        /// </summary>
        /// <param name="sessionId">Application Sesssion id</param>
        /// <param name="workstationId">ID of the user workstation</param>
        /// <param name="applicationName">Application name</param>
        /// <param name="applicationVersion">Application version string</param>
        /// <param name="portalClientVersion">Currently used Portal client version</param>
        /// <param name="portalClientAssemblyFileMd5">Currently used Portal client assembly file MD-5 hash</param>
        /// <returns>Response <see cref="UpdatePortalClientResult"/></returns>
        Task<UpdatePortalClientResult> PortalClientUpdateAsync(Guid sessionId, Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMd5);
    }
}
