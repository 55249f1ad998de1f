/*
 * Outcome codes for a portal URL request; no member holds 3, so values run -1, 0, 1, 2 and then 4
 * to 6, with WrongCredentials last.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetInfiniDentPortalUrlResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetPortalUrlSuccessful = 1,

        [EnumMember]
        GetPortalUrlFailed = 2,

        [EnumMember]
        InvalidSession = 4,

        [EnumMember]
        InsufficientPermission = 5,

        [EnumMember]
        WrongCredentials = 6,
    }
}
