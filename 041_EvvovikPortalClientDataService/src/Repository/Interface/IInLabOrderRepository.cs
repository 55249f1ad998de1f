using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Lab-side response to a received order, either accept or decline. Each sends a comment with
    /// it.
    /// </summary>
    public interface IInLabOrderRepository
    {
        /// <summary>
        /// Accept an inlab order
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="orderId">The order id</param>
        /// <param name="comment">The order comment</param>
        /// <returns>Response <see cref="AcceptOrderResult"/></returns>
        Task<AcceptOrderResult> AcceptOrderAsync(Guid sessionId, Guid orderId, string comment);

        /// <summary>
        /// Decline an inlab order
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="orderId">The order id</param>
        /// <param name="comment">The order comment</param>
        /// <returns>Response <see cref="DeclineOrderResult"/></returns>
        Task<DeclineOrderResult> DeclineOrderAsync(Guid sessionId, Guid orderId, string comment);
    }
}
