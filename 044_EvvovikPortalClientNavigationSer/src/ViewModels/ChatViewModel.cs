/*
 * Holds a Chat for display and derives a tooltip from whether the user has already seen that chat.
 * Chat is stored in a WPF dependency property registered on ChatViewModel. ChatStateTooltipp is a
 * plain field-backed property whose setter raises no change notification. The tooltip text is the
 * chat-state resource string for unseen chats and empty for seen ones.
 */
namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;
    using System;
    using System.Windows;
    using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

    public class ChatViewModel : ViewModelBase
    {
        #region Properties

        private string chatStateTooltipp;

        public string ChatStateTooltipp
        {
            get { return this.chatStateTooltipp; }
            set { this.chatStateTooltipp = value; }
        }

        public static DependencyProperty ChatProperty = DependencyProperty.Register("Chat", typeof(Chat), typeof(ChatViewModel));

        public Chat Chat
        {
            get { return (Chat)this.GetValue(ChatProperty); }
            set { this.SetValue(ChatProperty, value); }
        }

        #endregion

        #region Constructor

        public ChatViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler) : base(runtimeData, messageHandler)
        {
        }

        #endregion

        #region Methods

        #region public

        public void InitWithChat(Chat chat, Guid currentUserUid)
        {
            this.Chat = chat;

            // Chat must be non-null here, or reading UserHasSeenChat throws a
            // NullReferenceException.
            if (!this.Chat.UserHasSeenChat)
            {
                this.ChatStateTooltipp = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ChatStateColumnTooltip);
            }
            else
            {
                this.ChatStateTooltipp = string.Empty;
            };
        }

        /// <summary>
        /// Recomputes the tooltip from the current Chat using the same rule as InitWithChat, so
        /// InitWithChat must have set Chat first.
        /// </summary>
        public void SetFlatIcons()
        {
            if (!this.Chat.UserHasSeenChat)
            {
                this.ChatStateTooltipp = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ChatStateColumnTooltip);
            }
            else
            {
                this.ChatStateTooltipp = string.Empty;
            }
        }

        #endregion

        #endregion
    }
}
