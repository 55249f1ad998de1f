/*
 * Comparison operators numbered 0 to 5, with Equal (0) as the default.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum Operator
    {
        Equal = 0,
        LessThan = 1,
        LessThanOrEqual = 2,
        GreaterThan = 3,
        GreaterThanOrEqual = 4,
        Like = 5,
    }
}
