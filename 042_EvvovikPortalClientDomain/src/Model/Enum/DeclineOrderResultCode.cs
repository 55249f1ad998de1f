using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie DeclineOrderResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum DeclineOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        DeclineOrderSuccessful = 1,
        DeclineOrderFailed = 2,
        InvalidSession = 3,
        InvalidOrderState = 4,
        /// <summary>
        /// Same gap from 4 to 8 as AcceptOrderResultCode, but the two "by other user" values are
        /// swapped.
        /// </summary>
        InvalidOrderId = 8,
        InsufficientPermission = 9,
        DeclinedByOtherUser = 10,
        AcceptedByOtherUser = 11
    }
}
