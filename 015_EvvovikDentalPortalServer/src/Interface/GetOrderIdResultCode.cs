/*
 * Outcome codes for an order id lookup; no member is 0, so the value must be set before
 * serializing.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetOrderIdResultCode
    {
        [EnumMember]
        GetOrderIdSuccessful = 1,

        [EnumMember]
        GetOrderIdFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
