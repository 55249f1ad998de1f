/*
 * Provides shared state and a logout command for chat view models. CurrentUser is a WPF dependency
 * property for binding, and LogOutCommand forwards to LogOutAsync, which asks the state machine
 * for a logout. UpdateShowOrderEnabled stores a flag for derived classes and makes WPF re-check
 * whether commands can run.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public abstract class ChatViewModelBase : ViewModelBase, IViewModelBase
    {
        public static readonly DependencyProperty CurrentUserProperty = DependencyProperty.Register(
            nameof(CurrentUser), typeof(MessagingUser),
            typeof(ChatViewModelBase),
            new PropertyMetadata(null)
       );
        public virtual MessagingUser CurrentUser
        {
            get => (MessagingUser)GetValue(CurrentUserProperty);
            set => SetValue(CurrentUserProperty, value);
        }

        #region LogOutCommand
        private ICommand logOutCommand;
        /// <summary>
        /// An Command which handle the Logout
        /// </summary>
        public ICommand LogOutCommand
        {
            get
            {
                // Created on first read and then cached, so every binding gets the same command
                // instance.
                return logOutCommand ?? (logOutCommand = new AsyncRelayCommand(this.LogOutAsync));
            }
        }
        #endregion

        /// <summary>
        /// Starts true; in this class only UpdateShowOrderEnabled changes it.
        /// </summary>
        protected bool showOrderEnabled = true;

        protected ChatViewModelBase(IRuntimeData runtimeData, IMessageHandler messageHandler)
            : base(runtimeData, messageHandler)
        {
        }

        public async Task LogOutAsync(object parameter)
        {
            await requestStateMachineActionAsync(StateMachineActionRequest.LogoutRequested);
        }

        public virtual void UpdateShowOrderEnabled(bool canShowOrder)
        {
            showOrderEnabled = canShowOrder;
            // Without this, WPF would not re-query CanExecute until its next input event, so
            // buttons tied to the flag could show a stale enabled state.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
