using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie DeleteAdditionalOrderInformationEntryResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum DeleteAdditionalOrderInformationEntryResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        DeleteAdditionalOrderInformationEntrySuccessful = 1,
        DeleteAdditionalOrderInformationEntryFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4
    }
}
