using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie GetContactsListResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum GetContactsListResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetContactsListSuccessful = 1,
         /// <summary>
         /// Failure is 4 and InvalidSession 2, as in the other list codes.
         /// </summary>
         GetContactsListFailed = 4,
        InvalidSession = 2,
        InsufficientPermission = 3
    }
}
