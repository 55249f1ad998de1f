using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Implements view model for members in chat
    /// </summary>
    public class ChatMemberEntryViewModel : ChatViewModelBase, IChatMemberEntryViewModel
    {
        /// <summary>
        /// Identifies the <see cref="User"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UserProperty =
            DependencyProperty.Register("User", typeof(MessagingUser), typeof(ChatMemberEntryViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="SkypeVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SkypeVisibleProperty =
            DependencyProperty.Register("SkypeVisible", typeof(bool), typeof(ChatMemberEntryViewModel), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="UserCanSkype"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UserCanSkypeProperty =
            DependencyProperty.Register("UserCanSkype", typeof(bool), typeof(ChatMembersViewModel), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public MessagingUser User
        {
            get => (MessagingUser)GetValue(UserProperty);
            set => SetValue(UserProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether Skype is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if Skype is visible; otherwise, <c>false</c>.
        /// </value>
        public bool SkypeVisible
        {
            get => (bool)GetValue(SkypeVisibleProperty);
            set => SetValue(SkypeVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the user can start a skype call to another member
        /// </summary>
        public bool UserCanSkype
        {
            get => (bool)GetValue(UserCanSkypeProperty);
            set => SetValue(UserCanSkypeProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ChatMemberEntryViewModel" /> class.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="runtimeData">The runtime data.</param>
        public ChatMemberEntryViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData) : base(runtimeData, messageHandler)
        {
        }
    }
}
