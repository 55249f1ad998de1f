/*
 * Holds only the status of a workstation logout, with no session ID; the status starts as unknown
 * until it is set.
 */
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class WorkstationLogoutResult
    {
        public WorkstationLogoutResultCode Status { get; set; }

        public WorkstationLogoutResult()
        {
            Status = WorkstationLogoutResultCode.unknown;
        }

        public override string ToString()
        {
            // Gives "Status = unknown | " for a new instance.
            return string.Format("Status = {0} | ", Status);
        }
    }
}
