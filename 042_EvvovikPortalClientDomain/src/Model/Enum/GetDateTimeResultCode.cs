using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetDateTimeResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetDateTimeResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetDateTimeSuccessful = 1,
        GetDateTimeFailed = 2
    }
}
