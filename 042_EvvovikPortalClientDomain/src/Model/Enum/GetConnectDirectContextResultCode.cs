using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetConnectDirectContextResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetConnectDirectContextResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetWorkstationContextSuccessful = 1,
        GetWorkstationContextFailed = 2,
        InvalidSession = 3
    }
}
