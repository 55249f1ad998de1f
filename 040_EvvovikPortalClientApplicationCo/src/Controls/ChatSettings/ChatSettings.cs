using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatSettings
{
    /// <summary>
    /// Class for the ChatSettings Control
    /// </summary>
    public class ChatSettings : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="ChatSettings"/> class.
        /// </summary>
        static ChatSettings()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatSettings), new FrameworkPropertyMetadata(typeof(ChatSettings)));
        }
    }
}
