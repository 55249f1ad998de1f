/*
 * Result codes for a flat order list request, sent over a data contract: -1 marks an unhandled
 * error, 0 the default before any outcome, 1 success.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetFlatOrderListResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetOrderListSuccessful = 1,

        [EnumMember]
        GetOrderListFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
