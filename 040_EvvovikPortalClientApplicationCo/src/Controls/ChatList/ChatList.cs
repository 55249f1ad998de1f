/*
 * Control that exposes three command properties for its style and template to bind to and holds no
 * other logic. Its static constructor makes WPF look up its default style by this type. Nothing in
 * this class invokes these commands. Unset commands stay null.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatList
{
    public class ChatList : Control
    {
        #region Static region
        /// <summary>
        /// Regular dependency property registered for ChatList with a default of null; it is
        /// separate from the property of the same name on ChatHistory.
        /// </summary>
        public static readonly DependencyProperty ShowChatCommandProperty = DependencyProperty.Register("ShowChatCommand", typeof(ICommand), typeof(ChatList), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to null; nothing in this class calls CanExecute or Execute on it.
        /// </summary>
        public static readonly DependencyProperty DeleteChatCommandProperty = DependencyProperty.Register("DeleteChatCommand", typeof(ICommand), typeof(ChatList), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to null, like the other two commands.
        /// </summary>
        public static readonly DependencyProperty LoadingRowCommandProperty = DependencyProperty.Register("LoadingRowCommand", typeof(ICommand), typeof(ChatList), new PropertyMetadata(null));

        static ChatList()
        {
            // Without this override, ChatList would take the default style of its base Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatList), new FrameworkPropertyMetadata(typeof(ChatList)));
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

        #region DeleteChatCommand
        //------------------------------------------------------
        //
        //  DeleteChatCommand
        //
        //------------------------------------------------------

        /// <summary>
        /// Gets or sets DeleteChatCommand property.
        /// </summary>
        public ICommand DeleteChatCommand
        {
            // It only reads and writes DeleteChatCommandProperty.
            get { return (ICommand)GetValue(DeleteChatCommandProperty); }
            set { SetValue(DeleteChatCommandProperty, value); }
        }
        #endregion

        #region LoadingRowCommand
        //------------------------------------------------------
        //
        //  LoadingRowCommand
        //
        //------------------------------------------------------

        /// <summary>
        /// Gets or sets LoadingRowCommand property.
        /// </summary>
        public ICommand LoadingRowCommand
        {
            // It only reads and writes LoadingRowCommandProperty.
            get { return (ICommand)GetValue(LoadingRowCommandProperty); }
            set { SetValue(LoadingRowCommandProperty, value); }
        }
        #endregion
        #endregion
    }
}
