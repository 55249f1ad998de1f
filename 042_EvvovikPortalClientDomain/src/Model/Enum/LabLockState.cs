/*
 * Lab lock states with implicit values 0 to 3; Pending is the default.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum LabLockState
    {
        Pending,
        Activated,
        Deactivated,
        Accepted,
    }
}
