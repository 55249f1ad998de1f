/*
 * Outcome codes for reading user metadata; an invalid uid is reported separately as 5, after the
 * permission code at 4.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetUserMetadataResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetUserMetadataSuccessful = 1,

        [EnumMember]
        GetUserMetadataFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        [EnumMember]
        InvalidUid = 5,
    }
}
