/*
 * Templated control without members. Overriding its default style key makes WPF apply the
 * InLabOrderList style from theme resources as its template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderList
{
    public class InLabOrderList : Control
    {
        

        static InLabOrderList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InLabOrderList),
                       new FrameworkPropertyMetadata(typeof(InLabOrderList)));

        }
    }
}
