/*
 * Connects the client to a SignalR hub named SignalHub and turns the hub's push calls into typed
 * events raised on the WPF UI thread. The constructor creates the hub proxy and hooks the
 * connection's closed event. Open starts the connection and subscribes with the session id,
 * retrying through reconnect while fewer than three retries have been counted; an unexpected close
 * also re-enters Open. The two Initialize methods register the hub callbacks, whose handlers load
 * the full order, message, user or file by id before raising an event. CleanUp unsubscribes once,
 * stops the connection and detaches every handler recorded by the custom event accessors.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using Microsoft.AspNet.SignalR.Client;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Interfaces;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using Application = System.Windows.Application;


namespace Evvovik.PortalClient.DataService
{
	/// <summary>
	/// Holds one hub proxy and one connection per instance; the user and session ids are fixed at
	/// construction, so this instance always speaks for that one session.
	/// </summary>
	public class MessageCenter : IMessageCenter
	{
		/// <summary>
		/// Limit compared against reconnectCounter in Open: retries start at counter values 0, 1
		/// and 2, so a first attempt plus three retries can run before the error dialog appears.
		/// </summary>
		private const int maxReconnectAttempts = 3;

		#region private fields

		private readonly IRuntimeData runtimeData;
		private readonly IMessageData messageData;
		private readonly IOrderData orderData;
		private readonly IStreamingFileTransferData streamingFileTransferData;
		private readonly IFileTransferData fileTransferData;
		private readonly IMessageHandler messageHandler;
		private readonly IUnityContainer unityContainer;
		private readonly ISignalRHubConnection hubConnection;
		/// <summary>
		/// Both ids are copied from runtimeData in the constructor and never updated; they stamp
		/// outgoing messages and identify the session to Subscribe and Unsubscribe.
		/// </summary>
		private readonly Guid currentUserId = Guid.Empty;
		private readonly Guid sessionId = Guid.Empty;
		/// <summary>
		/// Guards only the check-and-set of cleanUpDone in CleanUp.
		/// </summary>
		private readonly object proxyLock = new object();

		/// <summary>
		/// Each list records the delegates added through the matching public event accessor, so
		/// removeEventHandlers can detach exactly those; a delegate added twice is recorded twice.
		/// </summary>
		private readonly List<EventHandler> callbackConnectionStateChangedEventHandlerList;
		private readonly List<CurrentOrderChangedEventHandler> currentOrderChangedEventHandlerList;
		private readonly List<ChatMessageReceivedEventHandler> messageReceivedEventHandlerList;
		private readonly List<NewOrderCreatedEventHandler> newOrderCreatedEventHandlerList;
		private readonly List<OnlineStateChangedEventHandler> onlineStateChangedEventHandlerList;
		private readonly List<CompanyOnlineStateChangedEventHandler> companyOnlineStateChangedEventHandlerList;
		private readonly List<FavoriteLabsChangedEventHandler> favoriteLabsListUpdatedEventHandlerList;
		private readonly List<CompanyAccountUpdatedEventHandler> companyAccountUpdatedEventHandlerList;
		private readonly List<SendMessageSuccessEventHandler> sendMessageSuccessEventHandlerList;
		private readonly List<ExternalCredentialsSetEventHandler> externalCredentialsSetEventHandlerList;

		/// <summary>
		/// Id returned by the hub's Subscribe call; Guid.Empty means no successful subscription,
		/// and CleanUp then skips unsubscribing.
		/// </summary>
		private Guid clientId = Guid.Empty;
		/// <summary>
		/// Set by the first CleanUp that gets past the clientId check and never reset, so
		/// unsubscribe and Stop run at most once per instance.
		/// </summary>
		private bool cleanUpDone;
		/// <summary>
		/// Created in the constructor and set to null by CleanUp after the connection has been
		/// stopped.
		/// </summary>
		private IHubProxy chatHubProxy;
		/// <summary>
		/// Re-entrance guard: while set, further Open calls return at once and onConnectionClosed
		/// ignores close notifications.
		/// </summary>
		private bool openRequested;
		private bool callbackConnectionOpened;

		/// <summary>
		/// Backing events raised internally; outside code reaches them only through the public
		/// accessors, which also fill the handler lists.
		/// </summary>
		private event EventHandler callbackConnectionStateChanged;
		private event CurrentOrderChangedEventHandler currentOrderChanged;
		private event ChatMessageReceivedEventHandler messageReceived;
		private event NewOrderCreatedEventHandler newOrderCreated;
		private event OnlineStateChangedEventHandler onlineStateChanged;
		private event CompanyOnlineStateChangedEventHandler companyOnlineStateChanged;
		private event FavoriteLabsChangedEventHandler favoriteLabsListUpdated;
		private event CompanyAccountUpdatedEventHandler companyAccountUpdated;
		private event SendMessageSuccessEventHandler sendMessageSuccess;
		private event ExternalCredentialsSetEventHandler externalCredentialsSet;

		#endregion

		public MessageCenter(
			IRuntimeData runtimeData,
			IUnityContainer unityContainer,
			IMessageData messageData,
			IFileTransferData fileTransferData,
			IOrderData orderData,
			IStreamingFileTransferData streamingFileTransferData,
			IMessageHandler messageHandler, ISignalRHubConnection hubConnection)
		{
			this.runtimeData = runtimeData;
			this.messageData = messageData;
			this.unityContainer = unityContainer;
			this.orderData = orderData;
			this.streamingFileTransferData = streamingFileTransferData;
			this.fileTransferData = fileTransferData;
			this.messageHandler = messageHandler;

			// Read once here; a null runtimeData.User throws before the hub connection is touched.
			currentUserId = runtimeData.User.Uid;
			sessionId = runtimeData.SessionId;
			
			this.hubConnection = hubConnection;
			// Hooked before any Open so an unexpected drop triggers onConnectionClosed; CleanUp
			// unhooks it before stopping, so its own Stop does not start a reconnect.
			this.hubConnection.ClosedEvent += onConnectionClosed;
			// The proxy must exist before Open invokes Subscribe and before the Initialize methods
			// register callbacks on it.
			this.chatHubProxy = hubConnection.CreateHubProxy("SignalHub");
			
			this.callbackConnectionStateChangedEventHandlerList = new List<EventHandler>();
			this.currentOrderChangedEventHandlerList = new List<CurrentOrderChangedEventHandler>();
			this.messageReceivedEventHandlerList = new List<ChatMessageReceivedEventHandler>();
			this.newOrderCreatedEventHandlerList = new List<NewOrderCreatedEventHandler>();
			this.onlineStateChangedEventHandlerList = new List<OnlineStateChangedEventHandler>();
			this.companyOnlineStateChangedEventHandlerList = new List<CompanyOnlineStateChangedEventHandler>();
			this.favoriteLabsListUpdatedEventHandlerList = new List<FavoriteLabsChangedEventHandler>();
			this.companyAccountUpdatedEventHandlerList = new List<CompanyAccountUpdatedEventHandler>();
			this.sendMessageSuccessEventHandlerList = new List<SendMessageSuccessEventHandler>();
			this.externalCredentialsSetEventHandlerList = new List<ExternalCredentialsSetEventHandler>();
		}

		#region ICallbackNotifies

		/// <summary>
		/// Invokes all callbackConnectionStateChangedEventHandler on UI-Thread.
		/// </summary>
		/// <param name="newValue">The new value for the CallbackConnectionState.
		/// </param>
		private void callbackConnectionStateHasChanged(bool newValue)
		{
			// The flag is updated before listeners run, so a handler reading
			// CallbackConnectionOpened sees the new value; Invoke blocks the caller until the
			// handlers on the UI thread have finished.
			callbackConnectionOpened = newValue;

			if (this.callbackConnectionStateChanged != null) {
				Application.Current.Dispatcher.Invoke(() =>
					this.callbackConnectionStateChanged(this, EventArgs.Empty));
			}
		}

		/// <summary>
		/// Called only from Open's catch block. It reports the connection as down, counts the
		/// attempt and clears openRequested so the nested Open passes its guard; Invoke returns
		/// once the retried Open first awaits, so the retry is not awaited here.
		/// </summary>
		private void reconnect() {
			this.callbackConnectionStateHasChanged(false);
			reconnectCounter++;
			// Set flag back to false to allow reconnect.
			this.openRequested = false;
			Application.Current.Dispatcher.Invoke(async () =>
				await this.Open(null));
		}

		/// <summary>
		/// Handles the hub's OrderChanged call on the UI thread. It loads the full order by id and
		/// raises currentOrderChanged only when the load succeeded with a non-null order. A failed
		/// load is shown through HandleException and ends without an event; exceptions thrown by
		/// subscribers are only logged.
		/// </summary>
		private async Task onCurrentOrderChanged(Guid orderUid)
		{
			try {
				// The pre-built result lets the status check below run without a null reference
				// when the fetch throws.
				GetOrderResult orderResult = new GetOrderResult();

				try {
					orderResult = await this.orderData.GetOrderAsync(orderUid);
				}
				catch (Exception exc) {

					messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_GetOrder, SiEStringResource.Common_ContactSupport);
				}

				if (orderResult.Status == GetOrderResultCode.GetOrderSuccessful &&
						orderResult.Order != null) {

					messageHandler.LogInfo("onCurrentOrderChanged");

					if (this.currentOrderChanged != null) {
						this.currentOrderChanged(orderResult.Order);
					}
				}
			}
			catch (Exception exc) {
				messageHandler.LogWarn("Exception in onCurrentOrderChanged: {0}", exc);
			}
		}
		
		/// <summary>
		/// Handles FileMessageHasBeenSent: fetches the file, then the message, then its sender and,
		/// for order-linked messages, the order, and raises messageReceived with whatever could be
		/// loaded. Each fetch failure is shown to the user but does not abort the later steps.
		/// </summary>
		private async Task onFileMessageSent(Guid fileUid, Guid messageUid)
		{
			try {

				messageHandler.LogInfo("onFileMessageSent");

				GetFileResult fileResult = new GetFileResult();

				try {
					fileResult = await fileTransferData.GetFileAsync(fileUid, true);
				}
				catch (Exception exc) {

					messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_GetFile, SiEStringResource.Common_ContactSupport);
				}

				File chatFile = null;

				// Only a successful fetch yields a file, which is then tagged as a chat file; on
				// failure chatFile stays null.
				if (fileResult.Status == GetFileResultCode.GetFileSuccessful) {
					chatFile = fileResult.File;
					chatFile.FileType = FileType.ChatFile;
				}

				GetMessageResult messageResult = new GetMessageResult();

				try {
					messageResult = await this.messageData.GetMessageAsync(messageUid);
				}
				catch (Exception exc) {

					messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_GetMessage, SiEStringResource.Common_ContactSupport);
				}

				// The sender, order and delivery steps are skipped entirely when nobody listens or
				// the message could not be loaded.
				if (messageReceived != null && messageResult.Status == GetMessageResultCode.GetMessageSuccessful) {

					GetMessagingUserResult userResult = new GetMessagingUserResult();

					try {
						userResult = await this.messageData.GetMessagingUserAsync(messageResult.Message.SenderUid);
					}
					catch (Exception exc) {

						messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
							SiEStringResource.MessageCenter_GetMessagingUser, SiEStringResource.Common_ContactSupport);
					}

					// A failed user lookup does not stop delivery; the event is then raised with a
					// null sender.
					MessagingUser usr = null;
					
					if (userResult.Status == GetMessagingUserResultCode.GetMessagingUserSuccessful) {
						usr = userResult.MessagingUser;
					}

					// Order-linked messages need their order: if it cannot be loaded the event is
					// not raised, and the chat file is not passed in this branch.
					if (messageResult.Message.ConnectedOrderUid != Guid.Empty) {

						GetOrderResult orderResult = new GetOrderResult();

						try {
							orderResult = await this.orderData.GetOrderAsync(messageResult.Message.ConnectedOrderUid);
						}
						catch (Exception exc) {

							messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
								SiEStringResource.MessageCenter_GetOrder, SiEStringResource.Common_ContactSupport);
						}

						var order = orderResult.Order;

						if (messageReceived != null && order != null) {

							await messageReceived(messageResult.Message, usr, order, false, null);
						}
					}
					else {  // private chat

						// Messages without an order go out with the fourth argument true and the
						// chat file, which is null if the file fetch failed.
						if (messageReceived != null) {
							await messageReceived(messageResult.Message, usr, null, true, chatFile);
						}
					}
				}
			}
			catch (Exception exc) {
				messageHandler.LogWarn("Exception in onFileMessageSent; {0}", exc);
			}
		}

		/// <summary>
		/// Handles NewMessageReceived with the same lookup chain as onFileMessageSent but without
		/// the file step. Only order-linked messages are forwarded; a message with an empty
		/// ConnectedOrderUid raises nothing.
		/// </summary>
		private async Task onMessageReceived(Guid messageId)
		{
			try {

				messageHandler.LogInfo("onMessageReceived");

				GetMessageResult messageResult = new GetMessageResult();

				try {
					messageResult = await this.messageData.GetMessageAsync(messageId);
				}
				catch (Exception exc) {

					messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_GetMessage, SiEStringResource.Common_ContactSupport);
				}

				if (messageReceived != null && messageResult.Status == GetMessageResultCode.GetMessageSuccessful) {

					GetMessagingUserResult userResult = new GetMessagingUserResult();

					try {
						userResult = await this.messageData.GetMessagingUserAsync(messageResult.Message.SenderUid);
					}
					catch (Exception exc) {

						messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
							SiEStringResource.MessageCenter_GetMessagingUser, SiEStringResource.Common_ContactSupport);
					}

					MessagingUser usr = null;

					if (userResult.Status == GetMessagingUserResultCode.GetMessagingUserSuccessful) {
						usr = userResult.MessagingUser;
					}

					if (messageResult.Message.ConnectedOrderUid != Guid.Empty) {

						GetOrderResult orderResult = new GetOrderResult();

						try {
							orderResult = await this.orderData.GetOrderAsync(messageResult.Message.ConnectedOrderUid);
						}
						catch (Exception exc) {

							messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
								SiEStringResource.MessageCenter_GetOrder, SiEStringResource.Common_ContactSupport);
						}

						// Unlike onFileMessageSent, the event is raised even when the order lookup
						// failed, passing a null order.
						if (messageReceived != null) {

							await messageReceived(messageResult.Message, usr, orderResult.Order, false, null);
						}
					}
				}
				else if (messageResult.Status != GetMessageResultCode.GetMessageSuccessful) {
					messageHandler.LogWarn($"Error during getting Message: {messageResult.Status}");
				}
			}
			catch (Exception exc) {
				messageHandler.LogWarn("Exception in onMessageReceived; {0}", exc);
			}
		}

		/// <summary>
		/// Same pattern as onCurrentOrderChanged for the NewOrderHasBeenCreated call: the event
		/// fires only for a successfully loaded, non-null order.
		/// </summary>
		private async Task onNewOrderCreated(Guid orderUid)
		{
			try {
				var orderResult = new GetOrderResult();

				try {
					orderResult = await this.orderData.GetOrderAsync(orderUid);
				}
				catch (Exception exc) {

					messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_GetOrder, SiEStringResource.Common_ContactSupport);
				}

				
				if (orderResult.Status == GetOrderResultCode.GetOrderSuccessful && orderResult.Order != null) {
					this.messageHandler.LogInfo("onNewOrderCreated");

					if (this.newOrderCreated != null) {
						this.newOrderCreated(orderResult.Order);
					}
				}
			}
			catch (Exception exc) {
				this.messageHandler.LogWarn("Exception in onNewOrderCreated: {0}", exc);
			}
		}

		/// <summary>
		/// Forwarded unchanged; the state was already parsed from its string name in the hub
		/// callback.
		/// </summary>
		private void onOnlineStateChanged(Guid userId, OnlineStates state)
		{
			try {
				this.messageHandler.LogInfo("onOnlineStateChanged");

				if (this.onlineStateChanged != null) {
					this.onlineStateChanged(userId, state);
				}
			}
			catch (Exception exc) {
				this.messageHandler.LogWarn(
					$"Exception in onOnlineStateChanged for user {currentUserId}: {exc}");
			}
		}

		private void onCompanyOnlineStateChanged(Guid companyId, OnlineStates state)
		{
			try {
				this.messageHandler.LogInfo("onCompanyOnlineStateChanged");

				if (this.companyOnlineStateChanged != null) {
					this.companyOnlineStateChanged(companyId, state);
				}
			}
			catch (Exception exc) {
				this.messageHandler.LogWarn($"Exception in onOnlineStateChanged for user {currentUserId}: {exc}");
			}
		}

		/// <summary>
		/// Only logs; it is registered without the dispatcher, so it runs on the SignalR client's
		/// thread rather than the UI thread.
		/// </summary>
		private void onOwnStateChanged()
		{
			try {
				this.messageHandler.LogInfo("onOwnStateChanged");
			}
			catch (Exception exc) {
				this.messageHandler.LogWarn($"Exception in onOwnStateChanged: {exc}");
			}
		}

		/// <summary>
		/// The list is passed to subscribers exactly as received from the hub.
		/// </summary>
		private void onFavoriteLabsListUpdated(List<Guid> addedLabIds)
		{
			try {
				this.messageHandler.LogInfo("onFavoriteLabsListUpdated");

				if (this.favoriteLabsListUpdated != null) {
					this.favoriteLabsListUpdated(addedLabIds);
				}
			}
			catch (Exception exc) {
				this.messageHandler.LogWarn($"Exception in onFavoriteLabsListUpdated: {exc}");
			}
		}

		private void onCompanyAccountUpdated()
		{
			try {
				this.messageHandler.LogInfo("onCompanyAccountUpdated");

				if (this.companyAccountUpdated != null) {
					this.companyAccountUpdated();
				}
			}
			catch (Exception exc) {
				this.messageHandler.LogWarn($"Exception in onCompanyAccountUpdated: {exc}");
			}
		}

		private void onExternalCredentialsSet()
		{
			try
			{
				this.messageHandler.LogInfo("onExternalCredentialsSet");

				if (this.externalCredentialsSet != null)
				{
					this.externalCredentialsSet();
				}
			}
			catch (Exception exc)
			{
				this.messageHandler.LogWarn($"Exception in onExternalCredentialsSet: {exc}");
			}
		}

		#endregion

		#region IMessageCenter

		/// <summary>
		/// Reflects the last value set by Open, CleanUp or callbackConnectionStateHasChanged; it is
		/// not read back from the hub connection.
		/// </summary>
		public bool CallbackConnectionOpened => this.callbackConnectionOpened;

		#region Events

		/// <summary>
		/// Each accessor updates the record list and the backing event together; removing a
		/// delegate that was never added changes neither.
		/// </summary>
		public event EventHandler CallbackConnectionStateChanged
		{
			add
			{
				this.callbackConnectionStateChangedEventHandlerList.Add(value);
				this.callbackConnectionStateChanged += value;
			}
			remove
			{
				this.callbackConnectionStateChangedEventHandlerList.Remove(value);
				this.callbackConnectionStateChanged -= value;
			}
		}

		public event CurrentOrderChangedEventHandler CurrentOrderChanged
		{
			add
			{
				this.currentOrderChangedEventHandlerList.Add(value);
				this.currentOrderChanged += value;
			}
			remove
			{
				this.currentOrderChangedEventHandlerList.Remove(value);
				this.currentOrderChanged -= value;
			}
		}

		public event ChatMessageReceivedEventHandler MessageReceived
		{
			add
			{
				this.messageReceivedEventHandlerList.Add(value);
				this.messageReceived += value;
			}
			remove
			{
				this.messageReceivedEventHandlerList.Remove(value);
				this.messageReceived -= value;
			}
		}

		public event NewOrderCreatedEventHandler NewOrderCreated
		{
			add
			{
				this.newOrderCreatedEventHandlerList.Add(value);
				this.newOrderCreated += value;
			}
			remove
			{
				this.newOrderCreatedEventHandlerList.Remove(value);
				this.newOrderCreated -= value;
			}
		}

		public event OnlineStateChangedEventHandler OnlineStateChanged
		{
			add
			{
				this.onlineStateChangedEventHandlerList.Add(value);
				this.onlineStateChanged += value;
			}
			remove
			{
				this.onlineStateChangedEventHandlerList.Remove(value);
				this.onlineStateChanged -= value;
			}
		}

		public event CompanyOnlineStateChangedEventHandler CompanyOnlineStateChanged
		{
			add
			{
				this.companyOnlineStateChangedEventHandlerList.Add(value);
				this.companyOnlineStateChanged += value;
			}
			remove
			{
				this.companyOnlineStateChangedEventHandlerList.Remove(value);
				this.companyOnlineStateChanged -= value;
			}
		}

		public event FavoriteLabsChangedEventHandler FavoriteLabsListUpdated
		{
			add
			{
				this.favoriteLabsListUpdatedEventHandlerList.Add(value);
				this.favoriteLabsListUpdated += value;
			}
			remove
			{
				this.favoriteLabsListUpdatedEventHandlerList.Remove(value);
				this.favoriteLabsListUpdated -= value;
			}
		}

		public event CompanyAccountUpdatedEventHandler CompanyAccountUpdated
		{
			add
			{
				this.companyAccountUpdatedEventHandlerList.Add(value);
				this.companyAccountUpdated += value;
			}
			remove
			{
				this.companyAccountUpdatedEventHandlerList.Remove(value);
				this.companyAccountUpdated -= value;
			}
		}

		public event SendMessageSuccessEventHandler SendMessageSuccess
		{
			add
			{
				this.sendMessageSuccessEventHandlerList.Add(value);
				this.sendMessageSuccess += value;
			}
			remove
			{
				this.sendMessageSuccessEventHandlerList.Remove(value);
				this.sendMessageSuccess -= value;
			}
		}

		public event ExternalCredentialsSetEventHandler ExternalCredentialsSet
		{
			add
			{
				this.externalCredentialsSetEventHandlerList.Add(value);
				this.externalCredentialsSet += value;
			}
			remove
			{
				this.externalCredentialsSetEventHandlerList.Remove(value);
				this.externalCredentialsSet -= value;
			}
		}

		#endregion

		#endregion

		#region help methods

		/// <summary>
		/// Creates a new instance of ChatMessage and sets the CreationDate,
		/// SessionId, SenderUid, HasFile and receivers properties.
		/// </summary>
		/// <returns>A new Evvovik.PortalClient.Domain.Model.ChatMessage instance.
		/// </returns>
		private ChatMessage createChatMessage(Chat connectedChat)
		{
			// Receivers are all chat partners except the current user, so a chat whose only
			// partner is the sender yields an empty receiver list, and a partner listed twice is
			// added twice. Without a connected order, ConnectedOrderUid keeps whatever ChatMessage
			// initializes it to.
			var message = new ChatMessage();
			message.ConnectedChat = connectedChat.Uid;

			if (connectedChat.ConnectedOrder != null) {
				message.ConnectedOrderUid = connectedChat.ConnectedOrder.Uid;
			}

			// Local time from DateTime.Now, not UTC.
			message.CreationDate = DateTime.Now;
			message.SessionId = this.sessionId;
			message.SenderUid = this.currentUserId;
			message.HasFile = false;
			message.ChatMessageReceivers = new List<ChatMessageReceiver>();

			foreach (var user in connectedChat.ChatPartners) {

				if (user.Uid != this.currentUserId) {
					message.ChatMessageReceivers.Add(new ChatMessageReceiver() { Receiver = user.Uid });
				}
			}

			return message;
		}
		
		/// <summary>
		/// Removes all registered handlers from the events of the message center.
		/// </summary>
		private void removeEventHandlers()
		{
			// Each recorded delegate removes one matching subscription, so a handler added twice
			// is removed twice; clearing each list afterwards keeps lists and events in step for
			// later adds.
			foreach (EventHandler handler in this.callbackConnectionStateChangedEventHandlerList) {
				this.callbackConnectionStateChanged -= handler;
			}
			this.callbackConnectionStateChangedEventHandlerList.Clear();

			foreach (CurrentOrderChangedEventHandler handler in this.currentOrderChangedEventHandlerList) {
				this.currentOrderChanged -= handler;
			}
			this.currentOrderChangedEventHandlerList.Clear();

			foreach (ChatMessageReceivedEventHandler handler in this.messageReceivedEventHandlerList) {
				this.messageReceived -= handler;
			}
			this.messageReceivedEventHandlerList.Clear();

			foreach (NewOrderCreatedEventHandler handler in this.newOrderCreatedEventHandlerList) {
				this.newOrderCreated -= handler;
			}
			this.newOrderCreatedEventHandlerList.Clear();

			foreach (OnlineStateChangedEventHandler handler in this.onlineStateChangedEventHandlerList) {
				this.onlineStateChanged -= handler;
			}
			this.onlineStateChangedEventHandlerList.Clear();

			foreach (CompanyOnlineStateChangedEventHandler handler in this.companyOnlineStateChangedEventHandlerList) {
				this.companyOnlineStateChanged -= handler;
			}
			this.companyOnlineStateChangedEventHandlerList.Clear();

			foreach (FavoriteLabsChangedEventHandler handler in this.favoriteLabsListUpdatedEventHandlerList) {
				this.favoriteLabsListUpdated -= handler;
			}
			this.favoriteLabsListUpdatedEventHandlerList.Clear();

			foreach (CompanyAccountUpdatedEventHandler handler in this.companyAccountUpdatedEventHandlerList) {
				this.companyAccountUpdated -= handler;
			}
			this.companyAccountUpdatedEventHandlerList.Clear();

			foreach (SendMessageSuccessEventHandler handler in this.sendMessageSuccessEventHandlerList) {
				this.sendMessageSuccess -= handler;
			}
			this.sendMessageSuccessEventHandlerList.Clear();

			foreach (var handler in externalCredentialsSetEventHandlerList)
			{
				this.externalCredentialsSet -= handler;
			}
			this.externalCredentialsSetEventHandlerList.Clear();
		}

		private T parseEnum<T>(string value)
		{
			// Case-insensitive name lookup; an unrecognized or null string throws from Enum.Parse,
			// and in the hub callbacks that happens before anything is dispatched.
			return (T) Enum.Parse(typeof(T), value, true);
		}

		/// <summary>
		/// Raised by the hub connection when it closes. If an Open is still in progress
		/// (openRequested set), the close is ignored. Otherwise the drop is reported and Open is
		/// called with no online state, so the online state is not re-sent.
		/// </summary>
		private async void onConnectionClosed()
		{
			if (!this.openRequested)
			{
				// Set while listeners are notified, so a state-change handler that calls Open at
				// that moment is turned away by Open's guard.
				this.openRequested = true;

				this.callbackConnectionStateHasChanged(false);
				messageHandler.LogWarn("The SignalR-Connection unexpectedly disconnected. The Client is starting a new connection.");

				// Cleared right before Open, whose own guard would otherwise return without
				// reconnecting.
				this.openRequested = false;
				await this.Open(null);
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Initializes the client callbacks for the chat.
		/// </summary>
		public void InitializeChatCallbacks()
		{
			// Each registration maps a hub method name to a handler whose argument types must
			// match what the hub sends. Handlers are marshalled to the WPF UI thread; for async
			// handlers, Invoke returns at their first await and the rest continues on the UI
			// thread. Requires chatHubProxy, which is null after CleanUp.
			this.chatHubProxy.On<Guid, string>("OnlineStateChangedForCustomer", (companyId, newOnlineStateString) =>
			{
				// Parsed on the SignalR thread before dispatching; see parseEnum for invalid
				// names.
				var newOnlineState = parseEnum<OnlineStates>(newOnlineStateString);
				Application.Current.Dispatcher.Invoke(() => onCompanyOnlineStateChanged(companyId, newOnlineState));
			});

			this.chatHubProxy.On<Guid>("NewOrderHasBeenCreated", orderUid => {
				Application.Current.Dispatcher.Invoke(async () => await this.onNewOrderCreated(orderUid));
			});

			this.chatHubProxy.On("OwnStateHasChanged", this.onOwnStateChanged);

			this.chatHubProxy.On<Guid, Guid>("FileMessageHasBeenSent", (fileUid, messageUid) => {
				Application.Current.Dispatcher.Invoke(async () => await this.onFileMessageSent(fileUid, messageUid));
			});

			this.chatHubProxy.On<Guid>("OrderChanged", orderUid => {
				Application.Current.Dispatcher.Invoke(async () => await this.onCurrentOrderChanged(orderUid));
			});

			this.chatHubProxy.On<Guid, string>("OnlineStateChangedForUser", (onlineStateChangedUserUid, newOnlineStateString) =>
			{
				var newOnlineState = parseEnum<OnlineStates>(newOnlineStateString);
				Application.Current.Dispatcher.Invoke(() => onOnlineStateChanged(onlineStateChangedUserUid, newOnlineState));
			});
		}

		/// <summary>
		/// Initializes the client callbacks for CerecOrder application.
		/// </summary>
		public void InitializeCerecOrderCallbacks()
		{
			// Second callback group. NewMessageReceived is registered only here, so a client that
			// calls only InitializeChatCallbacks gets file messages through FileMessageHasBeenSent
			// but never plain new messages.
			this.chatHubProxy.On<List<Guid>>("FavouriteLabListHasChanged", (addedLabUids) => {
				Application.Current.Dispatcher.Invoke(() => onFavoriteLabsListUpdated(addedLabUids));
			});

			this.chatHubProxy.On("CustomerAccountHasBeenUpdated", () => {
				Application.Current.Dispatcher.Invoke(onCompanyAccountUpdated);
			});

			this.chatHubProxy.On<Guid>("NewMessageReceived", messageUid => {
				Application.Current.Dispatcher.Invoke(async () => await this.onMessageReceived(messageUid));
			});

			this.chatHubProxy.On("ExternalCredentialsSet", () =>
			{
				Application.Current.Dispatcher.Invoke(onExternalCredentialsSet);
			});
		}

		#endregion

		#region IMessageCenter methods

		/// <summary>
		/// Closes the connection to the signalR server, reseting all properties
		/// and event handlers to their defaults.
		/// </summary>
		public async Task CleanUp()
		{
			// Runs the unsubscribe-and-stop sequence at most once per instance and only after a
			// successful Subscribe; event handlers are detached on every call, even when that
			// sequence is skipped.
			try {
				if (!this.clientId.Equals(Guid.Empty))
				{
					if (!cleanUpDone)
					{
						try
						{
							// Double-checked flag: a second caller that passed the outer check
							// while the first was inside is stopped by a marker exception, caught
							// below by its message and not shown to the user.
							lock (proxyLock)
							{
								if (!cleanUpDone)
								{
									cleanUpDone = true;
								}
								else
								{
									throw new Exception("Second Access to CleanUp");
								}			
							}

							// Unhooked first so the Stop below does not trigger onConnectionClosed
							// and, with it, a reconnect.
							this.hubConnection.ClosedEvent -= onConnectionClosed;
							// If Unsubscribe throws, Stop and the proxy reset are skipped and the
							// unsubscribe-timeout message is shown.
							await this.chatHubProxy.Invoke<Guid>("Unsubscribe", this.sessionId);
							this.hubConnection.Stop();
							this.chatHubProxy = null;
						}
						catch (Exception exc)
						{
							if (exc.Message != "Second Access to CleanUp")
							{
								this.messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
									SiEStringResource.MessageCenter_ChatUnsubcribeTimedOut, SiEStringResource.Common_ContactSupport);
							}
						}

						// Reached after success or a caught failure alike, so clientId and the
						// opened flag are reset even when unsubscribing failed; no state-changed
						// event is raised here.
						this.clientId = Guid.Empty;
						this.callbackConnectionOpened = false;

					}
					else
					{
						this.messageHandler.LogDebug("CleanUp - skipped unsubsribe, already done");
					}
				} else {

					this.messageHandler.LogDebug("CleanUp - skipped unsubsribe, client id is empty");
				}

				this.removeEventHandlers();
			}
			catch (Exception exc) {

				messageHandler.LogWarn($"Disposing messageCenter threw exception: {exc}");
			}
		}
		
		/// <summary>
		/// Counts consecutive failed attempts and is reset to 0 only after a successful subscribe,
		/// so once three retries are used up, a later failing Open shows the error at once instead
		/// of retrying.
		/// </summary>
		private int reconnectCounter = 0;
		
		/// <summary>
		/// Opens the connection to the server.
		/// Sets CallbackConnectionOpened.
		/// </summary>
		public async Task Open(OnlineStates? onlineState)
		{
			// Concurrent or nested calls made while an attempt is in progress return immediately
			// without waiting for its outcome.
			if (!this.openRequested)
			{
				this.openRequested = true;
				var retryStarted = false;
				try {
					await hubConnection.Start();
					// Subscribe sends the session id and the client type name and returns this
					// client's id; the local variable shadows the field until it is copied. An
					// empty id counts as not opened even without an exception.
					var clientId = await this.chatHubProxy.Invoke<Guid>("Subscribe", this.sessionId, runtimeData.ClientType.ToString());
					this.clientId = clientId;
					this.callbackConnectionOpened = this.clientId != Guid.Empty;
				}
				catch (Exception exc) {
					// Example: a failure with the counter at 0 makes reconnect raise it to 1 and
					// retry; failures at 1 and 2 retry again; a failure with the counter at 3
					// shows the error instead.
					if (this.reconnectCounter < maxReconnectAttempts) 
					{
						// reconnect increments the counter and calls Open again, so this retry
						// runs inside the catch block of the outer call. The outer call then
						// leaves the connection and openRequested to the retry.
						retryStarted = true;
						this.reconnect();
					}
					else {
						// An HttpRequestException selects the busy-connection text, any other
						// exception the timeout text; isCerec is derived from the client type.
						var isCerec = this.runtimeData.ClientType == PortalClientType.CerecConnectOrder;

						if (exc is System.Net.Http.HttpRequestException) {
							messageHandler.HandleException(exc, isCerec, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
								SiEStringResource.MessageCenter_ConnectionBusyError, SiEStringResource.Common_ContactSupport,
								true, true, LogType.Error, "", isCerec);
						}
						else {
							messageHandler.HandleException(exc, isCerec, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
								SiEStringResource.MessageCenter_ChatTimedOut, SiEStringResource.Common_ContactSupport,
								true, true, LogType.Error, "", isCerec);
						}
					}
				}

				// A started retry owns the connection and openRequested from here on.
				if (retryStarted) {
					return;
				}

				if (callbackConnectionOpened) {
					this.reconnectCounter = 0;

					// The online state is only pushed after a successful subscribe and only for
					// chat users; reconnects call Open(null), which skips it.
					if (onlineState != null && runtimeData.User.IsChatUser()) {

						await SetOnlineStateAsync((OnlineStates) onlineState);
					}
				}
				else {
					// Stopped while openRequested is still set, so a close notification raised
					// during this Stop is ignored by onConnectionClosed.
					this.hubConnection.Stop();
				}

				// Listeners are told the final result of this attempt.
				callbackConnectionStateHasChanged(this.callbackConnectionOpened);
				this.openRequested = false;
			}
		}

		/// <summary>
		/// Sets the current client online state to the given state.
		/// </summary>
		/// <param name="state">The OnlineStates value for the current client.
		/// </param>
		/// <returns>The result of the online state change.</returns>
		public async Task<SetOnlineStateResult> SetOnlineStateAsync(OnlineStates state)
		{
			// Exceptions from the data layer are shown to the user and turned into the default
			// result instead of being rethrown, so callers must check Status.
			var setOnlineStateResult = new SetOnlineStateResult();

			try {
				
				setOnlineStateResult = await this.messageData.SetOnlineStateAsync(state);

			}
			catch (Exception exc) {

				this.messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
					SiEStringResource.MessageCenter_SetOnlineStateError, SiEStringResource.Common_ContactSupport);
			}

			// Debug-Info, that online state was changed.
			if (setOnlineStateResult.Status == SetOnlineStateResultCode.SetOnlineStateSuccessful) {

				this.messageHandler.LogInfo($"SetOnlineState changed: {state}");
			}

			return setOnlineStateResult;
		}

		/// <summary>
		/// Sends a message to all the other chat partners in the current chat.
		/// </summary>
		/// <param name="text">The text to send with the message.</param>
		/// <returns>The result of sending the message.
		/// </returns>
		public async Task<SendMessageResult> SendMessageAsync(Guid clientIdentificationId, Chat chat, string text)
		{
			// The message is built before the null check, so a chat is required even when nothing
			// can be sent; without messageData the default result is returned.
			var retVal = new SendMessageResult();
			var message = createChatMessage(chat);
			message.Text = text;

			if (this.messageData != null) {

				try {
					retVal = await this.messageData.SendMessageAsync(message, clientIdentificationId);
				}
				catch (Exception exc) {

					this.messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_SendMessageError, SiEStringResource.Common_ContactSupport);
				}

				// UserNotSubscribed (no receiver connected) also counts as sent, because the message was stored even
				// though no partner is online.
				if (retVal.Status == SendMessageResultCode.SendMessageSuccessful || retVal.Status == SendMessageResultCode.UserNotSubscribed) {

					if (this.sendMessageSuccess != null) {
						// Subscribers receive the message id, identification id and creation date
						// taken from the data layer's result, not from the local message.
						this.sendMessageSuccess(retVal.MessageUid, retVal.ClientIdentificationId, retVal.CreationDate);
					}

					messageHandler.LogInfo("Message send successfully");
				}
			}

			return retVal;
		}

		/// <summary>
		/// Sends a message and a given file to all the other chat partners in the current chat.
		/// </summary>
		/// <param name="clientIdentificationId">Uint for client-side identification.</param>
		/// <param name="messageText">The text to send with the message.</param>
		/// <param name="file">The file to send with the message.</param>
		/// <returns>The result of sending the message.
		/// </returns>
		public async Task<SendMessageResult> SendFileMessageAsync(Guid clientIdentificationId, Chat chat, string messageText, File file)
		{
			// Three strictly ordered steps: register the file with AddMessageFileAsync, upload it,
			// then send the message. Each step runs only if the previous one succeeded, and any
			// failure leaves retVal at its default.
			var retVal = new SendMessageResult();
			try {

				var message = createChatMessage(chat);
				message.Text = messageText;
				message.HasFile = true;
				message.ConnectedFile = file; //binary, metdata, file state

				if (this.messageData != null) {

					var addFileResult = new AddFileResult();
					try {
						addFileResult = await this.messageData.AddMessageFileAsync(chat.ConnectedOrder, file); 
					}
					catch (Exception exc) {

						messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
						SiEStringResource.MessageCenter_AddFileError, SiEStringResource.Common_ContactSupport);
					}
					
					if (addFileResult.Status == AddFileResultCode.AddFileSuccessful) {
						try {
							// The cancellation token comes from the file's own
							// CancellationTokenSource.
							await this.streamingFileTransferData.UploadFileAsync(file, chat.ConnectedOrder, file.CancellationTokenSource.Token, 0);
						}
						catch (Exception exc) {
							// Marking the error here keeps the send step below from running.
							file.CurrentFileState = FileState.ErrorOccured;

							messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
							SiEStringResource.MessageCenter_UploadFileError, SiEStringResource.Common_ContactSupport);	
						}

						// The send depends on the file state reaching UploadCompleted, which this
						// method never sets itself.
						if (file.CurrentFileState == FileState.UploadCompleted) {

							try {
								retVal = await this.messageData.SendMessageAsync(message, clientIdentificationId);
							}
							catch (Exception exc) {

								this.messageHandler.HandleException(exc, true, PortalMessageBoxType.eMBT_IconError, SiEStringResource.MessageCenter_Client,
								SiEStringResource.MessageCenter_SendMessageError, SiEStringResource.Common_ContactSupport);
							}

							if (retVal.Status == SendMessageResultCode.SendMessageSuccessful || retVal.Status == SendMessageResultCode.UserNotSubscribed) {
								if (this.sendMessageSuccess != null) {
									this.sendMessageSuccess(retVal.MessageUid, retVal.ClientIdentificationId, retVal.CreationDate);
								}
								messageHandler.LogInfo("File-Message successfully send");
							}
						}
					}
					else {
						// A non-successful registration status is only logged; no dialog is shown
						// in that case.
						messageHandler.LogWarnFormat("Add file failed: {0}", LogHelper.Args(addFileResult.Status));
					}

					if (retVal.Status == SendMessageResultCode.SendMessageSuccessful) {
						messageHandler.LogInfo("Message send successfully");
					}
				}
			}
			catch (Exception exc) {
				
				// Anything else, including exceptions thrown by sendMessageSuccess subscribers, is
				// logged and the current retVal is returned.
				messageHandler.LogWarn($"Error during SendFileMessage: {exc}");
			}

			return retVal;
		}

		#endregion
	}
}
