namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    /// <remarks>
    /// This enum can also be found in the client assemblies.
    /// If changes are made here they must also be applied there.
    /// (Client assemblies are not allowed to have this enum as dependency)
    /// </remarks>
    [DataContract]
    public enum GetLabResultCode
    {
        /// <summary>
        /// Unhandled exception(s) that caused the service call to fail.
        /// </summary>
        [EnumMember]
        unknownError = -1,

        /// <summary>
        /// The outcome is still unknown. This is the initial result code.
        /// </summary>
        [EnumMember]
        unknown = 0,

        /// <summary>
        /// The Lab was successfully retrieved.
        /// </summary>
        [EnumMember]
        GetLabSuccessful = 1,

        /// <summary>
        /// Failed to retrieve the Lab.
        /// </summary>
        [EnumMember]
        GetLabFailed = 2,

        /// <summary>
        /// The session is not known or has expired.
        /// </summary>
        [EnumMember]
        InvalidSession = 3,

        /// <summary>
        /// The Lab ID is not known or invalid.
        /// </summary>
        [EnumMember]
        InvalidLabId = 4,

        /// <summary>
        /// The session is not allowed to perform the requested operation.
        /// </summary>
        [EnumMember]
        InsufficientPermission = 5,
    }
}
