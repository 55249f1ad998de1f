/*
 * Outcome codes for fetching one client assembly; an unknown assembly id has its own code, 4,
 * ahead of InsufficientPermission at 5.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetPortalClientAssemblyResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetPortalClientAssemblySuccessful = 1,

        [EnumMember]
        GetPortalClientAssemblyFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidAssemblyId = 4,

        [EnumMember]
        InsufficientPermission = 5,
    }
}
