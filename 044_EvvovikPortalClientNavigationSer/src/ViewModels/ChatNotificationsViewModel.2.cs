using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;

using FenraNo.CustomControls;

using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.AvalonDockControls;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Holds a paged, sortable list of chat notifications. Loads the first 20 entries, then more
    /// while scrolling, and opens the linked order or chat editor for the selection.
    /// </summary>
    public class ChatNotificationsViewModel : ChatViewModelBase, IChatNotificationsViewModel
	{
		#region static dependency properties

		public static readonly DependencyProperty SelectedNotificationProperty = DependencyProperty.Register("SelectedNotification", typeof(ChatMessageViewModel), typeof(ChatNotificationsViewModel), new PropertyMetadata(null));
		/// <summary>
		/// This is a bool property with a null default value in its metadata. Keep that in mind
		/// before reading IsAutoFill ahead of the first assignment.
		/// </summary>
		public static readonly DependencyProperty IsAutoFillProperty = DependencyProperty.Register("IsAutoFill", typeof(bool), typeof(ChatNotificationsViewModel), new PropertyMetadata(null));
		public static readonly DependencyProperty CurrentListSortDirectionProperty = DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection), typeof(ChatNotificationsViewModel), new PropertyMetadata(ListSortDirection.Descending));

		#endregion

		#region private fields

		/// <summary>
		/// DataModell für Chats
		/// </summary>
		private readonly IMessageData chatData;

		/// <summary>
		/// Boolean zeigt an ob ChatLog nachgeladen wird
		/// </summary>
		private bool isLoading;

		/// <summary>
		/// Protected Member mit der Anzahl aller verfügbaren Chats
		/// </summary>
		protected long totalNotificationsCount;

		/// <summary>
		/// Command um Spalte zu sortieren
		/// </summary>
		private ICommand sortNotificationsCommand;

		/// <summary>
		/// Command um einen Auftrag zu öffnen
		/// </summary>
		private ICommand openOrderCommand;

		/// <summary>
		/// Command um einen Chat anzuschauen
		/// </summary>
		private ICommand showChatCommand;

		/// <summary>
		/// DataModell um an komplette Aufträge zu kommen 
		/// </summary>
		private IOrderData orderData;

		#endregion

		#region public fields

		/// <summary>
		/// This is set from outside. ShowChatAsync awaits it without a null check, so it has to be
		/// assigned before the show-chat command can run.
		/// </summary>
		public Func<Guid, Task> ShowChatEdit { get; set; }

		private ObservableCollection<ChatMessageViewModel> chats;
		public ObservableCollection<ChatMessageViewModel> Chats
		{
			get
			{
				return chats;
			}
			set
			{
				chats = value;
				// The Chats setter always builds a new ChatsView. Handlers attached to an earlier
				// collection are not moved across, which is why the constructor subscribes after
				// assigning.
				ChatsView = new CollectionView(Chats);
			}
		}

		public CollectionView ChatsView { get; set; }

		/// <summary>
		/// Command um Spalte zu sortieren
		/// </summary>
		public ICommand SortNotificationsCommand
		{
			get
			{
				if (this.sortNotificationsCommand == null)
					this.sortNotificationsCommand = new AsyncRelayCommand(onSortNotificationsAsync);
				return this.sortNotificationsCommand;
			}
		}

		/// <summary>
		/// Command um Übersichtstan zu öffnen
		/// </summary>
		public ICommand OpenOrderCommand
		{
			get
			{
				if (this.openOrderCommand == null)
					this.openOrderCommand = new AsyncRelayCommand(this.ShowOrderAsync, CanShowOrder);
				return this.openOrderCommand;
			}
		}

		/// <summary>
		/// Command um Chat anzuschauen
		/// </summary>
		public ICommand ShowChatCommand
		{
			get
			{
				if (this.showChatCommand == null)
					this.showChatCommand = new AsyncRelayCommand(this.ShowChatAsync, CanShowChat);
				return this.showChatCommand;
			}
		}

		/// <summary>
		/// Ausgewähle Nachricht
		/// </summary>
		public ChatMessageViewModel SelectedNotification
		{
			get
			{
				return (ChatMessageViewModel)this.GetValue(SelectedNotificationProperty);
			}

			set
			{
				this.SetValue(SelectedNotificationProperty, value);
			}
		}

		/// <summary>
		/// Wird verwendet, wenn es nach der Suche keine Einträge gibt, damit die Liste damit aufgefüllt wird
		/// </summary>
		public bool IsAutoFill
		{
			get
			{
				return (bool)this.GetValue(IsAutoFillProperty);
			}
			set
			{
				this.SetValue(IsAutoFillProperty, value);
			}
		}


		public ListSortDirection CurrentListSortDirection
		{
			get
			{
				return (ListSortDirection)this.GetValue(CurrentListSortDirectionProperty);
			}
			set
			{
				this.SetValue(CurrentListSortDirectionProperty, value);
			}
		}

		#endregion


		#region constructors and destructors

		public ChatNotificationsViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IMessageData chatData, IOrderData orderData)
					: base(runtimeData, messageHandler)
		{

			this.chatData = chatData;
			this.Chats = new ObservableCollection<ChatMessageViewModel>();
			this.Chats.CollectionChanged += this.chats_CollectionChanged;
			this.orderData = orderData;
		}

		private void chats_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// On every add, insert or clear, the current item is reset to the first entry. That
			// includes the Clear at the start of a reload.
			this.ChatsView.MoveCurrentToFirst();
		}

		private async Task onSortNotificationsAsync(object parameter)
		{
			SiISortedCommandParameter sortParam = parameter as SiISortedCommandParameter;
			if (sortParam != null)
			{
				// A null direction counts as ascending, so the first sort click always gives
				// descending. After that each click toggles the direction.
				if (sortParam.SortDirection == null || sortParam.SortDirection == ListSortDirection.Ascending)
				{
					this.CurrentListSortDirection = ListSortDirection.Descending;
					sortParam.SortDirection = ListSortDirection.Descending;
				}
				else
				{
					this.CurrentListSortDirection = ListSortDirection.Ascending;
					sortParam.SortDirection = ListSortDirection.Ascending;
				}

				// Re-sorting always reloads from scratch, because paging offsets only hold for a
				// single sort order.
				await GetChatNotificationsAsync(true, null, this.CurrentListSortDirection.ToString());
			}
		}

		/// <summary>
		/// Kann nur ausgeführt werden, wenn die ausgewählte Nachricht mit einem Chat verbunden ist.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		private bool CanShowChat(object parameter)
		{

				return SelectedNotification?.ChatMessage?.ConnectedChat != null;
			
		}

		public bool CanShowOrder(object parameter)
		{
			// showOrderEnabled is not declared in this class. Opening an order is also blocked
			// while IsAutoFill is true, which is during a fresh load.
			return showOrderEnabled && !IsAutoFill && SelectedNotification?.ChatMessage?.ConnectedOrderUid != null;
		}

		public void CleanUp()
		{
			if (this.Chats != null)
			{
				// The handler is removed before Clear, so clearing does not move the current item
				// of ChatsView.
				this.Chats.CollectionChanged -= this.chats_CollectionChanged;
				this.Chats.Clear();
			}
		}

		#endregion

		#region event handler

		/// <summary>
		/// Reagiert auf die Mausrad-Rolle in der Liste, prüft ob bis zum Ende der Liste gescrollt wurde. Falls ja, wird eine ASync-Methode zur Nachladung der letzten Chats ausgeführt.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public async void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{

			// Wenn Liste gefüllt wird, nicht nachladen. AutoSearch wird die Liste automatisch füllen.
			if (!this.isLoading && !IsAutoFill)
			{
				// Wenn Alle Chats schon angezeigt werden, nicht nachladen
				if (this.Chats == null || this.Chats.Count < this.totalNotificationsCount)
				{
					// Only downward scrolling loads more. isLoading is set before the await so
					// that repeated scroll events do not start overlapping requests;
					// GetChatNotificationsAsync resets it.
					if (e.VerticalChange > 0.0)
					{
						this.isLoading = true;

						await GetChatNotificationsAsync(false, null, this.CurrentListSortDirection.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Reagiert auf DataGrid Event wie etwa wenn eine Zeile fertig geladen ist. Sobald mindestens 19 Zeilen oder alle verfügbaren Chats vorhanden sind, wird IsAutoFill auf false gesetzt. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnDataGridRowLoaded(object sender, DataGridRowEventArgs e)
		{
			// The check reads the backing field directly. 19 is the row count from which auto-fill
			// counts as finished. Once every available chat is shown, a shorter list also ends it.
			if (this.chats.Count >= 19 || this.chats.Count >= this.totalNotificationsCount)
			{
				this.IsAutoFill = false;
			}
		}

		#endregion


		/// <summary>
		/// Lädt die Chat-Benachrichtigungen neu, zum Anzeigen in der Notifications-Tabelle.
		/// </summary>
		///<param name="chat"></param>
		public async Task SearchNotificationsAsync(object chat)
		{
			await GetChatNotificationsAsync(true, null, this.CurrentListSortDirection.ToString());
		}

		/// <summary>
		/// Lädt Chatlog von einem Chat, zum Anzeigen in der Notifications-Tabelle.
		/// </summary>
		/// <remarks>
		/// Falls bereits alle Chats angezeigt werden, wird keine neu geladen; falls isReload false,
		/// wird nach der letzten geladenen Position weitergeladen.
		/// </remarks>
		public async Task GetChatNotificationsAsync(bool isReload, IChatOverviewViewModel covm = null, string sortDirection ="descending")
		{
			if (isReload)
			{
				this.IsAutoFill = true;
				this.Chats.Clear();
			}

			try
			{
				SortDirection direction = SortDirection.Descending;

				// The sort direction arrives as text, such as ListSortDirection.ToString(), and is
				// parsed case-insensitively. Anything that does not parse falls back to
				// descending.
				if(!Enum.TryParse<SortDirection>(sortDirection, true, out direction))
				{
					direction = SortDirection.Descending;
				}

				// Wenn noch kein ChatCount geholt wurde, erstmal holen.
				GetChatMessageListResult resultCount = new GetChatMessageListResult();

				// The total count is fetched only while it is still 0, with a test call that
				// requests up to Int32.MaxValue entries. With no notifications at all, it is
				// fetched again on every load.
				if (this.totalNotificationsCount == 0)
				{
					try
					{
						resultCount = await this.chatData.GetNotificationListAsync(isTestCall: true, fromIndex: 0, requestCount: Int32.MaxValue, sortColumn: "Message.CreationDate", sortDirection: direction);
					}
					catch (Exception ex)
					{
						this.messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, SiEStringResource.STRING_ERROR, SiEStringResource.STRING_GET_CHATS_ERROR);
					}

					// If the call threw, resultCount is still the default instance from above, so
					// its Status decides which branch runs.
					if (resultCount.Status == GetMessageListResultCode.OK)
						this.totalNotificationsCount = resultCount.TotalCount;
					else
					{
						// Fehler beim Holen der Chats
						string errorTitle = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STRING_ERROR);
						string errorMessage = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STRING_GET_CHATS_ERROR);
						this.messageHandler.ShowMessageBox(errorTitle, errorMessage, PortalMessageBoxType.Warning);
						this.messageHandler.LogWarn($"GetChatNotifications fehlgeschlagen mit Result {resultCount.Status.ToString()}");
					}
				}

				// ChatLog nachladen, falls es noch nicht alle gibt.
				if (this.totalNotificationsCount > 0)
				{
					int from = 0;
					int count = 0;
					// The first page is 20 entries, and later pages are 10 entries each.
					if (this.Chats == null || this.Chats.Count == 0)
					{
						from = 0;
						count = 20;
					}
					else
					{
						// fromIndex is Chats.Count / 10, so it counts pages rather than entries.
						// For example, 20 loaded entries give from = 2 with count = 10; 25 entries
						// also give 2.
						from = this.Chats.Count / 10;
						count = 10;
					}

					resultCount = new GetChatMessageListResult();

					// try catch, damit auch Code ausgeführt wird wenn es Exception gibt.
					try
					{
						resultCount = await this.chatData.GetNotificationListAsync(isTestCall: false, fromIndex: from, requestCount: count, sortColumn: "Message.CreationDate", sortDirection: direction);
					}
					catch (Exception ex)
					{
						this.messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, SiEStringResource.STRING_ERROR, SiEStringResource.STRING_GET_CHATS_ERROR);
					}

					// After a failed or throwing request no entries are added. isLoading and
					// IsAutoFill are still reset so that scrolling can retry.
					if (resultCount.Status == GetMessageListResultCode.OK)
					{
						foreach (ChatMessage message in resultCount.ChatMessages)
						{
							ChatMessageViewModel chatMessageViewModel = new ChatMessageViewModel(this.runtimeData, this.messageHandler);
							chatMessageViewModel.InitWithChatMessage(message);
							this.Chats.Add(chatMessageViewModel);
						}
					}
					this.isLoading = false;
					

					this.IsAutoFill = false;
					
				}
				else
				{
					// Wenn noch kein einziger Chat verfügbar ist
					this.IsAutoFill = false;
					this.isLoading = false;
				}

			}
			catch (Exception ex)
			{
				// If something throws outside the inner catches, isLoading is never reset. In that
				// case scroll loading stays off until a path that resets it runs.
				this.messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, SiEStringResource.STRING_ERROR, SiEStringResource.STRING_GET_CHATS_ERROR);
			}

			// The toggle buttons of the passed overview are enabled again on every path through
			// this method, including after errors.
			if(covm != null)
			{
				covm.EnableToggleButtons(true);
			}
		}

		/// <summary>
		/// Neuer Chat wird dem Anfang des Chat-Logs hinzugefügt.
		/// </summary>
		/// <param name="chatMessage"></param>
		public void AddNewNotification(ChatMessage chatMessage)
		{
			ChatMessageViewModel vm = new ChatMessageViewModel(this.runtimeData, this.messageHandler);
			vm.InitWithChatMessage(chatMessage);
			// New notifications go in at index 0, so the newest is on top. The total count is not
			// increased, and later page offsets shift by one.
			this.Chats.Insert(0, vm);
		}

		public async Task ShowOrderAsync(object parameter)
		{

			if (this.SelectedNotification?.ChatMessage?.ConnectedOrderUid != null)
			{
				GetOrderResult res = new GetOrderResult();
				try
				{
					// If the request throws, res keeps its default Status and nothing opens. The
					// user sees only the message from HandleException.
					res = await this.orderData.GetOrderAsync(this.SelectedNotification.ChatMessage.ConnectedOrderUid);
				}
				catch (Exception ex)
				{
					this.messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, SiEStringResource.STRING_ERROR, SiEStringResource.STRING_GET_ORDER_ERROR);
				}

				if (res.Status == GetOrderResultCode.OK && res.Order != null)
				{
					// Übersichtsstab öffnen über Aufruf des StateMachineActionRequests "OpenOrderOverView".
					await this.requestStateMachineActionAsync(StateMachineActionRequest.OpenOrderOverView, res.Order);
				}
			}
			else
			{
				// Fehlermeldung, falls es nicht den Übersichtstab aufrufen konnte.
				this.messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STRING_ERROR), PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STRING_ORDER_OVERVIEW_OPEN_ERROR), PortalMessageBoxType.Warning);
				this.messageHandler.LogWarn("Problem occured with event for opening order from chat");
			}
		}
		/// <summary>
		/// Öffnet das Dialogfenster zum Bearbeiten eines ausgewählten Chats.
		/// </summary>
		public async Task ShowChatAsync(object chat)
		{
			// The guard checks ConnectedOrderUid, but the request below uses ConnectedChat. The
			// editor is then opened with the order uid.
			if (this.SelectedNotification?.ChatMessage?.ConnectedOrderUid != null)
			{
				GetChatResult res = new GetChatResult();
				try
				{
					res = await this.chatData.GetChatAsync(this.SelectedNotification.ChatMessage.ConnectedChat);
				}
				catch (Exception ex)
				{
					this.messageHandler.HandleException(ex, true, PortalMessageBoxType.Warning, SiEStringResource.STRING_ERROR, SiEStringResource.STRING_GET_CHAT_ERROR);
				}

				if (res.Status == GetChatResultCode.OK && res.Chat != null)
				{
					await this.ShowChatEdit(this.SelectedNotification.ChatMessage.ConnectedOrderUid);
					// The seen flag is set only after the editor call has completed.
					res.Chat.UserHasSeenChat = true;
				}
			}
			else
			{
				// Fehlermeldung, falls der Chat nicht geöffnet werden konnte.
				this.messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STRING_ERROR), PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STRING_CHAT_OPEN_ERROR), PortalMessageBoxType.Warning);
				this.messageHandler.LogWarn("Problem occured while opening chat");
			}
		}

	}
}
