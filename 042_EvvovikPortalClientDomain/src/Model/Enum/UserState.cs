/*
 * Account states: Activated is 0, so an unset value reads as Activated.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UserState
    {
        Activated = 0,
        Disabled = 1,
    }
}
