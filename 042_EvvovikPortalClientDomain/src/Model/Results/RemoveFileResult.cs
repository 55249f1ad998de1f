/*
 * Carries a RemoveFileResultCode status and a session Guid, preset to unknown and Guid.Empty, and
 * prints both as one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class RemoveFileResult
    {
        public RemoveFileResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public RemoveFileResult()
        {
            this.Status = RemoveFileResultCode.unknown;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // A fresh instance prints "Status = unknown | SessionId = " followed by the empty Guid
            // and a trailing separator.
            return string.Format("Status = {0} | SessionId = {1} | "
                                , this.Status
                                , this.SessionId);
        }

        #endregion
    }
}
