/*
 * Outcome codes for the staff roles request; only members marked EnumMember can be serialized, so
 * a new code needs the attribute too.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetStaffRolesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetStaffRolesSuccessful = 1,

        [EnumMember]
        GetStaffRolesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
