/*
 * Declares the tray icon operations: plain balloon notifications, notifications carrying
 * TrayIconUserAction lists with an optional timeout, hiding the balloon, and commands for left and
 * right clicks. The second user-action overload adds an infoUrl string and otherwise takes the
 * same arguments.
 */
using System.Collections.Generic;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.TrayControls;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces
{
    public interface ITrayIconController
    {
        void ShowNotification(string message, string title, TrayIconType iconType);
        void ShowNotificationWithUserAction(string message, string title, TrayIconType iconType, List<TrayIconUserAction> userActions, int? timeout = null);
        void HideBalloon();
        IReactiveCommand TrayIconLeftClickedCommand { get; }
        IReactiveCommand TrayIconRightClickedCommand { get; }

        void ShowNotificationWithUserAction(string message, string title, string infoUrl, TrayIconType iconType, List<TrayIconUserAction> userActions, int? timeout = null);
    }
}
