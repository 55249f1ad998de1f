/*
 * Outcome codes for building a lab list out of orders; the numbers follow the common -1, 0, 1, 2,
 * 3, 4 scheme.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetLabListFromOrdersResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetLabListFromOrdersSuccessful = 1,

        [EnumMember]
        GetLabListFromOrdersFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }
}
