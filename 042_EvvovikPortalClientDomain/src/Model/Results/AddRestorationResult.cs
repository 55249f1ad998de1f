/*
 * Carries an AddRestorationResultCode status, the Guid of a restoration and a session Guid; the
 * constructor sets both Guids to Guid.Empty and the status to unknown.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class AddRestorationResult
    {
        public AddRestorationResultCode Status { get; set; }

        public Guid RestorationId { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public AddRestorationResult()
        {
            this.Status = AddRestorationResultCode.unknown;
            this.RestorationId = Guid.Empty;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // SessionId is printed before RestorationId, unlike the order in which the properties
            // are declared.
            return string.Format("Status = {0} | SessionId = {1} | RestorationId = {2} | "
                , this.Status
                , this.SessionId
                , this.RestorationId);
        }

        #endregion
    }
}
