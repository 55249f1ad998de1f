/*
 * Fetches the connect-direct context for a session over HTTP, maps the server's result model onto
 * the domain result and logs one message per status code. The request goes through the base
 * class's getAsync. The same message handler is passed to the base constructor and kept here for
 * logging. The caller gets a default result when the response has no content.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository
{
    public class CommonContextRepository : HttpBaseRepository, ICommonContextRepository
    {
        private IMessageHandler messageHandler;

        public CommonContextRepository(IMessageHandler messageHandler) : base(messageHandler)
        {
            this.messageHandler = messageHandler;
        }

        public async Task<GetConnectDirectContextResult> GetConnectDirectContext(Guid sessionId, string baseAddress)
        {
            var retVal = new GetConnectDirectContextResult();
            // The session id is sent as a request header named "sessionId", not in the URL.
            var myHeader = new Dictionary<string, string>
            {
                { "sessionId", sessionId.ToString() },
            };
            // The address is built by plain concatenation, so baseAddress must end with a slash:
            // "x/" gives "x/CommonContext/GetConnectDirectContext".
            var response = await getAsync(baseAddress + "CommonContext/GetConnectDirectContext", myHeader);

            // Only a null Content takes the else branch; the HTTP status code is not checked here.
            if (response.Content != null)
            {
                var restResult = await response.Content.ReadAsAsync<DentalPortal.Server.WebService.SoapService.RestModels.GetConnectDirectContextResult>();
                // If mapping yields null, the default-constructed result is kept.
                retVal = AutoMapperWrapper.Mapper.Map<GetConnectDirectContextResult>(restResult) ?? retVal;

                switch (retVal.Status)
                {
                    case GetConnectDirectContextResultCode.UnknownError:
                        this.messageHandler.LogWarn($"UnknownError while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    case GetConnectDirectContextResultCode.None:
                        this.messageHandler.LogWarn($"Unknown while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    case GetConnectDirectContextResultCode.Success:
                        this.messageHandler.LogInfo($"GetWorkstationContextSuccessful while retreiving ConnectDirectContext.");
                        break;
                    case GetConnectDirectContextResultCode.GetWorkstationContextFailed:
                        this.messageHandler.LogWarn($"GetWorkstationContextFailed while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    case GetConnectDirectContextResultCode.InvalidSession:
                        this.messageHandler.LogWarn($"InvalidSession while retreiving ConnectDirectContext. SessionId: {sessionId}");
                        break;
                    // A status value outside the listed codes throws here instead of returning a
                    // result.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // retVal is still the default-constructed result at this point.
                await this.messageHandler.LogMessage("Server-Error while retreiving ConnectDirectContext", response.ReasonPhrase);
            }

            return retVal;
        }
    }
}
