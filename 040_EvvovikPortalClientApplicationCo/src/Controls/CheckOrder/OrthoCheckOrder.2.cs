/*
 * Content control without behaviour. Its overridden default style key makes WPF look up the
 * OrthoCheckOrder style for its template.
 */
using System.Windows;
using System.Windows.Controls;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CheckOrder
{

    public class OrthoCheckOrder : ContentControl
    {
        static OrthoCheckOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrthoCheckOrder),
                       new FrameworkPropertyMetadata(typeof(OrthoCheckOrder)));
        }
    }
}
