using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatNotifications
{
    /// <summary>
    /// Class for the ChatNotifications control
    /// </summary>
    public class ChatNotifications : Control
    {
        /// <summary>
        /// Dependency property for the ShowChatCommand
        /// </summary>
        public static readonly DependencyProperty ShowChatCommandProperty = DependencyProperty.Register("ShowChatCommand", typeof(ICommand), typeof(ChatNotifications));

        /// <summary>
        /// Dependency property for the LoadingRowCommand
        /// </summary>
        public static readonly DependencyProperty LoadingRowCommandProperty = DependencyProperty.Register("LoadingRowCommand", typeof(ICommand), typeof(ChatNotifications), new PropertyMetadata(null));

        /// <summary>
        /// Initializes static members of the <see cref="ChatNotifications"/> class.
        /// </summary>
        static ChatNotifications()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatNotifications), new FrameworkPropertyMetadata(typeof(ChatNotifications)));
        }

        /// <summary>
        /// Gets or sets the ShowChatCommand
        /// </summary>
        public ICommand ShowChatCommand
        {
            get
            {
                // Both commands default to null. The explicit null metadata on LoadingRowCommand
                // gives the same default ShowChatCommand gets without metadata.
                return (ICommand)GetValue(ShowChatCommandProperty);
            }

            set
            {
                SetValue(ShowChatCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the LoadingRowCommand
        /// </summary>
        public ICommand LoadingRowCommand
        {
            get
            {
                return (ICommand)GetValue(LoadingRowCommandProperty);
            }

            set
            {
                SetValue(LoadingRowCommandProperty, value);
            }
        }
    }
}
