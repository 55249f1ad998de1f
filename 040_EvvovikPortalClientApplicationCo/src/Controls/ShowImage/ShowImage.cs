using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ShowImage
{
    /// <summary>
    /// Class for the ShowImage Control
    /// </summary>
    public class ShowImage : ContentControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="ShowImage"/> class.
        /// </summary>
        static ShowImage()
        {
            // Tells WPF to look up this type's own default style, so the theme template presents
            // Content.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ShowImage), new FrameworkPropertyMetadata(typeof(ShowImage)));
        }
    }
}
