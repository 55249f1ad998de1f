/*
 * Declares a lookless WPF control with no members of its own, whose visuals come entirely from a
 * type-keyed theme style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderList
{
    public class InLabOrderList : Control
    {
        static InLabOrderList()
        {
            // Makes WPF look up the default style keyed by this type instead of the base Control
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InLabOrderList), new FrameworkPropertyMetadata(typeof(InLabOrderList)));
        }
    }
}
