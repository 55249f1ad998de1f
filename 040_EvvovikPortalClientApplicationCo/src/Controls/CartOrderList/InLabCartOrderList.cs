/*
 * Declares a lookless WPF control with no members of its own, whose visuals come entirely from a
 * theme style keyed by its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CartOrderList
{
    public class InLabCartOrderList : Control
    {
        static InLabCartOrderList()
        {
            // Points WPF's default style lookup at this type rather than at the base Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InLabCartOrderList), new FrameworkPropertyMetadata(typeof(InLabCartOrderList)));
        }
    }
}
