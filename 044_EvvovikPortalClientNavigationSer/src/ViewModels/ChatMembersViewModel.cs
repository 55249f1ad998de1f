/*
 * Shows a chat's members split into two lists: people from other companies and people from the
 * logged-in user's own company, the latter sorted by nickname. Initialize must run first. It
 * stores the chat and its calling view, wraps each member in an entry view model and sets the
 * title to the member count. BackCommand passes the chat's connected order id and the stored view
 * to the ShowChatEdit delegate. SkypeCommand passes a name to the Skype helper. RefreshOnlineState
 * updates matching users in both lists in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	public class ChatMembersViewModel : ChatViewModelBase, IChatMembersViewModel
	{
		private Chat currentChat;
		private readonly ISkypeHelper skypeHelper;
		private ICommand backCommand;
		private ICommand skypeCommand;
		private ChatViews currentMainView;
		/// <summary>
		/// The default list in the metadata is one instance for every view model until Initialize
		/// assigns new lists, so RefreshOnlineState before Initialize only walks an empty list.
		/// </summary>
		public static readonly DependencyProperty PartnerMembersProperty = DependencyProperty.Register("PartnerMembers", typeof(List<ChatMemberEntryViewModel>), typeof(ChatMembersViewModel), new PropertyMetadata(new List<ChatMemberEntryViewModel>()));
		public static readonly DependencyProperty CurrentCompanyMembersProperty = DependencyProperty.Register("CurrentCompanyMembers", typeof(List<ChatMemberEntryViewModel>), typeof(ChatMembersViewModel), new PropertyMetadata(new List<ChatMemberEntryViewModel>()));

		public Func<Guid, ChatViews, System.Threading.Tasks.Task> ShowChatEdit { get; set; }

		public ICommand BackCommand => backCommand ?? (backCommand = new RelayCommand(BackToChatEdit));
		public ICommand SkypeCommand => skypeCommand ?? (skypeCommand = new RelayCommand(OpenSkype));

		public List<ChatMemberEntryViewModel> PartnerMembers
		{
			get => (List<ChatMemberEntryViewModel>)GetValue(PartnerMembersProperty);
			set => SetValue(PartnerMembersProperty, value);
		}

		public List<ChatMemberEntryViewModel> CurrentCompanyMembers
		{
			get => (List<ChatMemberEntryViewModel>)GetValue(CurrentCompanyMembersProperty);
			set => SetValue(CurrentCompanyMembersProperty, value);
		}

		public ChatMembersViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData, ISkypeHelper skypeHelper)
			: base(runtimeData, messageHandler)
		{
			this.skypeHelper = skypeHelper;
		}

		/// <summary>
		/// The Skype button is hidden for the logged-in user's own entry. Calling is enabled only
		/// when the member has a non-empty Skype name.
		/// </summary>
		protected ChatMemberEntryViewModel getChatMemberEntryViewModel(MessagingUser user)
		{
			return new ChatMemberEntryViewModel(messageHandler, runtimeData)
			{
				User = user,
				SkypeVisible = user.Uid != runtimeData.User.Uid,
				UserCanSkype = !string.IsNullOrEmpty(user.Skypename)
			};
		}

		/// <summary>
		/// The command parameter is ignored. Nothing happens before Initialize has set the chat, or
		/// when no ShowChatEdit delegate is assigned.
		/// </summary>
		public void BackToChatEdit(object order)
		{
			if (currentChat != null)	
				ShowChatEdit?.Invoke(currentChat.ConnectedOrder.Uid, currentMainView);
		}

		/// <summary>
		/// A non-string parameter becomes null and is still passed on. Any exception from the
		/// helper is caught and only logged as a warning.
		/// </summary>
		public void OpenSkype(object skypename)
		{
			var s = skypename as string;
			try
			{
				skypeHelper.OpenSkype(s);
			}
			catch
			{
				messageHandler.LogWarn($"Skype öffnen fehlgeschlagen für SkypeName {s}");
			}
		}

		/// <summary>
		/// Entries are changed in place rather than the lists being replaced. Every entry whose
		/// user id matches gets the new state.
		/// </summary>
		public void RefreshOnlineState(Guid userId, OnlineStates state)
		{
			foreach (var member in PartnerMembers.Where(m => m.User.Uid == userId))
				member.User.OnlineState = state;
			foreach (var member in CurrentCompanyMembers.Where(m => m.User.Uid == userId))
				member.User.OnlineState = state;
		}

		public void Initialize(Chat chat, List<MessagingUser> members, ChatViews currentMainView)
		{
			currentChat = chat;
			this.currentMainView = currentMainView;
			// Partners keep the order of the input list, while own-company members are ordered by
			// Nickname.
			PartnerMembers = members.Where(m => m.Company.Uid != runtimeData.User.Company.Uid).Select(getChatMemberEntryViewModel).ToList();
			CurrentCompanyMembers = members.Where(m => m.Company.Uid == runtimeData.User.Company.Uid).OrderBy(m => m.Nickname).Select(getChatMemberEntryViewModel).ToList();
			var cnt = members.Count;
			// Exactly one member selects the singular resource string, and any other count,
			// including 0, selects the plural. For example, 3 members give "3 " followed by the
			// plural word.
			var count = cnt == 1 ? PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ChatMembersMember) : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ChatMembersMembers);
			TitleText = $"{cnt} {count}";
		}
	}
}
