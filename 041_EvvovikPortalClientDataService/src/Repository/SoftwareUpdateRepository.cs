/*
 * Forwards a portal-client update check to the software update service, maps the service's reply
 * into the domain UpdatePortalClientResult, and reports the outcome through the message handler
 * before returning it. The request parameters and the mapped result are joined into one log string
 * that every handled status passes along, and the status alone decides which handler call is made.
 */
using System;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using AutoMapper;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using UpdatePortalClientResultCode = Evvovik.PortalClient.Domain.Model.Enum.UpdatePortalClientResultCode;

namespace Evvovik.PortalClient.DataService.Repository
{
    public class SoftwareUpdateRepository : ISoftwareUpdateRepository
    {
        private readonly SiISoftwareUpdateAsync softwareUpdateWcfClient;
        private readonly IMessageHandler messageHandler;

        public SoftwareUpdateRepository(SiISoftwareUpdateAsync softwareUpdateWcfClient, IMessageHandler messageHandler)
        {
            this.softwareUpdateWcfClient = softwareUpdateWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// The service call is awaited first, so a transport exception escapes before any logging
        /// or message handling happens; otherwise the mapped result is returned whatever its
        /// status.
        /// </summary>
        public virtual async Task<UpdatePortalClientResult> PortalClientUpdateAsync(Guid sessionId, Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMd5)
        {
            UpdatePortalClientResult result = null;
            wsUpdatePortalClientResult wsResult = await softwareUpdateWcfClient.PortalClientUpdateAsync(sessionId, workstationId, applicationName, applicationVersion, portalClientVersion, portalClientAssemblyFileMd5);
            result = AutoMapperWrapper.Mapper.Map<UpdatePortalClientResult>(wsResult);

            // Builds a pipe-separated line such as "workstationId = ... | applicationName = ... |
            // ... | result = ... | " with a trailing separator; sessionId is left out, and the
            // result appears through its ToString output.
            var info = new StringBuilder();
            info.AppendFormat("workstationId = {0} | ", workstationId);
            info.AppendFormat("applicationName = {0} | ", applicationName);
            info.AppendFormat("applicationVersion = {0} | ", applicationVersion);
            info.AppendFormat("portalClientVersion = {0} | ", portalClientVersion);
            info.AppendFormat("portalClientAssemblyFileMd5 = {0} | ", portalClientAssemblyFileMd5);
            info.AppendFormat("result = {0} | ", result);
            string logMessage = info.ToString();
            // UpdateNeeded and LatestVersionInstalled both count as success; a status not listed
            // here gets no handler call and the result is returned without any message.
            switch (result.Status)
            {
                case UpdatePortalClientResultCode.UpdateNeeded:
                case UpdatePortalClientResultCode.LatestVersionInstalled:                    
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.StrSsUpdateSoftwareUpdate, logMessage);
                    break;

                case UpdatePortalClientResultCode.UpdatePortalClientFailed:
                    // The failed, unknown and unknown-error cases pass different flag combinations
                    // to the handler; of these, only the two unknown cases pass true as their
                    // first flag, and only the success case is called without awaiting.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.StrSsUpdateSoftwareUpdate, false, LogType.Info, false, false, logMessage);
                    break;
                
                case UpdatePortalClientResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.StrSsUpdateSoftwareUpdate, true, false, false, logMessage);
                        break;

                case UpdatePortalClientResultCode.UnknownError:                    
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.StrSsUpdateSoftwareUpdate, true, false, false, logMessage);
                        break;

                case UpdatePortalClientResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.StrSsUpdateSoftwareUpdate, false, logMessage);
                    break;                

            }
            return result;
        }
    }
}
