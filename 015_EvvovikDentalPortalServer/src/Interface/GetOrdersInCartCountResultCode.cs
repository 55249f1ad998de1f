/*
 * Outcome codes for counting orders in the cart; an empty cart has its own code, 4, distinct from
 * success, so callers must handle both as non-failures.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetOrdersInCartCountResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetOrdersInCartCountSuccessful = 1,

        [EnumMember]
        GetOrdersInCartCountFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        CartEmpty = 4,

        [EnumMember]
        InsufficientPermission = 5,
    }
}
