namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines result codes for call GetLab
    /// </summary>
    public enum GetLabResultCode
    {
        /// <summary>
        /// unknown (0) is the status of a fresh GetLabResult. unknownError is -1.
        /// </summary>
        unknownError = -1,
        unknown = 0,
        GetLabSuccessful = 1,
        GetLabFailed = 2,
        InvalidSession = 3,
        InvalidLabId = 4,
        InsufficientPermission = 5
    }
}
