/*
 * Result of a uniqueness check; 1 and 2 answer the question itself, while -1, 3 and 4 mean no
 * answer was reached.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum IsUniqueResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        IsUnique = 1,

        [EnumMember]
        IsNotUnique = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

    }

}
