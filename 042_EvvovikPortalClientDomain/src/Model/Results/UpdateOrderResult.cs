/*
 * Holds the outcome of an order update: a status code and the session it concerns, which start as
 * unknown and an empty GUID until set.
 */
using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class UpdateOrderResult
    {
        public UpdateOrderResultCode Status { get; set; }
        public Guid SessionId { get; set; }

        public UpdateOrderResult()
        {
            Status = UpdateOrderResultCode.unknown;
            SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // Logs as "Status = unknown | SessionId = 00000000-0000-0000-0000-000000000000 | "
            // while still unset.
            return String.Format("Status = {0} | SessionId = {1} | " , Status, SessionId);
        }
    }
}
