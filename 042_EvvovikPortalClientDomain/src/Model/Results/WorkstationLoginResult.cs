/*
 * Holds a workstation login's status code and the session ID it yields; both default to unknown
 * and an empty GUID until they are filled in.
 */
using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class WorkstationLoginResult
    {
        public WorkstationLoginResultCode Status { get; set; }
        public Guid SessionId { get; set; }

        public WorkstationLoginResult()
        {
            Status = WorkstationLoginResultCode.unknown;
            SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // Formats both values for logging, ending with " | ".
            return String.Format("Status = {0} | SessionId = {1} | ", Status, SessionId);
        }
    }
}
