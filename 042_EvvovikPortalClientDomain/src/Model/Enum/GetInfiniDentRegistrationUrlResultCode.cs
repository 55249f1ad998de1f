using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetInfiniDentRegistrationUrlResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetInfiniDentRegistrationUrlResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetRegistrationUrlSuccessful = 1,
        GetRegistrationUrlFailed = 2,
        /// <summary>
        /// No value 3 is defined.
        /// </summary>
        InvalidSession = 4,
        InsufficientPermission = 5
    }
}
