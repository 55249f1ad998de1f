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
        CaseOpen = 2
    }
}
