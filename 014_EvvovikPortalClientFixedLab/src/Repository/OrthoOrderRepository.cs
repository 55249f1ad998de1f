/*
 * Fetches the ortho lab select list from the CerecConnect order service and reports its status
 * through the message handler. The constructor gives the service client and message handler to the
 * base repository and also keeps its own references for the lookup. The lookup awaits the service
 * call, maps the reply onto the domain result, passes each known status to a matching handler call
 * along with a text form of the result, and then returns the mapped result whatever its status.
 */
using System;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.FixedLab.Repository.Interfaces;

namespace Evvovik.PortalClient.FixedLab.Repository
{
    public class OrthoOrderRepository : CerecConnectOrderRepository, IOrthoOrderRepository
    {
        #region Members

        /// <summary>
        /// The same client passed to the base constructor; the ortho lab call goes through this
        /// field.
        /// </summary>
        private readonly SiICerecConnectOrderAsync orderWcfClient;
        private readonly IMessageHandler messageHandler;

        #endregion

        #region constructors

        public OrthoOrderRepository(SiICerecConnectOrderAsync cerecConnectOrderWcfClient, IMessageHandler messageHandler) : base(cerecConnectOrderWcfClient, messageHandler)
        {
            orderWcfClient = cerecConnectOrderWcfClient;
            this.messageHandler = messageHandler;
        }

        #endregion
        #region Custom methods

        /// <summary>
        /// Returns the info for receiver selection. The returned list is filled with Company objects.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="labIdentifier">The identifier for the lab. The solutions are defind by caller.</param>
        public async virtual Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, String labIdentifier)
        {
            // The reply is mapped before any status check, so the cases below test the domain enum
            // values, not the service ones.
            GetFavoriteReceiversSelectListResult getLabsSelectListResult = AutoMapperWrapper.Mapper.Map<GetFavoriteReceiversSelectListResult>(await orderWcfClient.GetOrthoLabsSelectListAsync(sessionId, labIdentifier));
            // Built once and reused by every handler call below; {0} is filled with the result's
            // ToString output.
            string debugInfo = string.Format("no parameters | result = {0} | ", getLabsSelectListResult);
            // A status that matches no case causes no handler call, but the result is still
            // returned.
            switch (getLabsSelectListResult.Status)
            {
                case GetFavoriteLabsResultCode.ResultSuccessful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.OrderData_DataError_DataRetrieval, debugInfo);
                    break;
                case GetFavoriteLabsResultCode.ErrorInvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.OrderData_DataError_DataRetrieval, parameters: debugInfo);
                    break;
                case GetFavoriteLabsResultCode.ErrorInsufficiantPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.OrderData_DataError_DataRetrieval, parameters: debugInfo);
                    break;
                case GetFavoriteLabsResultCode.ResultFailed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.OrderData_DataError_DataRetrieval, SiEStringResource.OrderData_DataError_GetFavoriteLabsFailed, true, true, LogType.Error, parameters: debugInfo);
                    break;
                case GetFavoriteLabsResultCode.ResultUnknown:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.OrderData_DataError_DataRetrieval, true, true, parameters: debugInfo);
                    break;
                case GetFavoriteLabsResultCode.ErrorUnknown:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.OrderData_DataError_DataRetrieval, true, true, true, debugInfo);
                    break;
            }
            // Returned for error statuses too, so callers must check Status themselves.
            return getLabsSelectListResult;
        }


        #endregion
    }
}
