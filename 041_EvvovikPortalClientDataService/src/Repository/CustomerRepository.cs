/*
 * Fetches the current dentist, the current lab or a lab by id from a SOAP/WCF customer service,
 * maps each reply to a domain result with AutoMapper, and reports its status through the message
 * handler. The three methods share one order of steps: await the service call, map the reply,
 * build a technical info string, switch on the status to make a single handler call, then return
 * the mapped result. The branches differ only in the completion resource passed, the error text
 * shown on failure and whether a failure is logged to the server. The mapped result is returned
 * whatever its status, so callers must check Status themselves; a status not listed in a switch
 * produces no message.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Holds no state beyond the two injected dependencies, so each call is independent of earlier
    /// ones.
    /// </summary>
    public class CustomerRepository : ICustomerRepository
    {
        /// <summary>
        /// Generated async service client; every lookup here goes through it with the session id.
        /// </summary>
        private readonly SiICustomerAsync customerWcfClient;
        /// <summary>
        /// Receives one report per call, chosen from the result status.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        public CustomerRepository(SiICustomerAsync customerWcfClient, IMessageHandler messageHandler)
        {
            this.customerWcfClient = customerWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Gets the dentist for the session; the status drives which message is shown, and the
        /// mapped result is returned unchanged.
        /// </summary>
        public virtual async Task<GetDentistResult> GetDentistAsync(Guid sessionId)
        {
            // Mapping happens before any message is shown.
            var result = AutoMapperWrapper.Mapper.Map<GetDentistResult>(await this.customerWcfClient.GetDentistAsync(sessionId));
            // Only the session id is passed, and it is kept out of this text, hence "no
            // parameters"; the result is formatted with its ToString, giving e.g. "no parameters |
            // result = <text> | ".
            var technicalInfo = $"no parameters | result = {result} | ";

            switch (result.Status)
            {
                // The success report is called without await, unlike every other branch, so it
                // runs synchronously before the return.
                case Domain.Model.Enum.GetDentistResultCode.GetDentistSuccessful: this.messageHandler.HandleResultSuccessful(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, technicalInfo); break;
                // Dentist failures are never sent to the server log. Both lab lookups treat a
                // failure differently.
                case Domain.Model.Enum.GetDentistResultCode.GetDentistFailed: await this.messageHandler.HandleResultFailedAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, Domain.PortalClientResourceManager.SiEStringResource.DDS_0593_DentistCouldNotBeLoaded, logServer: false, logType: Domain.Model.Enum.LogType.Error, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetDentistResultCode.InvalidSession: await this.messageHandler.HandleResultInvalidSessionAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, parameters: technicalInfo); break;
                // An unknown dentist id shows the not-found text and, like a general failure, is
                // kept out of the server log.
                case Domain.Model.Enum.GetDentistResultCode.InvalidDentistId: await this.messageHandler.HandleResultFailedAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, Domain.PortalClientResourceManager.SiEStringResource.WS_002_DentistNotFound, logServer: false, logType: Domain.Model.Enum.LogType.Error, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetDentistResultCode.InsufficientPermission: await this.messageHandler.HandleResultInsufficientPermissionAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, parameters: technicalInfo); break;
                // unknown and unknownError are separate statuses and go to separate handler
                // methods.
                case Domain.Model.Enum.GetDentistResultCode.unknown: await this.messageHandler.HandleResultUnknownAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetDentistResultCode.unknownError: await this.messageHandler.HandleResultUnknownErrorAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0592_DataDownloadFinished, parameters: technicalInfo); break;
            }

            // Returned for every status, including failures already reported above.
            return result;
        }

        /// <summary>
        /// Gets the lab for the session with the same map, report, return order as the dentist
        /// lookup, but under its own completion resource.
        /// </summary>
        public virtual async Task<GetLabResult> GetLabAsync(Guid sessionId)
        {
            var result = AutoMapperWrapper.Mapper.Map<GetLabResult>(await this.customerWcfClient.GetLabAsync(sessionId));
            var technicalInfo = $"no parameters | result = {result} | ";

            switch (result.Status)
            {
                case Domain.Model.Enum.GetLabResultCode.GetLabSuccessful: this.messageHandler.HandleResultSuccessful(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, technicalInfo); break;
                // Unlike the dentist lookup, a failed lab fetch is shown as an internal error and
                // may be logged to the server.
                case Domain.Model.Enum.GetLabResultCode.GetLabFailed: await this.messageHandler.HandleResultFailedAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, Domain.PortalClientResourceManager.SiEStringResource.WS_001_InternalError, logServer: true, logType: Domain.Model.Enum.LogType.Error, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.InvalidSession: await this.messageHandler.HandleResultInvalidSessionAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, parameters: technicalInfo); break;
                // Here an invalid lab id is not logged to the server; the by-id lookup below sets
                // logServer to true for the same status.
                case Domain.Model.Enum.GetLabResultCode.InvalidLabId: await this.messageHandler.HandleResultFailedAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, Domain.PortalClientResourceManager.SiEStringResource.WS_003_LabNotFound, logServer: false, logType: Domain.Model.Enum.LogType.Error, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.InsufficientPermission: await this.messageHandler.HandleResultInsufficientPermissionAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.unknown: await this.messageHandler.HandleResultUnknownAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.unknownError: await this.messageHandler.HandleResultUnknownErrorAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0594_DataDownloadFinished, parameters: technicalInfo); break;
            }

            return result;
        }

        /// <summary>
        /// Same flow as GetLabAsync, but technicalInfo includes labId and an invalid lab id may
        /// reach the server log.
        /// </summary>
        public virtual async Task<GetLabResult> GetLabByIdAsync(Guid sessionId, Guid labId)
        {
            // Both ids go to the service; the reply is mapped to the same result type as
            // GetLabAsync, so the status values match.
            var result = AutoMapperWrapper.Mapper.Map<GetLabResult>(await this.customerWcfClient.GetLabByIdAsync(sessionId, labId));

            // Builds e.g. "labId = <guid> | result = <text> | ", keeping the trailing separator
            // used in the other methods.
            var technicalInfoBuilder = new System.Text.StringBuilder();
            technicalInfoBuilder.AppendFormat("labId = {0} | ", labId);
            technicalInfoBuilder.AppendFormat("result = {0} | ", result);
            var technicalInfo = technicalInfoBuilder.ToString();

            switch (result.Status)
            {
                // Every branch in this method uses the DDS_0595 resource, which tells these
                // reports apart from GetLabAsync's DDS_0594 ones.
                case Domain.Model.Enum.GetLabResultCode.GetLabSuccessful: this.messageHandler.HandleResultSuccessful(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.GetLabFailed: await this.messageHandler.HandleResultFailedAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, Domain.PortalClientResourceManager.SiEStringResource.WS_001_InternalError, logServer: true, logType: Domain.Model.Enum.LogType.Error, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.InvalidSession: await this.messageHandler.HandleResultInvalidSessionAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.InvalidLabId: await this.messageHandler.HandleResultFailedAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, Domain.PortalClientResourceManager.SiEStringResource.WS_003_LabNotFound, logServer: true, logType: Domain.Model.Enum.LogType.Error, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.InsufficientPermission: await this.messageHandler.HandleResultInsufficientPermissionAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.unknown: await this.messageHandler.HandleResultUnknownAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, parameters: technicalInfo); break;
                case Domain.Model.Enum.GetLabResultCode.unknownError: await this.messageHandler.HandleResultUnknownErrorAsync(Domain.PortalClientResourceManager.SiEStringResource.DDS_0595_DataDownloadFinished, parameters: technicalInfo); break;
            }

            // As in the other lookups, callers receive the mapped result even after a failure
            // message.
            return result;
        }
    }
}
