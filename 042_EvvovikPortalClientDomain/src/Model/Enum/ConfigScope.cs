/*
 * Scope of a configuration value; the analytics settings are stored under User.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum ConfigScope
    {
        System = 0,
        User = 1
    }
}
