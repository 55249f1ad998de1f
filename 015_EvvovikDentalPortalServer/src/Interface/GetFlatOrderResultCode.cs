namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    /// <remarks>
    /// This enum can also be found in the client assemblies.
    /// If changes are made here they must also be applied there.
    /// (Client assemblies are not allowed to have this enum as dependency)
    /// </remarks>
    [DataContract]
    public enum GetFlatOrderResultCode
    {
        /// <summary>
        /// Unhandled exception during the call; negative so it sorts apart from the regular
        /// outcomes.
        /// </summary>
        [EnumMember]
        unknownError = -1,

        /// <summary>
        /// Default value of the enum, so a result that was never set reads as unknown.
        /// </summary>
        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetOrderSuccessful = 1,

        [EnumMember]
        GetOrderFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        /// <summary>
        /// Numbered 5 here while other enums use 4 or 5 for permission; each enum keeps its own
        /// numbering.
        /// </summary>
        [EnumMember]
        InvalidOrderId = 5,
    }
}
