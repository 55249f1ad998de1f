using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie CompanyState von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum CompanyState
    {
        Unknown = 0,
        Activated = 1,
        Disabled = 2,
        Pending = 3
    }
}
