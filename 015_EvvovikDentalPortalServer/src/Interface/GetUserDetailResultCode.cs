/*
 * Outcome codes for a user detail request; the default 0 stays "unknown" until the call sets a
 * real outcome.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetUserDetailResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetUserDetailSuccessful = 1,

        [EnumMember]
        GetUserDetailFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
