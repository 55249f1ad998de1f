/*
 * Outcome codes for a thumbnail preview request; an unknown file id has its own code, 4, with
 * InsufficientPermission moved to 5.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetThumbnailPreviewResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetThumbnailPreviewSuccessful = 1,

        [EnumMember]
        GetThumbnailPreviewFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidFileId = 4,

        [EnumMember]
        InsufficientPermission = 5,
    }
}
