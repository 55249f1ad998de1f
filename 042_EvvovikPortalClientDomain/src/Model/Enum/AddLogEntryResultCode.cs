using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie AddLogEntryResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum AddLogEntryResultCode
    {
        /// <summary>
        /// Unlike most result codes here, Unknown is 1 and success is 2.
        /// </summary>
        UnknownError = -1,
        Unknown = 1,
        AddLogEntrySuccessful = 2,
        AddLogEntryFailed = 3,
        InvalidSession = 4
    }
}
