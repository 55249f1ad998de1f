using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.RestorationDataSidePanel
{
    /// <summary>
    /// Class for the RestorationDataSidePanel Control
    /// </summary>
    public class RestorationDataSidePanel : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="RestorationDataSidePanel"/> class.
        /// </summary>
        static RestorationDataSidePanel()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RestorationDataSidePanel), new FrameworkPropertyMetadata(typeof(RestorationDataSidePanel)));
        }
    }
}
