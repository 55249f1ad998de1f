/*
 * Content control with no logic of its own; its static constructor makes WPF look up its default
 * style by this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CheckOrder
{
    public class CheckOrder : ContentControl
    {
        #region Static region
        static CheckOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckOrder), new FrameworkPropertyMetadata(typeof(CheckOrder)));
        }
        #endregion
    }
}
