/*
 * Presence states with explicit values; Offline is 0 and therefore the default.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum OnlineStates
    {
        Unknown = -2,
        Online = -1,
        Offline = 0,
        Available = 1,
        Busy = 2,
    }
}
