/*
 * Wraps one ChatMessage in a view model that keeps it in a WPF dependency property, so bindings to
 * ChatMessage are updated when InitWithChatMessage sets it.
 */
using System.Windows;

using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	public class ChatMessageViewModel : ViewModelBase
	{
		public ChatMessage ChatMessage
		{
			get
			{
				return (ChatMessage)this.GetValue(ChatMessageProperty);
			}
			set
			{
				this.SetValue(ChatMessageProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so ChatMessage reads null until InitWithChatMessage sets
		/// it.
		/// </summary>
		public static DependencyProperty ChatMessageProperty = DependencyProperty.Register("ChatMessage", typeof(ChatMessage), typeof(ChatMessageViewModel));

		public ChatMessageViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler) : base(runtimeData, messageHandler)
		{

		}

		/// <summary>
		/// Initialisiert das ViewModel mit einer neuen ChatMessage
		/// </summary>
		/// <param name="chatMessage"></param>
		public void InitWithChatMessage(ChatMessage chatMessage)
		{
			this.ChatMessage = chatMessage;
		}

	}
}
