/*
 * Numbers the kinds of tooth restoration from None at 0 to FrameworkPontic at 13. The explicit
 * values keep each name's integer fixed if members are reordered.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the restoration type of a tooth
    /// </summary>
    public enum ToothRestorationType
    {
        None = 0,
        Preparation = 1,
        Crown = 2,
        Abutment = 3,
        Inlay = 4,
        Multilayer = 5,
        Veneer = 6,
        CrownAbutment = 7,
        Missing = 8,
        Pontic = 9,
        Telescope = 10,
        Framework = 11,
        DottetLine = 12,
        FrameworkPontic = 13
    }
}
