// Written from its callers, which the code base does not hold: 045's CerecConnectOrderData casts its
// repository to this class for the ortho-lab list, and 045's OrthoOrderRepository derives from it
// (the same class as 014's FixedLab.Repository.CerecConnectOrderRepository).
using System;
using System.Linq;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Melrora.Repository
{
    /// <summary>
    /// 041's `CerecConnectOrderRepository` with the ortho-lab call, answered as a favourite-lab list.
    /// </summary>
    public class CerecConnectOrderRepository : DataService.Repository.CerecConnectOrderRepository
    {
        private readonly SiICerecConnectOrderAsync orderWcfClient;

        public CerecConnectOrderRepository(SiICerecConnectOrderAsync cerecConnectOrderWcfClient, IMessageHandler messageHandler)
            : base(cerecConnectOrderWcfClient, messageHandler)
        {
            orderWcfClient = cerecConnectOrderWcfClient;
        }

        /// <summary>
        /// The ortho labs for the lab identifier, each lab taken from the receiver the service returns.
        /// </summary>
        public virtual async Task<GetFavoriteLabsSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, string labIdentifier)
        {
            var receivers = AutoMapperWrapper.Mapper.Map<GetFavoriteReceiversSelectListResult>(await orderWcfClient.GetOrthoLabsSelectListAsync(sessionId, labIdentifier));
            return new GetFavoriteLabsSelectListResult { Status = receivers.Status, LabLock = receivers.LabLock, SessionId = receivers.SessionId,
                LabList = receivers.ReceiverList?.Select(receiver => new Lab { Uid = receiver.Uid, CompanyName = receiver.Name }).ToList() };
        }
    }
}
