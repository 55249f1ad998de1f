namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines result codes for call GetDentist
    /// </summary>
    public enum GetDentistResultCode
    {
        /// <summary>
        /// unknown (0) is what a fresh GetDentistResult holds. unknownError is the separate value
        /// -1.
        /// </summary>
        unknownError = -1,
        unknown = 0,
        GetDentistSuccessful = 1,
        GetDentistFailed = 2,
        InvalidSession = 3,
        InvalidDentistId = 4,
        InsufficientPermission = 5
    }
}
