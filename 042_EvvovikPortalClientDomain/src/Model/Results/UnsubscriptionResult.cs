/*
 * Carries an UnsubscriptionResultCode status and a session Guid, starting from unknown and
 * Guid.Empty, and formats them into one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class UnsubscriptionResult
    {
        public UnsubscriptionResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public UnsubscriptionResult()
        {
            this.Status = UnsubscriptionResultCode.unknown;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // A fresh instance reads "Status = unknown | SessionId = " plus the empty Guid and a
            // closing separator.
            return string.Format("Status = {0} | SessionId = {1} | "
                                , this.Status
                                , this.SessionId);
        }

        #endregion
    }
}
