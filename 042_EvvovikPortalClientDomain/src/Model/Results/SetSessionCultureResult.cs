/*
 * Carries a SetSessionCultureResultCode status and a session Guid, preset to unknown and
 * Guid.Empty, and prints both as one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class SetSessionCultureResult
    {
        public SetSessionCultureResultCode Status { get; set; }
        public Guid SessionId { get; set; }

        #region constructor

        public SetSessionCultureResult()
        {
            // These defaults let a caller tell an unfilled result from one returned with real
            // values.
            this.Status = SetSessionCultureResultCode.unknown;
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
