/*
 * Carries a GetOrderResultCode status, an Order and a session Guid, with the order null and the
 * Guid empty after construction.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetOrderResult
    {
        public GetOrderResultCode Status { get; set; }

        public Order Order { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public GetOrderResult()
        {
            this.Status = GetOrderResultCode.unknown;
            this.Order = null;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // Order is written through its own ToString, or as empty text while it is null.
            return string.Format("Status = {0} | Order = {1} | SessionId = {2} | "
                                 , this.Status
                                 , this.Order
                                 , this.SessionId);
        }

        #endregion
    }
}
