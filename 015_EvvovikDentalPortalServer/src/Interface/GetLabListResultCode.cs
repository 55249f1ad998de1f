namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    /// <remarks>
    /// This enum can also be found in the client assemblies.
    /// If changes are made here they must also be applied there.
    /// (Client assemblies are not allowed to have this enum as dependency)
    /// </remarks>
    [DataContract]
    public enum GetLabListResultCode
    {
        /// <summary>
        /// Members are not declared in numeric order; the values, not the positions, define the
        /// contract.
        /// </summary>
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetLabListSuccessful = 1,

        /// <summary>
        /// Kept as a member so that the value 5 stays reserved and still deserializes; the Obsolete
        /// attribute only warns at compile time.
        /// </summary>
        [EnumMember]
        [System.Obsolete("Not in use anymore")]
        GetLabListSuccessfulWithFallback = 5,

        [EnumMember]
        GetLabListFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        /// <summary>
        /// Took the next free number, 6, after the obsolete 5.
        /// </summary>
        [EnumMember]
        InvalidZipCode = 6,
    }
}
