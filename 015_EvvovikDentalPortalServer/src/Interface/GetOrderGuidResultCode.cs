/*
 * Outcome codes for an order GUID lookup; no member is 0, so the default value matches none.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetOrderGuidResultCode
    {
        [EnumMember]
        GetOrderGuidSuccessful = 1,

        [EnumMember]
        GetOrderGuidFailed = 2,

        [EnumMember]
        InvalidSession = 3,
    }
}
