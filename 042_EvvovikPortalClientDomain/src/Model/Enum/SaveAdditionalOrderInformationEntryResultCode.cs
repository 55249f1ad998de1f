/*
 * Outcome codes for saving an additional order information entry, valued -1 to 4, with Unknown (0)
 * as the default.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SaveAdditionalOrderInformationEntryResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        SaveAdditionalOrderInformationEntrySuccessful = 1,
        SaveAdditionalOrderInformationEntryFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
