/*
 * Runs a WPF taskbar tray icon and routes its clicks, its context menu and its custom balloon
 * popups. The constructor creates the commands first and then builds the icon bound to them. Left
 * and double clicks both fire one public command, and a right mouse down fires another. The About
 * and Exit menu items run private commands that are subscribed to handlers in this class.
 * Notifications close any open balloon before showing a TrayPopup, which is given this controller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Hardcodet.Wpf.TaskbarNotification;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Properties;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Views;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.TrayControls;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon
{
    internal class TrayIconController : ITrayIconController
    {
        private readonly TaskbarIcon _icon;

        /// <summary>
        /// Both left click and double click are bound to this command. Nothing in this class
        /// subscribes to it, so consumers observe it from outside.
        /// </summary>
        public IReactiveCommand TrayIconLeftClickedCommand { get; private set; }
        public IReactiveCommand TrayIconRightClickedCommand { get; private set; }

        private IReactiveCommand ContextMenuQuitCommand { get; set; }

        private IReactiveCommand ContextMenuAboutCommand { get; set; }

        private Window AboutWindow { get; set; }

        public TrayIconController()
        {
            TrayIconLeftClickedCommand = ReactiveCommand.Create();
            TrayIconRightClickedCommand = ReactiveCommand.Create();

            // The subscription is attached before the command is stored, so the menu item that
            // later reads the property gets a command that already has a handler.
            var quitCommand = ReactiveCommand.Create();
            quitCommand.Subscribe(ContextMenuQuitClicked);
            ContextMenuQuitCommand = quitCommand;

            var aboutCommand = ReactiveCommand.Create();
            aboutCommand.Subscribe(ContextMenuAboutClicked);
            ContextMenuAboutCommand = aboutCommand;

            var h = new ResourceHelper();

            _icon = new TaskbarIcon
            {
                Icon = h.SiRAutoUpdateIcon,
                LeftClickCommand = TrayIconLeftClickedCommand,
                DoubleClickCommand = TrayIconLeftClickedCommand,
                TrayToolTip = new ToolTip { Content = "AutoUpdate @ Evvovik Connect Center" }
            };

            // Right clicks are forwarded from the mouse event rather than bound as a command
            // property, and the event args become the command parameter.
            _icon.TrayRightMouseDown += (sender, args) => TrayIconRightClickedCommand.Execute(args);

            // This has to run after the menu commands are assigned, because the menu items copy
            // the property values when they are created.
            _icon.ContextMenu = CreateContextMenu();
        }

        internal void ContextMenuQuitClicked(object parameter)
        {
            Application.Current.Shutdown();
        }

        internal void ContextMenuAboutClicked(object parameter)
        {
            // Each click creates and shows a new dialog and overwrites the stored reference.
            AboutWindow = new AboutDialog();
            AboutWindow.Show();
        }

        internal ContextMenu CreateContextMenu()
        {
            var contextMenu = new ContextMenu();

            // The exit caption is the localized string followed by a fixed suffix.
            var exitItem = new MenuItem { Command = ContextMenuQuitCommand, Header = Strings.ExitApplication + " AutoUpdate" };
            var showDetailsItem = new MenuItem { Command = ContextMenuAboutCommand, Header = Strings.AboutAutoUpdate };


            // Items appear in the order they are added, so About comes first and Exit second.
            contextMenu.Items.Add(showDetailsItem);
            contextMenu.Items.Add(exitItem);

            return contextMenu;
        }

        public void ShowNotification(string message, string title, TrayIconType iconType)
        {
            // The whole build runs through Dispatcher.Invoke, which blocks the caller until the UI
            // thread finishes. This lets worker threads call ShowNotification, which supplies a
            // single OK action by default.
            Action action = () =>
              {
                  var defaultUserActions = new List<TrayIconUserAction>
                  {
                      new TrayIconUserAction {Caption = Strings.Ok}
                  };

                  ShowNotificationWithUserAction(message, title, iconType, defaultUserActions);
              };

            Application.Current.Dispatcher.Invoke(action);
        }

        public void ShowNotificationWithUserAction(string message, string title, TrayIconType iconType, List<TrayIconUserAction> userActions, int? timeout = null)
        {
            // Forwards with a null info URL, keeping the other arguments, including the timeout,
            // unchanged.
            ShowNotificationWithUserAction(message, title, null, iconType, userActions, timeout);
        }

        public void ShowNotificationWithUserAction(string message, string title, string infoUrl, TrayIconType iconType, List<TrayIconUserAction> userActions, int? timeout = null)
        {
            // lets hide the balloon initially, to prevent consequent balloon shows
            HideBalloon();

            // show the balloon
            var popup = new TrayPopup(message, title, infoUrl, userActions, this);

            // Unlike the close step, creating and showing the popup runs on the calling thread, so
            // direct callers must already be on the UI thread.
            _icon.ShowCustomBalloon(popup, System.Windows.Controls.Primitives.PopupAnimation.Fade, timeout);
        }

        public void HideBalloon()
        {
            Application.Current.Dispatcher.Invoke(() => _icon.CloseBalloon());
        }

        /// <summary>
        /// Maps the app's icon type to the library's balloon icon, and any unlisted value falls
        /// back to None.
        /// </summary>
        internal BalloonIcon ToBalloonIconType(TrayIconType iconType)
        {
            switch (iconType)
            {
                case TrayIconType.Error:
                    {
                        return BalloonIcon.Error;
                    }
                case TrayIconType.Info:
                    {
                        return BalloonIcon.Info;
                    }
                case TrayIconType.None:
                    {
                        return BalloonIcon.None;
                    }
                case TrayIconType.Warning:
                    {
                        return BalloonIcon.Warning;
                    }
                default:
                    {
                        return BalloonIcon.None;
                    }
            }
        }
    }
}
