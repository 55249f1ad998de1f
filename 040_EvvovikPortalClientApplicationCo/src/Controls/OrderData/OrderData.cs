/*
 * Declares a ContentControl that takes its default look from a theme style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderData
{
    public class OrderData : ContentControl
    {
        static OrderData()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrderData), new FrameworkPropertyMetadata(typeof(OrderData)));
        }
    }
}
