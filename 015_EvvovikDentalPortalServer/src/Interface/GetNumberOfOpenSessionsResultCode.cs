/*
 * Outcome codes for counting open sessions, with no session or permission codes, only success,
 * default and error.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetNumberOfOpenSessionsResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetNumberOfOpenSessionsSuccessful = 1,
    }
}
