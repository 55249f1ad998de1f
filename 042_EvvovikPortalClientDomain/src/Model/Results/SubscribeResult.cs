/*
 * Carries a SubscriptionResultCode status, a client Guid and a session Guid, all preset to not-set
 * values, and prints the three as one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class SubscribeResult
    {
        public SubscriptionResultCode Status { get; set; }
        public Guid ClientId { get; set; }
        public Guid SessionId { get; set; }

        #region constructor

        public SubscribeResult()
        {
            this.Status = SubscriptionResultCode.unknown;
            // Both Guids start as Guid.Empty, so an unassigned client and session read the same
            // way.
            this.ClientId = Guid.Empty;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            return string.Format("Status = {0} | ClientId = {1} | SessionId = {2} | "
                                , this.Status
                                , this.ClientId
                                , this.SessionId);
        }

        #endregion
    }
}
