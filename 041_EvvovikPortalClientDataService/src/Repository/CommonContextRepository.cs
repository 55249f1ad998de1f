/*
 * Fetches the connect-direct context for one session over HTTP and turns it into the domain result
 * type. The GET goes through getAsync, inherited from HttpBaseRepository, with the session id as
 * its only parameter. The response body is read as the REST model and mapped through the shared
 * AutoMapper wrapper. The mapped status is then logged through the injected message handler. A
 * default-constructed result is returned when the response has no content or the mapping yields
 * null.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;


namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Uses the base class for the HTTP call and keeps its own reference to the same message
    /// handler for status logging.
    /// </summary>
    public class CommonContextRepository : HttpBaseRepository, ICommonContextRepository
    {

        private IMessageHandler messageHandler;

        public CommonContextRepository(IMessageHandler messageHandler) : base(messageHandler)
        {
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// The path is appended directly to baseAddress, so it must end with a separator; for
        /// example, "api/" gives "api/CommonContext/GetConnectDirectContext".
        /// </summary>
        public async Task<Evvovik.PortalClient.Domain.Model.Results.GetConnectDirectContextResult> GetConnectDirectContext(Guid sessionId, string baseAddress)
        {
            // Fallback value that is returned when no usable body arrives.
            Evvovik.PortalClient.Domain.Model.Results.GetConnectDirectContextResult result = new Evvovik.PortalClient.Domain.Model.Results.GetConnectDirectContextResult();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("sessionId", sessionId.ToString());

            // Passing the default token means callers cannot cancel this request.
            HttpResponseMessage resultMessage = await getAsync($"{baseAddress}CommonContext/GetConnectDirectContext", parameters, default(CancellationToken));

            if (resultMessage.Content != null)
            {
                Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.GetConnectDirectContextResult restResult =
                    await resultMessage.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.GetConnectDirectContextResult>();
                // If the mapping returns null, the default result created above is kept.
                result = AutoMapperWrapper.Mapper.Map<Evvovik.PortalClient.Domain.Model.Results.GetConnectDirectContextResult>(restResult) ?? result;

                // The success status is logged at info level and every other known status as a
                // warning, all with the session id except success.
                switch (result.Status)
                {
                    case Domain.Model.Enum.GetConnectDirectContextResultCode.Unknown:
                        messageHandler.LogWarn($"UnknownError while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    case Domain.Model.Enum.GetConnectDirectContextResultCode.UnknownError:
                        messageHandler.LogWarn($"Unknown while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    case Domain.Model.Enum.GetConnectDirectContextResultCode.GetWorkstationContextSuccessful:
                        messageHandler.LogInfo($"GetWorkstationContextSuccessful while retreiving ConnectDirectContext.");
                        break;
                    case Domain.Model.Enum.GetConnectDirectContextResultCode.GetWorkstationContextFailed:
                        messageHandler.LogWarn($"GetWorkstationContextFailed while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    case Domain.Model.Enum.GetConnectDirectContextResultCode.InvalidSession:
                        messageHandler.LogWarn($"InvalidSession while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    // Any status outside the five listed throws instead of returning a result.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // With no body, the error is logged with the HTTP reason phrase and the default
                // result is returned.
                await messageHandler.LogMessage("Server-Error while retreiving ConnectDirectContext", resultMessage.ReasonPhrase, Domain.Model.Enum.LogType.Error);
            }

            return result;
        }
    }
}
