using System;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.StateMachine;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for chat overviews
    /// </summary>
    public interface IChatOverviewViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the active view.
        /// </summary>
        /// <value>The active view.</value>
        ChatViews ActiveView { get; set; }

        /// <summary>
        /// Flag for switching orderNumbers to LabNumbers
        /// </summary>
        bool DoShowLabNumbers { get; set; }

        /// <summary>
        /// Gets or sets floating location of chatoverview
        /// </summary>
        Point? FloatingLocation { get; set; }

        /// <summary>
        /// Gets or sets the floating size.
        /// </summary>
        /// <value>The floating size.</value>
        Size? FloatingSize { set; get; }

        /// <summary>
        /// Gets or sets the chat control header.
        /// </summary>
        /// <value>The chat control header.</value>
        string ChatControlHeader { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is floating.
        /// </summary>
        /// <value><c>true</c> if this instance is floating; otherwise, <c>false</c>.</value>
        bool IsFloating { get; set; }

        /// <summary>
        /// Gets or sets the active button.
        /// </summary>
        /// <value>The active button.</value>
        ChatViews ActiveButton { get; set; }

        /// <summary>
        /// Gets or sets the chat mode.
        /// </summary>
        /// <value>The chat mode.</value>
        ChatModes ChatMode { get; set; }

        /// <summary>
        /// Gets or sets the chat orders count.
        /// </summary>
        /// <value>The chat orders count.</value>
        int ChatOrdersCount { get; set; }

        /// <summary>
        /// Gets or sets the chat lab orders count.
        /// </summary>
        /// <value>The chat lab orders count.</value>
        int ChatLabOrdersCount { get; set; }

        /// <summary>
        /// Gets or sets the chat list viewmodel.
        /// </summary>
        /// <value>The chat list viewmodel.</value>
        IChatListViewModel ChatListViewModel { get; set; }

        /// <summary>
        /// Gets or sets the chat edit viewmodel.
        /// </summary>
        /// <value>The chat edit viewmodel.</value>
        IChatEditViewModel ChatEditViewModel { get; set; }

        /// <summary>
        /// Gets or sets the chat lab viewmodel.
        /// </summary>
        /// <value>The chat lab viewmodel.</value>
        IChatListViewModel ChatLabViewModel { get; set; }

        /// <summary>
        /// Gets or sets the chat notifications viewmodel.
        /// </summary>
        /// <value>The chat notifications viewmodel.</value>
        IChatNotificationsViewModel ChatNotificationsViewModel { get; set; }

        /// <summary>
        /// Gets or sets the chat history viewmodel.
        /// </summary>
        /// <value>The chat history viewmodel.</value>
        IChatHistoryViewModel ChatHistoryViewModel { get; set; }

        /// <summary>
        /// Gets or sets the chat settings viewmodel.
        /// </summary>
        /// <value>The chat settings viewmodel.</value>
        IChatSettingsViewModel ChatSettingsViewModel { get; set; }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>The current user.</value>
        MessagingUser CurrentUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [are togglebuttons enabled].
        /// </summary>
        /// <value><c>true</c> if [are togglebuttons enabled]; otherwise, <c>false</c>.</value>
        bool AreTogglebuttonsEnabled { get; set; }

        /// <summary>
        /// Gets the ChangeChatGridPageCommand property.
        /// Switches the ChatOverview to the page where is the chats are normally
        /// displayed in a grid view (name/ last received/ OrderNumber/ unread)
        /// </summary>
        ICommand ChangeChatGridPageCommand { get; }


        /// <summary>
        /// Gets the ChangeChatToLabPageCommand property.
        /// if a chat window is open, switches it to receiver-chat
        /// </summary>
        ICommand ChangeChatToLabPageCommand { get; }


        /// <summary>
        /// Sets the floating location of chatWindow.
        /// </summary>
        void SetFloatingLocation();

        /// <summary>
        /// Sets the floating size.
        /// </summary>
        void SetFloatingSize();


        /// <summary>
        /// Updates the ShowOrderEnabled value of each chatMessageViewModel to the given value.
        /// </summary>
        /// <param name="showOrderEnabled">if set to <c>true</c> [show order enabled].</param>
        void UpdateShowOrderEnabled(bool showOrderEnabled);


        /// <summary>
        /// Sets the chat member state of the logged in user
        /// </summary>
        /// <param name="state">the state which will be displayed for the current user</param>
        void SetOwnOnlineState(OnlineStates state);


        /// <summary>
        /// Changes the page of the chat window when the prerequisites are fullfilled.
        /// </summary>
        /// <param name="parameter"></param>
        void ChangeChatGridPage(Object parameter);


        /// <summary>
        /// Changes the chat window to the receiver chat if an order has already been chosen.
        /// </summary>
        /// <param name="parameter">not used</param>
        void ChangeChatToReceiver(Object parameter);


        /// <summary>
        /// Shows the chat of an order in a new window, if no chat window is currently open, 
        /// otherwise closes the current chat window and then shows the new chat.
        /// </summary>
        /// <param name="order">the order to show the chat for.</param>
        Task OpenChatAsync(Object order);


        /// <summary>
        /// Sends the message success.
        /// </summary>
        /// <param name="messageId">message id</param>
        /// <param name="clientId">client id.</param>
        /// <param name="creationDate">date the server received the message</param>
        void SendMessageSuccess(Guid messageId, Guid clientId, DateTime creationDate);

        /// <summary>
        /// Enables the toggle buttons.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        void EnableToggleButtons(bool enabled);

        /// <summary>
        /// Initializes the specified chat mode.
        /// (may not resolve its viewmodels per constructor because the viewmodels themselves are dependant on this viewmodel)
        /// </summary>
        /// <param name="chatMode">The chat mode.</param>
        /// <param name="user">User.</param>
        /// <param name="stateMachineActionRequest">The statemachine action.</param>
        Task Init(ChatModes chatMode, User user,
            Func<StateMachineActionRequest, object, Task> stateMachineActionRequest,
            Point? floatingLocation, Size? floatingSize);

        /// <summary>
        /// Takes an order id and returns a Task. This exact shape matches Func&lt;Guid, Task&gt;,
        /// so the method can be assigned to the ShowChatEdit delegates of IChatHistoryViewModel and
        /// IChatNotificationsViewModel. The ShowChatEdit delegates of IChatListViewModel and
        /// IChatMembersViewModel take an extra bool or ChatViews argument and do not match.
        /// Changing this parameter list or return type breaks that assignment. The name has no
        /// Async suffix, unlike OpenChatAsync and the other Task-returning members here.
        /// </summary>
        Task ShowChatEdit(Guid orderId);

        /// <summary>
        /// free the viewmodels in this instance
        /// </summary>
        void CleanUp();

        /// <summary>
        /// A specific async version of AdminSkylightNavigationVM's VisibilityChanged used for acting on menuselection change
        /// </summary>
        /// <param name="newVisibilityMode">New visibility mode</param>
        Task VisibilityChangedAsync(VisibilityMode newVisibilityMode);
    }
}
