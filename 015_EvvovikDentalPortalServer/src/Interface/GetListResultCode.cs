/*
 * Outcome codes for a generic list request; unlike most siblings its first two members are
 * capitalized, which changes their serialized names.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetListResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetListSuccessful = 1,

        [EnumMember]
        GetListFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

    }
}
