/*
 * Outcome codes for fetching the client assemblies of an application; an unknown application id
 * gets its own code, 4, pushing InsufficientPermission to 5.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetPortalClientAssembliesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetPortalClientAssembliesSuccessful = 1,

        [EnumMember]
        GetPortalClientAssembliesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidApplicationId = 4,

        [EnumMember]
        InsufficientPermission = 5,
    }
}
