using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for editing the sender chat column.
    /// </summary>
    public interface IChatEditViewModel : IViewModelBase
    {
        /// <summary>
        /// Event for switching back to the chat overview.
        /// </summary>
        event Func<ChatViews, bool, Task> ShowChatOverview;

        /// <summary>
        /// The action for showing the chat members.
        /// </summary>
        Action<Chat, System.Collections.Generic.List<MessagingUser>, ChatViews> ShowChatMembers { set; get; }

        /// <summary>
        /// Event for opening the chat details.
        /// </summary>
        event Action<object> OpenChatDetails;

        /// <summary>
        /// Event for retrieving the currently visible chat view.
        /// </summary>
        event Func<ChatViews> GetVisibleView;

        /// <summary>
        /// Event for marking a chat as read.
        /// </summary>
        event Action<Guid> MarkChatAsRead;

        /// <summary>
        /// Gets or sets a value indicating whether this chat has the initial focus.
        /// </summary>
        /// <value><c>true</c>if this chat has the initial focus; otherwise, <c>false</c>.</value>
        bool ChatHasInitialFocus { get; set; }


        /// <summary>
        /// The chatMessageList.
        /// </summary>
        ObservableCollection<ChatMessageEntryViewModel> MessageCollection { get; set; }


        /// <summary>
        /// Gets or sets the chat mode.
        /// </summary>
        /// <value>The chat mode.</value>
        ChatModes ChatMode { get; set; }


        /// <summary>
        /// Gets or sets the selected chat.
        /// </summary>
        /// <value>The selected chat.</value>
        ChatMessageEntryViewModel SelectedChat { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ChatEditViewModel"/> dos show edit mode.
        /// </summary>
        /// <value><c>true</c> if do show edit; otherwise, <c>false</c>.</value>
        bool DoShowEdit { get; set; }


        /// <summary>
        /// Gets or sets the current order.
        /// </summary>
        /// <value>The current order.</value>
        Guid CurrentOrderId { get; set; }


        /// <summary>
        /// Gets or sets the avatar image.
        /// </summary>
        /// <value>The avatar image.</value>
        BitmapImage AvatarImage { set; get; }


        /// <summary>
        /// Gets or sets the online state.
        /// </summary>
        /// <value>The online state.</value>
        OnlineStates OnlineState { set; get; }


        /// <summary>
        /// Gets or sets the input text.
        /// </summary>
        /// <value>The input text.</value>
        string InputText { set; get; }


        /// <summary>
        /// Gets or sets the name of the conversation partner.
        /// </summary>
        /// <value>The name of the conversation partner.</value>
        string ConversationPartner { get; set; }


        /// <summary>
        /// Gets or sets the chosen order number.
        /// </summary>
        /// <value>The chosen order number.</value>
        long ChosenOrderNumber { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether the chat has 
        /// at least one item for in CollectionView
        /// </summary>
        bool ChatHasSubscribers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the chat header
        /// and communication buttons are shown.
        /// </summary>
        bool ChatHeaderVisible { get; set; }

        /// <summary>
        /// Gets the BackCommand property.
        /// Navigates to an overview, depending on the <see cref="ChatMode"/> value.
        /// </summary>
        ICommand BackCommand { get; }

        /// <summary>
        /// Gets the SelectionChangedCommand property.
        /// Handles the selection change of a chat.
        /// </summary>
        ICommand SelectionChangedCommand { get; }

        /// <summary>
        /// Gets the SendCommand property.
        /// Send the input text to the backend.
        /// </summary>
        ICommand SendCommand { get; }

        /// <summary>
        /// Gets the DeleteCommand property.
        /// Deletes a chat-message
        /// </summary>
        ICommand DeleteCommand { get; }

        /// <summary>
        /// Gets the OpenOrderCommand property.
        /// Shows the order-settings of a chat-message
        /// </summary>
        ICommand OpenOrderCommand { get; }

        /// <summary>
        /// Gets the OpenChatCommand property.
        /// Opens the chat and shows the current conversation.
        /// </summary>
        ICommand OpenChatCommand { get; }

        /// <summary>
        /// Gets the SkypeCommand property.
        /// Establishes a Skype connection with the chat receiver.
        /// </summary>
        ICommand SkypeCommand { get; }

        /// <summary>
        /// Gets the AddFileCommand property.
        /// Allows the selection of the files to upload.
        /// </summary>
        ICommand AddFileCommand { get; }

        /// <summary>
        /// Gets the ShowAdditionalFileCommand property.
        /// Shows a file located on the server as attachment to the chat message.
        /// </summary>
        ICommand ShowAdditionalFileCommand { get; }


        /// <summary>
        /// Updates the ShowOrderEnabled value of each chat message to the given value.
        /// </summary>
        /// <param name="showOrderEnabled">if set to <c>true</c> [show order enabled].</param>
        void UpdateShowOrderEnabled(bool showOrderEnabled);


        /// <summary>
        /// Initializes this viewmodel for normal chat use
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="doShowEdit">The value to show edit of chat.</param>
        /// <param name="chatMode">Either GridView, ListView or EditView mode.</param>
        void Init(MessagingUser user, bool doShowEdit, ChatModes chatMode);


        /// <summary>
        /// Synchronizes the chatview with an order by the order's UID.
        /// </summary>
        /// <param name="orderId">The order UID.</param>
        /// <param name="callerChatView">The chat view of the caller.</param>
        /// <param name="isReceiverChat">if set to <c>true</c> [is receiver chat].</param>
        Task OpenChatByOrderAsync(Guid orderId, ChatViews callerChatView, bool isReceiverChat);

        /// <summary>
        /// Sends the message success.
        /// </summary>
        /// <param name="messageId">message id</param>
        /// <param name="clientId">client id.</param>
        /// <param name="creationDate">date the server received the message</param>
        void SendMessageSuccess(Guid messageId, Guid clientId, DateTime creationDate);

        /// <summary>
        /// Message the received.
        /// </summary>
        /// <returns>a Task.</returns>
        Task MessageReceivedAsync(ChatMessage receivedMessage, MessagingUser user, Order order,
                                  bool hasImageAttached, Domain.Model.File chatFile);


        /// <summary>
        /// for disposing
        /// </summary>
        void CleanUp();

        /// <summary>
        /// go back to previous view
        /// </summary>
        /// <param name="order"></param>
        void BackToOverview(object order);

        /// <summary>
        /// Determines if the command to show an additional file can be called.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>True if there is a file assigned to this message, false otherwise.</returns>
        bool CanShowAdditionalFile(object parameter);

        /// <summary>
        /// Determines if the command to send a chat can be called.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>true if the chat is ready to send</returns>
        bool CanSendChat(object parameter);

        /// <summary>
        /// Determines if the command to add a file can be called.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>true if the chat has the initial focus.</returns>
        bool CanAddFile(object parameter);

        /// <summary>
        /// Determines if the command to show an order can be called.
        /// </summary>
        /// <param name="parameter">not used.</param>
        /// <returns>true if an order exists, false otherwise.</returns>
        bool CanShowOrder(object parameter);

        /// <summary>
        /// Determines if the command to use Skype can be called.
        /// </summary>
        /// <param name="parameter">not used.</param>
        /// <returns>True if there is a chatpartner to talk to, false if not.</returns>
        bool CanUseSkype(object parameter);

        /// <summary>
        /// Opens the skype to establish a skype-call with the chat receiver.
        /// </summary>
        /// <param name="chat"> the current chat; not used.</param>
        void OpenSkype(Object chat);

        /// <summary>
        /// Determines if the command to send a screenshot can be called.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        bool CanSendScreenshot(object parameter);


        /// <summary>
        /// Shows an additional file.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        Task ShowAdditionalFileAsync(object parameter);

        /// <summary>
        /// Shows an order.
        /// </summary>
        /// <param name="chat">Not used.</param>
        Task ShowOrderAsync(Object chat);

        /// <summary>
        /// Opens a chat to use it.
        /// </summary>
        /// <param name="chat">the chat to open; may be null.</param>
        void OpenChat(Object chat);

        /// <summary>
        /// Deletes a chat.
        /// </summary>
        /// <param name="chat">the chat to delete; may be null.</param>
        Task DeleteChatAsync(Object chat);

        /// <summary>
        /// Sends the current text to the backend.
        /// </summary>
        /// <param name="chat">the current chat to send the text to;may be null.</param>
        Task SendChatAsync(Object chat);

        /// <summary>
        /// Refreshes the conversation partner.
        /// </summary>
        /// <param name="parameter">the message-text</param>
        Task RefreshConversationPartnerAsync(object parameter);

        /// <summary>
        /// Cancels the file downloads.
        /// </summary>
        void CancelFileDownloads();
        /// <summary>
        /// A specific async version of AdminSkylightNavigationVM's VisibilityChanged used for acting on menuselection change
        /// </summary>
        /// <param name="newVisibilityMode">New visibility mode</param>
        Task VisibilityChangedAsync(VisibilityMode newVisibilityMode);
    }
}
