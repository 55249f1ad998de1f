// Written like 045's OrthoOrderRepository: 046's order data view model builds this repository, which
// the part lacked.
namespace Evvovik.PortalClient.CysaRen.Repository
{
    using System;
    using System.Threading.Tasks;
    using Evvovik.DentalPortal.Server.WebService.SoapService;
    using Evvovik.PortalClient.DataService.Repository;
    using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.CysaRen.Repository.Interfaces;
    using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

    /// <summary>
    /// Repository for ortho orders: `CerecConnectOrderRepository` with the ortho lab list.
    /// </summary>
    public class OrthoOrderRepository : CerecConnectOrderRepository, IOrthoOrderRepository
    {
        private readonly SiICerecConnectOrderAsync orderWcfClient;
        private readonly IMessageHandler messageHandler;

        public OrthoOrderRepository(SiICerecConnectOrderAsync cerecConnectOrderWcfClient, IMessageHandler messageHandler) : base(cerecConnectOrderWcfClient, messageHandler)
        {
            orderWcfClient = cerecConnectOrderWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Calls the web service, maps the reply to the domain result, reports its status through
        /// the message handler and returns the mapped result whatever the status.
        /// </summary>
        public virtual async Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, string labIdentifier)
        {
            var result = AutoMapperWrapper.Mapper.Map<GetFavoriteReceiversSelectListResult>(await orderWcfClient.GetOrthoLabsSelectListAsync(sessionId, labIdentifier));
            string parameters = string.Format("sessionId = {0} | labIdentifier = {1} | result = {2} | ", sessionId, labIdentifier, result.Status);

            switch (result.Status)
            {
                case GetFavoriteLabsResultCode.Success:
                    messageHandler.HandleResultSuccessful(SiEStringResource.TITLE_GetFavoriteLabs, parameters);
                    break;
                case GetFavoriteLabsResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: parameters);
                    break;
                case GetFavoriteLabsResultCode.Unknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: parameters);
                    break;
                case GetFavoriteLabsResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: parameters);
                    break;
                case GetFavoriteLabsResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.TITLE_GetFavoriteLabs, parameters: parameters);
                    break;
                case GetFavoriteLabsResultCode.Failed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.TITLE_GetFavoriteLabs, SiEStringResource.MESSAGE_GetFavoriteLabsFailed, parameters: parameters);
                    break;
            }
            return result;
        }
    }
}
