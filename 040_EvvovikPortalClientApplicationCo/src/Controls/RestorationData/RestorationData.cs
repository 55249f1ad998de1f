using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.RestorationData
{
    /// <summary>
    /// Interaction class for RestorationData
    /// </summary>
    public class RestorationData : ContentControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="RestorationData"/> class.
        /// </summary>
        static RestorationData()
        {
            // Tells WPF to look up this type's own default style, so the theme template presents
            // Content.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RestorationData), new FrameworkPropertyMetadata(typeof(RestorationData)));
        }
    }
}
