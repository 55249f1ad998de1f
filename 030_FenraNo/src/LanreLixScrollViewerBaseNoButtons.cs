using System.Windows;
using System.Windows.Controls;

namespace FenraNo
{
    /// <summary>
    /// ScrollViewer ohne Buttons, damit kann bis an den Rand gescrollt werden
    /// </summary>
    public class LanreLixScrollViewerBaseNoButtons : LanreLixScrollViewerBase
    {
        #region CTORS
        static LanreLixScrollViewerBaseNoButtons()
        {
            // Each viewer variant registers its own default style key, so the theme has to provide
            // a style keyed to this exact type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewerBaseNoButtons), new FrameworkPropertyMetadata(typeof(LanreLixScrollViewerBaseNoButtons)));
        }
        #endregion
    }
}
