using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// InfiniDent calls against the portal server (order creation and the portal and registration
    /// URLs). No file held it; its members are those InfiniDentRepository implements and
    /// InfiniDentData calls.
    /// </summary>
    public interface IInfiniDentRepository
    {
        Task<CreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(Guid sessionId, Guid orderId, InfiniDentModelType modelType, InfiniDentModelMaterial modelMaterial, String comment);

        Task<GetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync(Guid sessionId);

        Task<GetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync(Guid sessionId);
    }
}
