/*
 * Declares a Control with no logic of its own, whose appearance comes from a theme style keyed to
 * this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.SubmittedOrderList
{
    public class InLabSubmittedOrderList : Control
    {
        static InLabSubmittedOrderList()
        {
            // The key must be this exact type; a subclass would still use this style unless it
            // overrides the key again.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InLabSubmittedOrderList), new FrameworkPropertyMetadata(typeof(InLabSubmittedOrderList)));
        }
    }
}
