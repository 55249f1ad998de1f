using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie CaseStatus von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum CaseStatus
    {
        None = 0,
        CaseClosed = 1,
        CaseOpen = 2,
        // named by the portal client's states managers (043)
        READY_TO_PROCESS,
    }
}
