using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ViewWorkticket
{
    /// <summary>
    /// Class for the ViewWorkticket Control
    /// </summary>
    public class ViewWorkticket : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="ViewWorkticket"/> class.
        /// </summary>
        static ViewWorkticket()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ViewWorkticket), new FrameworkPropertyMetadata(typeof(ViewWorkticket)));
        }
    }
}
