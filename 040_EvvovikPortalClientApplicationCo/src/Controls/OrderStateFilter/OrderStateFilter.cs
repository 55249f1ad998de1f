using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderStateFilter
{
    /// <summary>
    /// Class for the OrderStateFilter Control
    /// </summary>
    public class OrderStateFilter : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="OrderStateFilter"/> class.
        /// </summary>
        static OrderStateFilter()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrderStateFilter), new FrameworkPropertyMetadata(typeof(OrderStateFilter)));
        }
    }
}
