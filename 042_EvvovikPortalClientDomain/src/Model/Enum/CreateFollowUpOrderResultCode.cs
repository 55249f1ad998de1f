using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie CreateFollowUpOrderResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum CreateFollowUpOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        CreateOrderSuccessful = 1,
        CreateOrderFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        OrderIsNotAccepted = 5
    }
}
