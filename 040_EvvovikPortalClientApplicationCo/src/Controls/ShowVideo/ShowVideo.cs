using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ShowVideo
{
    /// <summary>
    /// Class for the ShowVideo Control
    /// </summary>
    public class ShowVideo : ContentControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="ShowVideo"/> class.
        /// </summary>
        static ShowVideo()
        {
            // Tells WPF to look up this type's own default style, so the theme template presents
            // Content instead of the plain ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ShowVideo), new FrameworkPropertyMetadata(typeof(ShowVideo)));
        }
    }
}
