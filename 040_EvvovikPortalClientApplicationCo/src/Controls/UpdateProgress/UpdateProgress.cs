using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.UpdateProgress
{
    /// <summary>
    /// Class for the UpdateProgress Control
    /// </summary>
    public class UpdateProgress : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="UpdateProgress"/> class.
        /// </summary>
        static UpdateProgress()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UpdateProgress), new FrameworkPropertyMetadata(typeof(UpdateProgress)));
        }
    }
}
