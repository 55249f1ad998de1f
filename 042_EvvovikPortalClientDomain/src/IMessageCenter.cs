/*
 * Declares the messaging contract: event delegates for chat messages, orders, online states,
 * favorite labs, company updates and send confirmations, and the IMessageCenter interface that
 * exposes them. Open takes an optional initial online state. Sending text or file messages and
 * changing the online state are Task-returning calls, each yielding a result object, and CleanUp
 * is the asynchronous teardown. CallbackConnectionOpened together with
 * CallbackConnectionStateChanged lets listeners follow the callback connection.
 */
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.Domain
{
    using System.Collections.Generic;
    using Model;
    using Model.Enum;
    using Model.Results;

    /// <summary>
    /// The only handler here that returns a Task; it receives the message with its sender, order,
    /// an attachment flag and the chat file.
    /// </summary>
    public delegate Task ChatMessageReceivedEventHandler(ChatMessage receivedMessage, MessagingUser user, Order order, bool hasImageAttached, File chatFile);

    public delegate void NewOrderCreatedEventHandler(Order newOrder);

    public delegate void CurrentOrderChangedEventHandler(Order order);

    public delegate void CompanyAccountUpdatedEventHandler();

    public delegate void OnlineStateChangedEventHandler(Guid userId, OnlineStates newOnlineState);

    public delegate void CompanyOnlineStateChangedEventHandler(Guid companyId, OnlineStates newOnlineState);

    public delegate void MessageReceivedEventHandler(Guid messageId);

    /// <summary>
    /// Used by ISignalRHubConnection.ClosedEvent rather than by IMessageCenter.
    /// </summary>
    public delegate void ConnectionClosedEventHandler();

    public delegate void ExternalCredentialsSetEventHandler();

    public delegate void FavoriteLabsChangedEventHandler(List<Guid> addedLabIds);

    public delegate void SendMessageSuccessEventHandler(Guid clientId, Guid messageId, DateTime creationDate);

    public delegate void FileMessageSentEventHandler(File file, Guid messageId);

    public interface IMessageCenter
    {
        bool CallbackConnectionOpened { get; }
        event EventHandler CallbackConnectionStateChanged;
        event CurrentOrderChangedEventHandler CurrentOrderChanged;
        event ChatMessageReceivedEventHandler MessageReceived;
        event NewOrderCreatedEventHandler NewOrderCreated;
        event OnlineStateChangedEventHandler OnlineStateChanged;
        event CompanyOnlineStateChangedEventHandler CompanyOnlineStateChanged;
        event FavoriteLabsChangedEventHandler FavoriteLabsListUpdated;
        event CompanyAccountUpdatedEventHandler CompanyAccountUpdated;
        event SendMessageSuccessEventHandler SendMessageSuccess;
        event ExternalCredentialsSetEventHandler ExternalCredentialsSet;

        void InitializeChatCallbacks();
        void InitializeCerecOrderCallbacks();

        Task Open(OnlineStates? onlineState);
        Task<SetOnlineStateResult> SetOnlineStateAsync(OnlineStates state);
        Task<SendMessageResult> SendMessageAsync(Guid clientIdentificationId, Chat chat, string text);
        Task<SendMessageResult> SendFileMessageAsync(Guid clientIdentificationId, Chat chat, string messageText, File file);
        Task CleanUp();
    }

}
