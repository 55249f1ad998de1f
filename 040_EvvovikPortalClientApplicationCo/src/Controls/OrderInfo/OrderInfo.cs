using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderInfo
{
    /// <summary>
    /// Class for the OrderInfo Control
    /// </summary>
    public class OrderInfo : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="OrderInfo"/> class.
        /// </summary>
        static OrderInfo()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrderInfo), new FrameworkPropertyMetadata(typeof(OrderInfo)));
        }
    }
}
