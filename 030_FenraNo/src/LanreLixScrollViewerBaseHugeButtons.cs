/*
 * Scroll viewer variant that differs from its base only in having its own default style key and
 * its own default padding.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenraNo
{
    /// <summary>
    /// ScrollViewer mit großen Scrollbuttons.
    /// </summary>
    public class LanreLixScrollViewerBaseHugeButtons : LanreLixScrollViewerBase
    {
        static LanreLixScrollViewerBaseHugeButtons()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewerBaseHugeButtons), new FrameworkPropertyMetadata(typeof(LanreLixScrollViewerBaseHugeButtons)));
            // Default padding is 1 at the top and -1 at the bottom. A local or style value still
            // overrides it.
            PaddingProperty.OverrideMetadata(typeof(LanreLixScrollViewerBaseHugeButtons), new FrameworkPropertyMetadata(new Thickness(0, 1, 0, -1)));
        }
    }
}
