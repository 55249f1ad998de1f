/*
 * Sort orders; ascending is 0 and therefore the default.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SortDirection
    {
        ascending,
        descending,
    }
}
