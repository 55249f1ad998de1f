/*
 * Declares one asynchronous update request that sends the workstation id, the application name and
 * version, the portal client version and its assembly file MD5.
 */
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface ISoftwareUpdateData
  {
    Task<UpdatePortalClientResult> PortalClientUpdateAsync(System.Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMd5);
  }
}
