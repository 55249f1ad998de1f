/*
 * Outcome codes for fetching a translation list; numbered -1 through 4 in the same order as the
 * other list result codes.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetTranslationListResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetTranslationListSuccessful = 1,

        [EnumMember]
        GetTranslationListFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
