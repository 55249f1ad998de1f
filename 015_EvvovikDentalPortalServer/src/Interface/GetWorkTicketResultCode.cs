/*
 * Outcome codes for producing a work ticket; a failure while building the PDF is reported as 5,
 * apart from the general failure at 2.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetWorkTicketResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetWorkTicketSuccessful = 1,

        [EnumMember]
        GetWorkTicketFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidOrderId = 4,

        [EnumMember]
        PdfCreationError = 5,

        [EnumMember]
        InsufficientPermission = 6,
    }
}
