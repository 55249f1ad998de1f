/*
 * Asks the server, through a remote service client passed to the constructor, whether the portal
 * client on a workstation has an update, then maps the reply to a domain result and reports it
 * before returning it. PortalClientUpdateAsync runs three steps in order: call, map, report. The
 * mapped result is written into the log message, and its Status picks the message handler method
 * that runs. The class holds no state beyond its two injected dependencies.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

namespace Evvovik.PortalClient.DataService.Repository
{
    public class SoftwareUpdateRepository : ISoftwareUpdateRepository
    {
        /// <summary>
        /// Injected rather than created here, so the same client instance serves every call on this
        /// repository.
        /// </summary>
        private readonly SiISoftwareUpdateAsync softwareUpdateWcfClient;
        private readonly IMessageHandler messageHandler;

        public SoftwareUpdateRepository(SiISoftwareUpdateAsync softwareUpdateWcfClient, IMessageHandler messageHandler)
        {
            this.softwareUpdateWcfClient = softwareUpdateWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Method to update portal client
        /// </summary>
        /// <param name="sessionId">session id of current user</param>
        /// <param name="workstationId">workstation id of current workstation</param>
        /// <param name="applicationName">name of application</param>
        /// <param name="applicationVersion">version of this application</param>
        /// <param name="portalClientVersion">current portal client version installed on workstation</param>
        /// <returns>An UpdateResult which contains the current state of the update request</returns>
        public virtual async Task<UpdatePortalClientResult> PortalClientUpdateAsync(Guid sessionId, Guid workstationId, string applicationName,
            string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMd5)
        {
            // All six arguments go to the server unchanged; the session id is the only one left
            // out of the log message built below.
            var result = await softwareUpdateWcfClient.PortalClientUpdateAsync(sessionId, workstationId, applicationName,
                applicationVersion, portalClientVersion, portalClientAssemblyFileMd5);
            // The shared AutoMapper configuration turns the service reply into the domain result,
            // and both the message and the switch read this mapped object.
            var mappedResult = AutoMapperWrapper.Mapper.Map<UpdatePortalClientResult>(result);
            var messageBuilder = new StringBuilder();
            messageBuilder.AppendFormat("workstationId = {0} | ", workstationId);
            messageBuilder.AppendFormat("applicationName = {0} | ", applicationName);
            messageBuilder.AppendFormat("applicationVersion = {0} | ", applicationVersion);
            messageBuilder.AppendFormat("portalClientVersion = {0} | ", portalClientVersion);
            messageBuilder.AppendFormat("portalClientAssemblyFileMd5 = {0} | ", portalClientAssemblyFileMd5);
            // The result is formatted with its own ToString, so what the message shows for it
            // depends on that type.
            messageBuilder.AppendFormat("result = {0} | ", mappedResult);
            var message = messageBuilder.ToString();

            // A Status value with no case here calls no handler at all, but the mapped result is
            // still returned.
            switch (mappedResult.Status)
            {
                case Domain.Model.Enum.UpdatePortalClientResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.SiEStrRes_SoftwareUpdate, true, false, false, message);
                    break;
                case Domain.Model.Enum.UpdatePortalClientResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.SiEStrRes_SoftwareUpdate, true, false, false, message);
                    break;
                // An available update counts as a successful request, not as an error to report.
                case Domain.Model.Enum.UpdatePortalClientResultCode.UpdateAvaible:
                    messageHandler.HandleResultSuccessful(SiEStringResource.SiEStrRes_SoftwareUpdate, message);
                    break;
                // An inactive workstation is also passed to the success handler rather than a
                // failure handler.
                case Domain.Model.Enum.UpdatePortalClientResultCode.WorkstationNotActive:
                    messageHandler.HandleResultSuccessful(SiEStringResource.SiEStrRes_SoftwareUpdate, message);
                    break;
                case Domain.Model.Enum.UpdatePortalClientResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.SiEStrRes_SoftwareUpdate, false, message);
                    break;
                case Domain.Model.Enum.UpdatePortalClientResultCode.UnexpectedError:
                    // Only this case goes through the generic failure handler, logged with
                    // LogType.Error.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.SiEStrRes_SoftwareUpdate, false, Domain.Model.Enum.LogType.Error, false, false, message);
                    break;
            }

            // Returned whatever handler ran, so callers must read Status themselves to decide
            // whether to update.
            return mappedResult;
        }
    }
}
