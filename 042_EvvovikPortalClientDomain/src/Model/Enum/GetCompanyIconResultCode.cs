using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetCompanyIcon von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetCompanyIconResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetCompanyIconSuccessful = 1,
        IconNotFound = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        NoLabIconConfigured = 5
    }
}
