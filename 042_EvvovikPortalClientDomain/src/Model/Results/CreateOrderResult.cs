/*
 * Carries a CreateOrderResultCode status, an order Guid, an order number and a session Guid, each
 * preset to a not-set value, and prints all four as one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class CreateOrderResult
    {
        public CreateOrderResultCode Status { get; set; }

        public Guid OrderId { get; set; }

        public long OrderNumber { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public CreateOrderResult()
        {
            this.Status = CreateOrderResultCode.unknown;
            this.OrderId = Guid.Empty;
            // long.MinValue marks an order number not yet assigned; new Guid() below is equal to
            // Guid.Empty.
            this.OrderNumber = long.MinValue;
            this.SessionId = new Guid();
        }

        public override string ToString()
        {
            return string.Format("Status = {0} | OrderId = {1} | OrderNumber = {2} | SessionId = {3} | "
                , this.Status
                , this.OrderId
                , this.OrderNumber
                , this.SessionId);
        }

        #endregion
    }
}
