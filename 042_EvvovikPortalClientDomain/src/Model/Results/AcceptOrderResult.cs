/*
 * Carries an AcceptOrderResultCode status and a session Guid, preset by the constructor to unknown
 * and Guid.Empty, and prints them as one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class AcceptOrderResult
    {
        public AcceptOrderResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public AcceptOrderResult()
        {
            this.Status = AcceptOrderResultCode.unknown;
            this.SessionId = Guid.Empty;
        }

        /// <summary>
        /// Every field is followed by " | ", so the text always ends with a separator.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Status = {0} | SessionId = {1} | "
                , this.Status
                , this.SessionId);
        }

        #endregion
    }
}
