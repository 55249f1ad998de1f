using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie AcceptOrderResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum AcceptOrderResultCode
    {
        /// <summary>
        /// Values are the server's numbers; keep them stable. Note the jump from 4 to 8.
        /// </summary>
        unknownError = -1,
        unknown = 0,
        AcceptOrderSuccessful = 1,
        AcceptOrderFailed = 2,
        InvalidSession = 3,
        InvalidOrderState = 4,
        InvalidOrderId = 8,
        InsufficientPermission = 9,
        AcceptedByOtherUser = 10,
        DeclinedByOtherUser = 11
    }
}
