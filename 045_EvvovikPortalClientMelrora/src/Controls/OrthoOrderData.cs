/*
 * Declares a content control whose default look comes from a theme style keyed on its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.Melrora.Controls
{
    public class OrthoOrderData : ContentControl
    {
        static OrthoOrderData()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrthoOrderData), new FrameworkPropertyMetadata(typeof(OrthoOrderData)));
        }
    }
}
