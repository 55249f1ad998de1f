/*
 * Control with an empty public constructor; its static constructor makes WPF look up its default
 * style by this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatEdit
{
    public class ChatEdit : Control
    {
        public ChatEdit()
        {
        }

        #region Static region
        static ChatEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatEdit), new FrameworkPropertyMetadata(typeof(ChatEdit)));
        }
        #endregion
    }
}
