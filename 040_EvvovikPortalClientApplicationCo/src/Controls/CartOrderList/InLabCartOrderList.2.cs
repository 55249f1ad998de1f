/*
 * Templated control with no members. The static constructor keys its default style by type, so the
 * InLabCartOrderList style defines its appearance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CartOrderList
{
    public class InLabCartOrderList : Control
    {
        static InLabCartOrderList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InLabCartOrderList),
                       new FrameworkPropertyMetadata(typeof(InLabCartOrderList)));
        }
    }
}
