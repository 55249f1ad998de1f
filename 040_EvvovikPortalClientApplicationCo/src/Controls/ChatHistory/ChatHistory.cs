/*
 * Control that exposes two command properties for its style and template to bind to and holds no
 * other logic. Its static constructor makes WPF look up its default style by this type. Nothing in
 * this class invokes either command.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatHistory
{
    public class ChatHistory : Control
    {
        #region Static region
        /// <summary>
        /// Regular dependency property, registered for ChatHistory rather than as an attached
        /// property, with a default of null.
        /// </summary>
        public static readonly DependencyProperty ShowChatCommandProperty = DependencyProperty.Register("ShowChatCommand", typeof(ICommand), typeof(ChatHistory), new PropertyMetadata(null));

        /// <summary>
        /// Also defaults to null; a template that binds to it gets null until a command is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty LoadingRowCommandProperty = DependencyProperty.Register("LoadingRowCommand", typeof(ICommand), typeof(ChatHistory), new PropertyMetadata(null));

        static ChatHistory()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatHistory), new FrameworkPropertyMetadata(typeof(ChatHistory)));
        }
        #endregion

        #region Properties

        #region ShowChatCommand
        //------------------------------------------------------
        //
        //  ShowChatCommand
        //
        //------------------------------------------------------

        /// <summary>
        /// Gets or sets ShowChatCommand property.
        /// </summary>
        public ICommand ShowChatCommand
        {
            // XAML bindings set the dependency property directly and skip this wrapper, so logic
            // added here would not run for them.
            get { return (ICommand)GetValue(ShowChatCommandProperty); }
            set { SetValue(ShowChatCommandProperty, value); }
        }
        #endregion

        #region LoadingRowCommand
        /// <summary>
        /// Gets or sets LoadingRowCommand property.
        /// </summary>
        public ICommand LoadingRowCommand
        {
            // Like ShowChatCommand, it only reads and writes the dependency property.
            get { return (ICommand)GetValue(LoadingRowCommandProperty); }
            set { SetValue(LoadingRowCommandProperty, value); }
        }
        #endregion
        #endregion
    }
}
