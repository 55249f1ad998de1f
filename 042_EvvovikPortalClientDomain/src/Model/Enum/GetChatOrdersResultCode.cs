using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetChatOrdersResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetChatOrdersResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetChatOrdersSuccessful = 1,
        /// <summary>
        /// InvalidSession is 2 here, not 3, and failure is 4.
        /// </summary>
        InvalidSession = 2,
        GetChatOrdersFailed = 4,
        InsufficientPermission = 3
    }
}
