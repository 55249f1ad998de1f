/*
 * Outcome codes for a single order request; InvalidOrderId is 4 and InsufficientPermission 5, the
 * reverse of the flat order codes, so numbers can't be cast between them.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetOrderResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetOrderSuccessful = 1,

        [EnumMember]
        GetOrderFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidOrderId = 4,

        [EnumMember]
        InsufficientPermission = 5,
    }
}
