/*
 * Control with no logic of its own; its static constructor makes WPF look up its default style by
 * this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AcceptOrder
{
    public class AcceptOrder : Control
    {
        #region Static region
        static AcceptOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AcceptOrder), new FrameworkPropertyMetadata(typeof(AcceptOrder)));
        }
        #endregion
    }
}
