/*
 * Holds a user logout's status and session ID; a new instance reports unknown status and an empty
 * GUID until the caller assigns both.
 */
using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class UserLogoutResult
    {
        public UserLogoutResultCode Status { get; set; }
        public Guid SessionId { get; set; }

        public UserLogoutResult()
        {
            Status = UserLogoutResultCode.unknown;
            SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // Produces one log line that keeps a trailing " | " after the session ID.
            return String.Format("Status = {0} | SessionId = {1} | ", Status, SessionId);
        }
    }
}
