/*
 * Declares a templated Control with no members of its own, so its whole appearance comes from a
 * theme style keyed to this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.SubmittedOrderList
{
    public class CerecConnectSubmittedOrderList : Control
    {
        static CerecConnectSubmittedOrderList()
        {
            // Without this override, WPF would look up the base Control's style and ignore any
            // template defined for this class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CerecConnectSubmittedOrderList), new FrameworkPropertyMetadata(typeof(CerecConnectSubmittedOrderList)));
        }
    }
}
