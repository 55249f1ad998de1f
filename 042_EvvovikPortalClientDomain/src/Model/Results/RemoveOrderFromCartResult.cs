/*
 * Carries a RemoveOrderFromCartResultCode status and a session Guid, starting at unknown and
 * Guid.Empty, and formats both into one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class RemoveOrderFromCartResult
    {
        public RemoveOrderFromCartResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public RemoveOrderFromCartResult()
        {
            // Starting at unknown lets a caller see that no outcome was recorded.
            this.Status = RemoveOrderFromCartResultCode.unknown;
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
