/*
 * Outcome codes for a role detail request; the data contract serializer writes each member by
 * name, so renaming one changes the wire form.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetRoleDetailResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetRoleDetailSuccessful = 1,

        [EnumMember]
        GetRoleDetailFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
