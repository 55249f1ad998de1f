using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie CreateInfiniDentOrderResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum CreateInfiniDentOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        CreateInfiniDentOrderSuccessful = 1,
        CreateInfiniDentOrderFailed = 2,
        /// <summary>
        /// Values are not in numeric order: InvalidSession is 6 and InfiniDentLoginFailed is 7.
        /// </summary>
        InvalidOrderId = 3,
        FileNotFound = 4,
        NoInfiniDentLoginData = 5,
        InfiniDentLoginFailed = 7,
        InvalidSession = 6,
        InsufficientPermission = 8,
        AlreadyOrdered = 9
    }
}
