/*
 * Fetches the orthodontic lab select list from the order web service, maps the reply onto a domain
 * result and reports its status through the message handler before returning it. The WCF client
 * and message handler given to the constructor are also passed to the base repository, so both
 * layers use the same instances. Each call awaits the service, maps the reply with the shared
 * AutoMapper instance, then picks at most one handler method by status code. The mapped result is
 * returned whatever the status, so callers must check Status themselves.
 */
namespace Evvovik.PortalClient.Melrora.Repository
{
    using System;
    using System.Threading.Tasks;
    using Evvovik.DentalPortal.Server.WebService.SoapService;
    using Evvovik.PortalClient.DataService.Repository;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

    using Evvovik.PortalClient.Melrora.Repository.Interfaces;

    public class OrthoOrderRepository : CerecConnectOrderRepository, IOrthoOrderRepository
    {
        /// <summary>
        /// Same client instance that the base constructor receives; this class calls it directly
        /// for the lab lookup.
        /// </summary>
        private readonly SiICerecConnectOrderAsync orderWcfClient = null;
        private readonly IMessageHandler messageHandler = null;
        public OrthoOrderRepository(SiICerecConnectOrderAsync cerecConnectOrderWcfClient, IMessageHandler messageHandler) : base(cerecConnectOrderWcfClient, messageHandler)
        {
            orderWcfClient = cerecConnectOrderWcfClient;
            this.messageHandler = messageHandler;
        }

        public virtual async Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, string labIdentifier)
        {
            var wsResult = await orderWcfClient.GetOrthoLabsSelectListAsync(sessionId, labIdentifier);
            // Converts the SOAP reply into the domain result type, including its Status code.
            var result = AutoMapperWrapper.Mapper.Map<GetFavoriteReceiversSelectListResult>(wsResult);
            // Builds the log text from the result's string form and passes it to every handler
            // call below.
            string logPrefix = string.Format("no parameters | result = {0} | ", result);

            // A status with no case here triggers no handler call but is still returned.
            switch (result.Status)
            {
                case GetFavoriteLabsResultCode.Success:
                    // Success is the only case whose handler is not awaited.
                    messageHandler.HandleResultSuccessful(SiEStringResource.TITLE_GetFavoriteLabs, logPrefix);
                    break;
                case GetFavoriteLabsResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: logPrefix);
                    break;
                case GetFavoriteLabsResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: logPrefix);
                    break;
                case GetFavoriteLabsResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: logPrefix);
                    break;
                case GetFavoriteLabsResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: logPrefix);
                    break;
                case GetFavoriteLabsResultCode.Failed:
                    // Failed is the only case that also passes a specific failure message
                    // resource.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.TITLE_GetFavoriteLabs,
                         SiEStringResource.MESSAGE_GetFavoriteLabsFailed, parameters: logPrefix);
                    break;
            }
            return result;
        }
    }
}
