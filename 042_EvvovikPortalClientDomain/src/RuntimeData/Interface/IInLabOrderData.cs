namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    using System;
    using System.Threading.Tasks;
    using Evvovik.PortalClient.Domain.Model.Results;

    /// <summary>
    /// Accepting and declining both need the order id. A comment is required only for a decline.
    /// </summary>
    public interface IInLabOrderData
    {
        /// <summary>
        /// Requests to accept an existing InLab order from the order list.
        /// </summary>
        /// <param name="orderId"><see cref="Guid">Guid</see> id of the order you want to accept</param>
        /// <param name="comment">(optional) a comment which should be send to the ordering dentist</param>
        Task<AcceptOrderResult> AcceptOrderAsync(Guid orderId, string comment = "");

        /// <summary>
        /// Requests to decline an existing InLab order from the order list.
        /// </summary>
        /// <param name="orderId"><see cref="Guid">Guid</see> id of the order you want to decline</param>
        /// <param name="comment">a comment which should be send to the ordering dentist</param>
        Task<DeclineOrderResult> DeclineOrderAsync(Guid orderId, string comment);
    }
}
