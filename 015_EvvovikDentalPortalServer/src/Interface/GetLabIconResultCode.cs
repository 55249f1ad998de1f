namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    /// <remarks>
    /// This enum can also be found in the client assemblies.
    /// If changes are made here they must also be applied there.
    /// </remarks>
    [DataContract]
    public enum GetLabIconResultCode
    {
        /// <summary>
        /// Members here are Pascal case, unlike most sibling enums, and the names are what appear
        /// in the serialized contract.
        /// </summary>
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetLabIconSuccessful = 1,

        /// <summary>
        /// Distinct from NoLabIconConfigured, which is code 5; clients can tell a missing file from
        /// a lab without any icon.
        /// </summary>
        [EnumMember]
        IconNotFound = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        /// <summary>
        /// Added after the permission code, so its value follows on at 5.
        /// </summary>
        [EnumMember]
        NoLabIconConfigured = 5,

    }
}
