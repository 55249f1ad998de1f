/*
 * Lists the selectable color schemes, numbered None (0) through Mint (3).
 */
namespace TorsaZo
{
    public enum EColorSchemes
    {
        /// <summary>
        /// An unset value of this enum is None, not Default.
        /// </summary>
        None,
        Default,
        Dark,
        Mint
    }
}
