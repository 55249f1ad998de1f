/*
 * Declares a Control whose visuals come only from a theme style keyed to this type, not from code.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.SubmittedOrderList
{
    public class InLabCerecViewSubmittedOrderList : Control
    {
        static InLabCerecViewSubmittedOrderList()
        {
            // Runs once per type, before any instance exists, so every instance picks up the same
            // type-keyed default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InLabCerecViewSubmittedOrderList), new FrameworkPropertyMetadata(typeof(InLabCerecViewSubmittedOrderList)));
        }
    }
}
