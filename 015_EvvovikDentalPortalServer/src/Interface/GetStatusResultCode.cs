/*
 * Outcome codes for a status query: -1 error, 0 default, and 1 when the status is ok.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetStatusResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unkonwn = 0,

        [EnumMember]
        ok = 1,
    }
}
