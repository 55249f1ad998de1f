/*
 * Material choice for an InfiniDent model; none, with value 0, is its only member.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum InfiniDentModelMaterial
    {
        none,
    }
}
