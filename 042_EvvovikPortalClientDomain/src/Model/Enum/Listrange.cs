/*
 * Time ranges for lists; all is 0 and the default, and TwelveMonths is 4.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum Listrange
    {
        all,
        ThirtyDays,
        ThreeMonths,
        SixMonths,
        TwelveMonths,
    }
}
