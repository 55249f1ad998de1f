/*
 * Exposes a single order lookup as a WCF contract, in both a synchronous form and a Task-based
 * form that share one contract name.
 */
using System;
using System.Threading.Tasks;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract]
    public interface IOrderService
    {
        #region wsGetOrderStatus

		[OperationContract]
		wsGetOrderResult GetOrder(Guid sessionId, Guid orderId);

        #endregion
    }

    /// <summary>
    /// Naming this contract IOrderService lets GetOrderAsync map to the GetOrder operation.
    /// </summary>
    [ServiceContract(Name = "IOrderService")]
    public interface IOrderServiceAsync
    {
		#region wsGetOrderStatus

        [OperationContract]
        Task<wsGetOrderResult> GetOrderAsync(Guid sessionId, Guid orderId);

        #endregion
    }
}
