using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetCompanyResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetCompanyResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetCompanySuccessful = 1,
        GetCompanyFailed = 2,
        InvalidSession = 3,
        InvalidCompanyId = 4,
		InsufficientPermission = 5
    }
}
