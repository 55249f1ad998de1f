/*
 * Templated content control whose static constructor points the default style key at its own type,
 * so WPF applies the AcceptOrDeclineOrder style from theme resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AcceptOrDeclineOrder
{
    public class AcceptOrDeclineOrder : ContentControl
    {
        static AcceptOrDeclineOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AcceptOrDeclineOrder),
                       new FrameworkPropertyMetadata(typeof(AcceptOrDeclineOrder)));
        }
    }
}
