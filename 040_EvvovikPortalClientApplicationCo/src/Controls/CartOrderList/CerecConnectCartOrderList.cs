/*
 * Declares a lookless WPF control with no members of its own, whose whole appearance comes from a
 * theme style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CartOrderList
{
    public class CerecConnectCartOrderList : Control
    {
        static CerecConnectCartOrderList()
        {
            // Without this override, WPF would apply the base Control style instead of one keyed
            // to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CerecConnectCartOrderList), new FrameworkPropertyMetadata(typeof(CerecConnectCartOrderList)));
        }
    }
}
