using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Reports host and client versions to the server and asks for a newer client.
    /// portalClientAssemblyFileMd5 must be lowercase hex: MD5 gives 16 bytes, so 32 characters. The
    /// workstation id comes from the host, never from the client.
    /// </summary>
    public interface ISoftwareUpdateData
    {
        /// <summary>
        /// Checks if there is a newer portal client version.
        /// Used to send controlkeys and environment version information from this host to the portal server.
        /// </summary>
        /// <param name="workstationId">The client workstation identification see: <see cref="PortalClient.Domain.Model.Nova.ClientIdentification"/>Host application creates this. Portal Client should not.</param>
        /// <param name="applicationName">Name of the application host that is communicating against portal server/client.</param>
        /// <param name="applicationVersion">Version of the application host that is communicating against portal server/client.</param>
        /// <param name="portalClientVersion">Current portal client version that is communicating against portal server/host.</param>
        /// <param name="portalClientAssemblyFileMd5">Calculating Md5-Hash on windows assembly file based on Byte[] content. The MD5-Hash is hex lower case. See: <see cref="PortalClient.Domain.Model.Nova.UpdateEntry.Md5Sum"/></param>
        Task<UpdatePortalClientResult> PortalClientUpdateAsync(
            Guid workstationId, 
            string applicationName,
            string applicationVersion,
            string portalClientVersion,
            string portalClientAssemblyFileMd5
        );
    }
}
