using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatOverviewHeader
{
    /// <summary>
    /// Class for the ChatOverviewHeader Control
    /// </summary>
    public class ChatOverviewHeader : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="ChatOverviewHeader"/> class.
        /// </summary>
        static ChatOverviewHeader()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatOverviewHeader), new FrameworkPropertyMetadata(typeof(ChatOverviewHeader)));
        }
    }
}
