/*
 * Outcome codes for reading lab lock entries; the success member says "List" while the failure
 * member does not, but both follow the shared scheme.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetLabLockEntriesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetLabLockEntriesListSuccessful = 1,

        [EnumMember]
        GetLabLockEntriesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
