/*
 * Declares the asynchronous InfiniDent calls: creating an InfiniDent order for an existing order
 * id with a model type, material and comment, and fetching the portal URL and the registration
 * URL, each of which returns its own result type.
 */
namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    using System;
    using System.Threading.Tasks;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;

    public interface IInfiniDentData
    {
        /// <summary>
        /// modelMaterial can only be none, since that is the sole InfiniDentModelMaterial member.
        /// </summary>
        Task<CreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(Guid orderId, InfiniDentModelType modelType, InfiniDentModelMaterial modelMaterial, string comment);
        /// <summary>
        /// Get the infinidentPortal url 
        /// </summary>
        Task<GetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync();
        /// <summary>
        /// Get the infinidentPortal registration url 
        /// </summary>
        Task<GetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync();
    }
}
