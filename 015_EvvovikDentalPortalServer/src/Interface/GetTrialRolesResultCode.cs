/*
 * Outcome codes for the trial roles request; the member names, not the numbers, are what the data
 * contract serializer sends.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetTrialRolesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetTrialRolesSuccessful = 1,

        [EnumMember]
        GetTrialRolesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
