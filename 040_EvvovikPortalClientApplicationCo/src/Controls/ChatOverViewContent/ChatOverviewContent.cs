using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatOverViewContent
{
    /// <summary>
    /// Class for the ChatOverviewContent Control
    /// </summary>
    public class ChatOverviewContent : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="ChatOverviewContent"/> class.
        /// </summary>
        static ChatOverviewContent()
        {
            // The commands are registered before the style key override, and the fields have no
            // initializers. No metadata is given, so each command defaults to null and binds
            // one-way unless the binding says otherwise. Each command backs one navigation button
            // in the template.
            ChatListCommandProperty = DependencyProperty.Register("ChatListCommand", typeof(ICommand), typeof(ChatOverviewContent));
            HistoryCommandProperty = DependencyProperty.Register("HistoryCommand", typeof(ICommand), typeof(ChatOverviewContent));
            NotificationsCommandProperty = DependencyProperty.Register("NotificationsCommand", typeof(ICommand), typeof(ChatOverviewContent));
            SettingsCommandProperty = DependencyProperty.Register("SettingsCommand", typeof(ICommand), typeof(ChatOverviewContent));
            // Tells WPF to look up this type's own default style, so the navigation template
            // applies instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatOverviewContent), new FrameworkPropertyMetadata(typeof(ChatOverviewContent)));
        }

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the <see cref="System.Windows.Input.ICommand"/> which should be executed if user hits the ChatList-Button in navigation.
        /// </summary>
        public static readonly DependencyProperty ChatListCommandProperty;

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the <see cref="System.Windows.Input.ICommand"/> which should be executed if user hits the History-Button in navigation.
        /// </summary>
        public static readonly DependencyProperty HistoryCommandProperty;

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the <see cref="System.Windows.Input.ICommand"/> which should be executed if user hits the Notifications-Button in navigation.
        /// </summary>
        public static readonly DependencyProperty NotificationsCommandProperty;

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the <see cref="System.Windows.Input.ICommand"/> which should be executed if user hits the Settings-Button in navigation.
        /// </summary>
        public static readonly DependencyProperty SettingsCommandProperty;

        /// <summary>
        /// Gets or Sets the command for ChatList-Button pressed in navigation.
        /// </summary>
        public ICommand ChatListCommand
        {
            get
            {
                return (ICommand)this.GetValue(ChatListCommandProperty);
            }

            set
            {
                this.SetValue(ChatListCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or Sets the command for History-Button pressed in navigation.
        /// </summary>
        public ICommand HistoryCommand
        {
            get
            {
                return (ICommand)this.GetValue(HistoryCommandProperty);
            }

            set
            {
                this.SetValue(HistoryCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or Sets the command for Notifications-Button pressed in navigation.
        /// </summary>
        public ICommand NotificationsCommand
        {
            get
            {
                return (ICommand)this.GetValue(NotificationsCommandProperty);
            }

            set
            {
                this.SetValue(NotificationsCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or Sets the command for Settings-Button pressed in navigation.
        /// </summary>
        public ICommand SettingsCommand
        {
            get
            {
                return (ICommand)this.GetValue(SettingsCommandProperty);
            }

            set
            {
                this.SetValue(SettingsCommandProperty, value);
            }
        }
    }
}
