/*
 * Holds the user's chat online state and notification setting as WPF dependency properties, reads
 * both from user-scoped portal configuration when Init runs, and writes them back.
 * ShowNotifications is saved on every change through the OnPropertyChanged override, including the
 * change made while loading. The online state is saved only after the message center accepts it
 * and reverts otherwise. RefreshOnlineState updates the displayed state without calling the server
 * or saving.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ChatSettingsViewModel : ChatViewModelBase, IChatSettingsViewModel
    {
        private readonly INovaConfigurationManager novaConfigurationManager;
        private readonly IMessageCenter messageCenter;
        private ICommand setOnlineStateCommand;

        #region Bindable properties

        /// <summary>
        /// Defaults to Online until settings are loaded or a state is set.
        /// </summary>
        public static readonly DependencyProperty CurrentOnlineStateProperty = DependencyProperty.Register(
            "CurrentOnlineState", typeof(OnlineStates), typeof(ChatSettingsViewModel),
            new PropertyMetadata(OnlineStates.Online));

        public OnlineStates CurrentOnlineState
        {
            get
            {
                return (OnlineStates) this.GetValue(CurrentOnlineStateProperty);
            }

            set
            {
                this.SetValue(CurrentOnlineStateProperty, value);
            }
        }

        /// <summary>
        /// Registered under the name ShowNotifications, which OnPropertyChanged compares against to
        /// decide when to save.
        /// </summary>
        public static readonly DependencyProperty ShowNotificationsBoolProperty = DependencyProperty.Register(
            "ShowNotifications", typeof(bool), typeof(ChatSettingsViewModel), new PropertyMetadata(false));

        public bool ShowNotifications
        {
            get
            {
                return (bool) GetValue(ShowNotificationsBoolProperty);
            }

            set
            {
                SetValue(ShowNotificationsBoolProperty, value);
            }
        }

        #endregion

        #region ICommand

        public ICommand SetOnlineStateCommand
        {
            get
            {
                // Created once on first access; the command can run only while the message
                // center's callback connection is open.
                return setOnlineStateCommand ?? (setOnlineStateCommand = new AsyncRelayCommand(SetOnlineStateAsync, canSetOnlineState));
            }
        }

        #endregion

        #region Constructor

        public ChatSettingsViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, INovaConfigurationManager novaConfigurationManager, IMessageCenter messageCenter) : base(runtimeData, messageHandler)
        {
            this.novaConfigurationManager = novaConfigurationManager;
            this.messageCenter = messageCenter;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Force databinding update.
        /// </summary>
        protected virtual void loadSettings()
        {
            try
            {
                //OnlineState
                var state = novaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, PortalClientConstants.ChatStatusKey, (int) OnlineStates.Online);

                // The stored integer is parsed through its string form; Enum.TryParse accepts any
                // numeric string, so a value not defined in OnlineStates is also assigned.
                OnlineStates onlineState = OnlineStates.Online; // default
                if (Enum.TryParse(state.ToString(), out onlineState))
                {
                    CurrentOnlineState = onlineState;
                }

                //ShowNotification
                ShowNotifications = novaConfigurationManager.CallGetPortalConfigBool(ConfigScope.User, PortalClientConstants.ShowNotificationsKey, true);
            }
            catch (Exception ex)
            {
                // A failure while reading the online state also skips loading the notification
                // setting.
                this.messageHandler.HandleException(ex, true);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs ea)
        {
            base.OnPropertyChanged(ea);

            try
            {
                // Fires for each actual change, so loading a stored true over the false default
                // writes true back to configuration.
                if (ea.Property.Name.Equals(ShowNotificationsBoolProperty.Name))
                {
                    novaConfigurationManager.CallSetPortalConfigBool(ConfigScope.User, PortalClientConstants.ShowNotificationsKey, ShowNotifications);
                }
            }
            catch (Exception ex)
            {
                this.messageHandler.HandleException(ex, true);
            }
        }

        protected bool canSetOnlineState(object parameter)
        {
            // Setting a state needs the callback connection, since the change goes through the
            // message center.
            return messageCenter.CallbackConnectionOpened;
        }

        /// <summary>
        /// Initialize viewmodel.
        /// </summary>
        public void Init()
        {
            this.loadSettings();
        }

        /// <summary>
        /// Set current online-state on server via callback.
        /// </summary>
        /// <param name="parameter">New state</param>
        public async Task SetOnlineStateAsync(object parameter)
        {
            OnlineStates state;
            // The parameter must not be null; its text has to be an OnlineStates name or number,
            // and any other text leaves everything unchanged.
            if (Enum.TryParse(parameter.ToString(), out state))
            {
                var oldState = CurrentOnlineState;
                // The new state is shown before the server replies, so the UI reflects it at once.
                CurrentOnlineState = state;

                //call messagecenter
                var result = await this.messageCenter.SetOnlineStateAsync(state);

                if (result.Status == SetOnlineStateResultCode.SetOnlineStateSuccessful)
                {
                    // Configuration is written only after the server reports success, so a failed
                    // change is never saved.
                    novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, PortalClientConstants.ChatStatusKey, (int) CurrentOnlineState);
                }
                else
                {
                    // roll back on fail
                    CurrentOnlineState = oldState;
                }
            }
        }

        /// <summary>
        /// Update current online-state with the new one.
        /// </summary>
        /// <param name="userId">Current user id.</param>
        /// <param name="state">New state.</param>
        public void RefreshOnlineState(Guid userId, OnlineStates state)
        {
            // Only the displayed state changes here: the message center is not called and nothing
            // is saved.
            CurrentOnlineState = state;
        }

        #endregion
    }
}
