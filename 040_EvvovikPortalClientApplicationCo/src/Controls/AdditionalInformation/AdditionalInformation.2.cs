/*
 * Content control that hosts one piece of content. Its default style key override makes WPF use
 * the style keyed by AdditionalInformation.
 */
using System.Windows;
using System.Windows.Controls;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AdditionalInformation
{

    public class AdditionalInformation : ContentControl
    {
        static AdditionalInformation()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdditionalInformation),
                       new FrameworkPropertyMetadata(typeof(AdditionalInformation)));
        }
    }
}
