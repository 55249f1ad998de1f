using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.SubmitCart
{
    /// <summary>
    /// Interaction logic for SubmitCart
    /// </summary>
    public class SubmitCart : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="SubmitCart"/> class.
        /// </summary>
        static SubmitCart()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SubmitCart), new FrameworkPropertyMetadata(typeof(SubmitCart)));
        }
    }
}
