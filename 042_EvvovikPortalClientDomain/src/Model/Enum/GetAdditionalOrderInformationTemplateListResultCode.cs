using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetAdditionalOrderInformationTemplateListResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetAdditionalOrderInformationTemplateListResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetAdditionalOrderInformationTemplateListSuccessful = 1,
        GetAdditionalOrderInformationTemplateListFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
