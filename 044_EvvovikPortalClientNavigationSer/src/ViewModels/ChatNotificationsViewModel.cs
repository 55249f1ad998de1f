/*
 * Drives a scrollable, sortable list of chat notifications. Messages are fetched from the chat
 * data service in chunks, wrapped in ChatMessageViewModel rows and held in Chats, with ChatsView
 * as the view over them. The first fetch learns the server's total count. Later fetches append
 * rows as the user scrolls down, or while IsAutoFill stays set. isLoading and IsAutoFill keep
 * OnScrollChanged from starting a fetch while another is pending, and totalNotificationsCount caps
 * how far loading goes. A selected row can open its linked order through the state machine, or its
 * chat through the ShowChatEdit callback, which the owner must assign first.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	public class ChatNotificationsViewModel : ChatViewModelBase, IChatNotificationsViewModel
	{

		private readonly IMessageData chatData;
		private bool isLoading;
		/// <summary>
		/// Total number of notifications reported by the server. Zero means the total is not yet
		/// known, so GetChatNotificationsAsync requests it before fetching rows. OnScrollChanged
		/// also stops loading once Chats holds this many.
		/// </summary>
		protected Int64 totalNotificationsCount;

		/// <summary>
		/// Supplied by the owner and awaited by ShowChatAsync with the linked order uid. It is
		/// invoked directly, so it has to be set before the show-chat command runs.
		/// </summary>
		public Func<Guid, Task> ShowChatEdit { get; set; }

		private ICommand sortNotificationsCommand;
		private ICommand openOrderCommand;
		private ICommand showChatCommand;

		public static readonly DependencyProperty SelectedNotificationProperty =
			DependencyProperty.Register("SelectedNotification", typeof(ChatMessageViewModel),
			typeof(ChatNotificationsViewModel), new PropertyMetadata(null));

		public static readonly DependencyProperty IsAutoFillProperty =
			DependencyProperty.Register("IsAutoFill", typeof(bool), typeof(ChatNotificationsViewModel), new PropertyMetadata(null));

		public static readonly DependencyProperty CurrentListSortDirectionProperty =
			DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection),
				typeof(ChatNotificationsViewModel), new PropertyMetadata(ListSortDirection.Descending));

		private IOrderData orderData;

		private ObservableCollection<ChatMessageViewModel> chats;
		public ObservableCollection<ChatMessageViewModel> Chats
		{
			get { return chats; }
			// Replacing the collection also builds a new CollectionView over it. The change
			// handler attached in the constructor stays on the old collection.
			set
			{
				chats = value;
				ChatsView = new CollectionView(Chats);
			}
		}

		public CollectionView ChatsView { get; set; }
		/// <summary>
		/// Each command is created on first access and then reused, so bindings get the same
		/// instance every time.
		/// </summary>
		public ICommand SortNotificationsCommand => sortNotificationsCommand ?? (sortNotificationsCommand
			= new AsyncRelayCommand(async param => await onSortNotificationsAsync(param)));

		public ICommand OpenOrderCommand => openOrderCommand ?? (openOrderCommand = new AsyncRelayCommand(ShowOrderAsync, CanShowOrder));
		public ICommand ShowChatCommand => showChatCommand ?? (showChatCommand = new AsyncRelayCommand(ShowChatAsync, canChat));


		public ChatMessageViewModel SelectedNotification
		{
			get { return (ChatMessageViewModel)GetValue(SelectedNotificationProperty); }
			set { SetValue(SelectedNotificationProperty, value); }
		}

		public bool IsAutoFill
		{
			get { return (bool)GetValue(IsAutoFillProperty); }
			set { SetValue(IsAutoFillProperty, value); }
		}

		public ListSortDirection CurrentListSortDirection
		{
			get { return (ListSortDirection)GetValue(CurrentListSortDirectionProperty); }
			set { SetValue(CurrentListSortDirectionProperty, value); }
		}

		public ChatNotificationsViewModel(IRuntimeData runtimeData,
			IMessageHandler messageHandler, IMessageData chatData, IOrderData orderData) : base(runtimeData, messageHandler)
		{
			this.chatData = chatData;
			// Chats has to be assigned before the handler is attached, because the setter creates
			// ChatsView and the handler moves that view after every change.
			Chats = new ObservableCollection<ChatMessageViewModel>();
			Chats.CollectionChanged += chats_CollectionChanged;

			this.orderData = orderData;
		}

		void chats_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// After any add, insert or clear, the view's current item goes back to the first row.
			// For example, a notification inserted at index 0 by AddNewNotification becomes
			// current.
			ChatsView.MoveCurrentToFirst();
		}

		private async Task onSortNotificationsAsync(object parameter)
		{
			// Toggles the order: a null or Ascending direction on the parameter switches to
			// Descending, and anything else switches to Ascending. The new direction is written to
			// both CurrentListSortDirection and the parameter, and then the list is reloaded from
			// its start.
			if (parameter is SiISortedCommandParameter sortedParameter)
			{
				if (sortedParameter.SortDirection == null || sortedParameter.SortDirection == ListSortDirection.Ascending)
				{
					CurrentListSortDirection = ListSortDirection.Descending;
					sortedParameter.SortDirection = ListSortDirection.Descending;
				}
				else
				{
					CurrentListSortDirection = ListSortDirection.Ascending;
					sortedParameter.SortDirection = ListSortDirection.Ascending;
				}
				// ToString gives "Ascending" or "Descending", which GetChatNotificationsAsync
				// parses case-insensitively into SortDirection.
				await GetChatNotificationsAsync(true, null, CurrentListSortDirection.ToString());
			}
		}

		private bool canChat(object parameter)
		{
			// Enabled only when a notification is selected and its message names a chat.
			return SelectedNotification?.ChatMessage?.ConnectedChat != null;
		}

		public bool CanShowOrder(object parameter)
		{
			// && binds tighter than ?:, so this reads (showOrderEnabled && !IsAutoFill) ? has
			// linked order : false. While the list is still auto-filling, the order cannot be
			// opened.
			return showOrderEnabled && IsAutoFill == false ? SelectedNotification?.ChatMessage?.ConnectedOrderUid != null : false;
		}

		public void CleanUp()
		{
			// Detaches the change handler before clearing, so the clear does not move ChatsView.
			// Call it when the view model is discarded.
			if (Chats != null)
			{
				Chats.CollectionChanged -= chats_CollectionChanged;
				Chats.Clear();
			}
		}

		/// <summary>
		/// Nachladen von Chats falls notwendig
		/// </summary>
		public async void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// A chunk is loaded only when no fetch is pending, auto-fill is over, fewer rows than
			// the server total are held, and the user scrolled down (VerticalChange above zero).
			// isLoading is set before the await, so scroll events during the fetch are ignored.
			if (isLoading == false && IsAutoFill == false)
			{
				if (Chats == null || Chats.Count < totalNotificationsCount)
				{
					if (e.VerticalChange > 0)
					{
						isLoading = true;
						await GetChatNotificationsAsync(false, null, CurrentListSortDirection.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Lädt mehr Chats falls das Grid nicht vertikal gefüllt ist
		/// </summary>
		public void OnDataGridRowLoaded(object sender, DataGridRowEventArgs e)
		{
			// Auto-fill ends once 19 or more rows exist or every known notification is loaded.
			// Until then, OnScrollChanged does not load anything.
			if (chats.Count >= 19 || chats.Count >= totalNotificationsCount)
			{
				IsAutoFill = false;
			}
		}

		/// <summary>
		/// The argument is not used; this reloads from the first chunk in the current sort
		/// direction.
		/// </summary>
		public async Task SearchNotificationsAsync(object chat)
		{
			await GetChatNotificationsAsync(true, null, CurrentListSortDirection.ToString());
		}

		public async Task GetChatNotificationsAsync(bool isReload,
			IChatOverviewViewModel covm = null, string sortDirection = "descending")
		{
			// On reload the list is emptied and IsAutoFill is raised, so scroll-driven loads pause
			// until this call clears it again.
			if (isReload == true)
			{
				IsAutoFill = true;
				Chats.Clear();
			}
			try
			{
				// Matching ignores case, so "Descending" maps to SortDirection.descending. A
				// string that does not parse falls back to descending.
				if (!Enum.TryParse(sortDirection, true, out SortDirection direction))
				{
					direction = SortDirection.descending;
				}

				// The total is requested only while it is still zero, through a count request over
				// the full range. Once known, it is kept across reloads and sort changes.
				if (totalNotificationsCount == 0)
				{
					// Starts as an empty result, so the status check below still has an object to
					// read when the call throws and the exception has been handled.
					GetChatMessageListResult countChats = new GetChatMessageListResult();
					try
					{
						countChats = await chatData.GetNotificationListAsync(true, 0, int.MaxValue, "Message.CreationDate", direction);
					}
					catch (Exception e)
					{
						messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel,
							SiEStringResource.ErrorCaption, SiEStringResource.ErrorDuringOperation,
                            SiEStringResource.RestartClient);
					}
					if (countChats.Status == GetMessageListResultCode.GetMessageListSuccessful)
					{
						totalNotificationsCount = countChats.TotalCount;

					}
					else
					{
						messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorCaption), PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorDuringOperation), PortalMessageBoxType.eMBT_OkCancel);
						messageHandler.LogWarn($"GetChatNotifications fehlgeschlagen mit Result {countChats.Status.ToString()}");
					}
				}

				// A total still at zero means either nothing to show or a failed count. Both flags
				// are cleared so that neither the grid nor scrolling stays blocked.
				if (totalNotificationsCount == 0)
				{
					IsAutoFill = false;
					isLoading = false;
				}
				else
				{
					// Loading into an empty list takes 20 rows from index 0. Later loads take 10
					// rows with startIndex = Chats.Count / 10. For example, 20 rows held gives
					// startIndex 2, and 30 rows gives 3.
					Int32 startIndex = 0;
					Int32 loadSize = 0;
					if (Chats == null || Chats.Count == 0)
					{
						startIndex = 0;
						loadSize = 20;
					}
					else
					{
						startIndex = Chats.Count / 10;
						loadSize = 10;
					}

					GetChatMessageListResult result = new GetChatMessageListResult();
					try
					{
						result = await chatData.GetNotificationListAsync(false, startIndex, loadSize, "Message.CreationDate", direction);
					}
					catch (Exception e)
					{
						messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel,
							SiEStringResource.ErrorCaption, SiEStringResource.ErrorDuringOperation,
	                        SiEStringResource.RestartClient);
					}

					// On any other status no rows are added, but the flags below are still
					// cleared, so the next scroll can try again.
					if (result.Status == GetMessageListResultCode.GetMessageListSuccessful)
					{
						foreach (ChatMessage cm in result.ChatMessages)
						{
							ChatMessageViewModel cvm = new ChatMessageViewModel(runtimeData, messageHandler);
							cvm.InitWithChatMessage(cm);
							Chats.Add(cvm);
						}
					}
					isLoading = false;
					IsAutoFill = false;
				}
			}
			catch (Exception e)
			{
				messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel,
					SiEStringResource.ErrorCaption, SiEStringResource.ErrorDuringOperation,
					SiEStringResource.RestartClient);
			}
			// Runs after the outer try/catch, so the caller's toggle buttons are re-enabled even
			// when loading threw.
			if (covm != null)
			{
				covm.EnableToggleButtons(true);
			}
		}

		/// <summary>
		/// Durch Servermeldung wird ein Chat eingeordnet und fügt sich in die aktuellen Tabellendaten ein
		/// </summary>
		public void AddNewNotification(ChatMessage chatMessage)
		{
			ChatMessageViewModel cvm = new ChatMessageViewModel(runtimeData, messageHandler);
			cvm.InitWithChatMessage(chatMessage);
			// Always inserted at the top, whatever CurrentListSortDirection is. The collection
			// change then makes the new row the current item of ChatsView.
			Chats.Insert(0, cvm);
		}

		/// <summary>
		/// Öffnet Bearbeitungsfenster der Abteilung an das der Chat angehängt ist
		/// </summary>
		public async Task ShowOrderAsync(object parameter)
		{
			// Loads the full order by the uid on the selected message and asks the state machine
			// to open it in the client. A failed status or a missing order ends the call without
			// further action.
			if (SelectedNotification?.ChatMessage?.ConnectedOrderUid != null)
			{
				GetOrderResult order = new GetOrderResult();
				try
				{
					order = await orderData.GetOrderAsync(SelectedNotification.ChatMessage.ConnectedOrderUid);
				}
				catch (Exception e)
				{
					messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel,
						SiEStringResource.ErrorCaption, SiEStringResource.ErrorDuringOperation,
                        SiEStringResource.RestartClient);
				}
				if ((order.Status == GetOrderResultCode.GetOrderSuccessful) && (order.Order != null))
				{
					await requestStateMachineActionAsync(StateMachineActionRequest.OpenOrderInClient, order.Order);
				}
				order = null;
			}
			else
			{
				messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorCaption),
					PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorOpenDepartmentOfChat), PortalMessageBoxType.eMBT_OkCancel);
				messageHandler.LogWarn("Problem occured with event for opening order from chat");
			}
		}

		/// <summary>
		/// Öffnet Bearbeitungsfenster der Abteilung an das der Chat angehängt ist
		/// </summary>
		public async Task ShowChatAsync(object chat)
		{
			// The guard checks for a linked order uid, but the chat is loaded by ConnectedChat. On
			// success, ShowChatEdit is awaited with the order uid before the chat is marked as
			// seen.
			if (SelectedNotification?.ChatMessage?.ConnectedOrderUid != null)
			{
				GetChatResult resultChat = new GetChatResult();
				try
				{
					resultChat = await chatData.GetChatAsync(SelectedNotification.ChatMessage.ConnectedChat);
				}
				catch (Exception e)
				{
					messageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel,
						SiEStringResource.ErrorCaption, SiEStringResource.ErrorDuringOperation,
                        SiEStringResource.RestartClient);
				}
				if ((resultChat.Status == GetChatResultCode.InitiateChatSuccessful) && (resultChat.Chat != null))
				{
					//Chat liegt hier vor have to combine it to an existing order
					//let OrderPage grab the chat on opening the page
					await ShowChatEdit.Invoke(SelectedNotification.ChatMessage.ConnectedOrderUid);
					// Set on the chat object returned by GetChatAsync, after ShowChatEdit has
					// completed.
					resultChat.Chat.UserHasSeenChat = true;
				}
				resultChat = null;
			}
			else
			{
				messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorCaption),
					PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ErrorNoAffectedChatFound), PortalMessageBoxType.eMBT_OkCancel);
				messageHandler.LogWarn("Problem occured while opening chat");
			}
		}
	}
}
