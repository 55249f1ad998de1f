/*
 * Control with no logic of its own; its static constructor makes WPF look up its default style by
 * this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AdditionalFiles
{
    public class AdditionalFiles : Control
    {
        #region Static region
        static AdditionalFiles()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdditionalFiles), new FrameworkPropertyMetadata(typeof(AdditionalFiles)));
        }
        #endregion
    }
}
