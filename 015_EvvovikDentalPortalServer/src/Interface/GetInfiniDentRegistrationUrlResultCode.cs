/*
 * Outcome codes for a registration URL request; as with the portal URL codes, 3 is skipped, so a
 * cast of 3 matches no member.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetInfiniDentRegistrationUrlResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetRegistrationUrlSuccessful = 1,

        [EnumMember]
        GetRegistrationUrlFailed = 2,

        [EnumMember]
        InvalidSession = 4,

        [EnumMember]
        InsufficientPermission = 5,
    }
}
