/*
 * Carries an AddOrderToCartResultCode status and a session Guid, both preset to their not-set
 * values, and formats them as pipe-separated text.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class AddOrderToCartResult
    {
        public AddOrderToCartResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public AddOrderToCartResult()
        {
            // Status starts at unknown, so a result that was never filled in shows as unknown.
            this.Status = AddOrderToCartResultCode.unknown;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            return string.Format("Status = {0} | SessionId = {1} | "
                , this.Status
                , this.SessionId);
        }

        #endregion
    }
}
