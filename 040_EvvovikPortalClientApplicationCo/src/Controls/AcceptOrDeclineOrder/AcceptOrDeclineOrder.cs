/*
 * Content control with no logic of its own; its static constructor makes WPF look up its default
 * style by this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AcceptOrDeclineOrder
{
    public class AcceptOrDeclineOrder : ContentControl
    {
        #region Static region
        static AcceptOrDeclineOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AcceptOrDeclineOrder), new FrameworkPropertyMetadata(typeof(AcceptOrDeclineOrder)));
        }
        #endregion
    }
}
