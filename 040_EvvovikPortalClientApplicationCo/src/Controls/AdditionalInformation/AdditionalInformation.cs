/*
 * Content control with no logic of its own; its static constructor makes WPF look up its default
 * style by this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AdditionalInformation
{
    public class AdditionalInformation : ContentControl
    {
        #region Static region
        static AdditionalInformation()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdditionalInformation), new FrameworkPropertyMetadata(typeof(AdditionalInformation)));
        }
        #endregion
    }
}
