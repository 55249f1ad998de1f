/*
 * Wraps one ChatMessage in a view model and keeps it in a WPF dependency property, so bindings to
 * ChatMessage are notified when it changes. The notifications list creates one of these per
 * message and fills it through InitWithChatMessage.
 */
using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	public class ChatMessageViewModel : ViewModelBase
	{
		public static DependencyProperty ChatMessageProperty =
			DependencyProperty.Register("ChatMessage", typeof(ChatMessage), typeof(ChatMessageViewModel));

		public ChatMessage ChatMessage
		{
			get { return (ChatMessage)GetValue(ChatMessageProperty); }
			set { SetValue(ChatMessageProperty, value); }
		}

		public ChatMessageViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler) : base(runtimeData, messageHandler)
		{
		}

		public void InitWithChatMessage(ChatMessage chatMessage)
		{
			ChatMessage = chatMessage;
		}
	}
}
