/*
 * Logic-free templated control. Setting its default style key to its own type makes WPF pick the
 * CerecConnectCartOrderList style from theme resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CartOrderList
{
    public class CerecConnectCartOrderList : Control
    {
        

        static CerecConnectCartOrderList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CerecConnectCartOrderList),
                       new FrameworkPropertyMetadata(typeof(CerecConnectCartOrderList)));
        }
    }
}
