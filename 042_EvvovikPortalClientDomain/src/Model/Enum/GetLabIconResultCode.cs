namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines result codes for call GetLabIcon
    /// </summary>
    public enum GetLabIconResultCode
    {
        /// <summary>
        /// These numbers differ from GetLabResultCode: here InsufficientPermission is 4.
        /// </summary>
        UnknownError = -1,
        Unknown = 0,
        GetLabIconSuccessful = 1,
        IconNotFound = 2,
        InvalidSession = 3,
        InsufficientPermission = 4
    }
}
