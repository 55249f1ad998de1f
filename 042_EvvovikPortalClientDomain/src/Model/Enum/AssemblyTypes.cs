/*
 * Three assembly kinds, numbered implicitly 0, 1 and 2.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum AssemblyTypes
    {
        Assembly,
        Resource,
        SysResource
    }
}
