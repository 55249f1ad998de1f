/*
 * Declares a WPF content control with no members of its own, which shows its Content through a
 * theme style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CheckOrder
{
    public class OrthoCheckOrder : ContentControl
    {
        static OrthoCheckOrder()
        {
            // If this line is removed, the inherited ContentControl style would apply instead.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrthoCheckOrder), new FrameworkPropertyMetadata(typeof(OrthoCheckOrder)));
        }
    }
}
