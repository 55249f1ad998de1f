using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetInfiniDentPortalUrlResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetInfiniDentPortalUrlResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetPortalUrlSuccessful = 1,
        GetPortalUrlFailed = 2,
        /// <summary>
        /// No value 3 is defined.
        /// </summary>
        InvalidSession = 4,
        InsufficientPermission = 5,
        WrongCredentials = 6
    }
}
