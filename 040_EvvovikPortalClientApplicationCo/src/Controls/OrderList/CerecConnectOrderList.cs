/*
 * Declares a lookless WPF control with no members of its own, whose visuals come entirely from a
 * theme style keyed by its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderList
{
    public class CerecConnectOrderList : Control
    {
        static CerecConnectOrderList()
        {
            // Makes WPF look up this type's own default style instead of Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CerecConnectOrderList), new FrameworkPropertyMetadata(typeof(CerecConnectOrderList)));
        }
    }
}
