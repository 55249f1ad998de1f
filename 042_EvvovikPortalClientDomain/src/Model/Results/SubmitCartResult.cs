/*
 * Carries a SubmitCartResultCode status and a session Guid, preset to unknown and Guid.Empty, and
 * renders them as pipe-separated text.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class SubmitCartResult
    {
        public SubmitCartResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public SubmitCartResult()
        {
            this.Status = SubmitCartResultCode.unknown;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // The status prints by enum member name, and the text ends with a separator.
            return string.Format("Status = {0} | SessionId = {1} | "
                                 , this.Status
                                 , this.SessionId);
        }

        #endregion
    }
}
