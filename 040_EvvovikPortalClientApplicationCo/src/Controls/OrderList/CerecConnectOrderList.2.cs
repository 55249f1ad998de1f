/*
 * Templated control with no logic of its own. The static constructor keys its default style to its
 * own type, so its look comes from the CerecConnectOrderList style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderList
{
    public class CerecConnectOrderList : Control
    {
        static CerecConnectOrderList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CerecConnectOrderList),
                       new FrameworkPropertyMetadata(typeof(CerecConnectOrderList)));
        }
    }
}
