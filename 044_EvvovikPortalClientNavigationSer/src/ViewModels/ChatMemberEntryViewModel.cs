/*
 * Holds one chat member for display: the messaging user and two Skype-related flags. All three are
 * stored as WPF dependency properties, so bindings are notified of changes. The constructor only
 * passes its services to the chat view model base. The properties are filled in by whoever creates
 * the entry.
 */
using System.Windows;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ChatMemberEntryViewModel : ChatViewModelBase, IChatMemberEntryViewModel
    {
        #region DependencyProperties

        public static readonly DependencyProperty UserProperty = DependencyProperty.Register("User", typeof(MessagingUser), typeof(ChatMemberEntryViewModel), new PropertyMetadata((PropertyChangedCallback)null));
        
        /// <summary>
        /// Both flags start as true until a caller sets them.
        /// </summary>
        public static readonly DependencyProperty SkypeVisibleProperty = DependencyProperty.Register("SkypeVisible", typeof(bool), typeof(ChatMemberEntryViewModel), new PropertyMetadata(true));
        public static readonly DependencyProperty UserCanSkypeProperty = DependencyProperty.Register("UserCanSkype", typeof(bool), typeof(ChatMembersViewModel), new PropertyMetadata(true));
 
        #endregion
        #region Properties

        public MessagingUser User
        {
            get { return (MessagingUser)this.GetValue(UserProperty); }
            set { this.SetValue(UserProperty, value); }
        }

        
        
        public bool SkypeVisible
        {
            get { return (bool)this.GetValue(SkypeVisibleProperty); }
            set { this.SetValue(SkypeVisibleProperty, value); }
        }

        public bool UserCanSkype
        {
            get { return (bool)this.GetValue(UserCanSkypeProperty); }
            set
            {
                this.SetValue(UserCanSkypeProperty, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The parameter order is the reverse of the base constructor, which takes runtime data
        /// first.
        /// </summary>
        public ChatMemberEntryViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData) : base(runtimeData, messageHandler)
        {
        }
        #endregion

    }
}
