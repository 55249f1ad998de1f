/*
 * Templated control with no logic of its own. Overriding the default style key makes WPF look up
 * its template by the AcceptOrder type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AcceptOrder
{
    public class AcceptOrder : Control
    {
        static AcceptOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AcceptOrder),
                       new FrameworkPropertyMetadata(typeof(AcceptOrder)));
        }
    }
}
