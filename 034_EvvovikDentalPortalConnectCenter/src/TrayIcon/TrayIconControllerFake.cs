/*
 * Implements ITrayIconController without any tray behaviour: every notification and balloon method
 * returns at once. Callers can therefore show, hide or act on notifications with no visible effect
 * and no error.
 */
using System.Collections.Generic;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.TrayControls;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon
{
  internal class TrayIconControllerFake: ITrayIconController
  {
    public TrayIconControllerFake()
    {
      // ReactiveCommand.Create() gives a command with no handler attached, so executing it only
      // passes the parameter on to whatever subscribes.
      TrayIconLeftClickedCommand = ReactiveCommand.Create();
    }

    public void ShowNotification(string message, string title, TrayIconType iconType)
    {
    }

    public void ShowNotificationUpdateReadyForDownload(SoftwareUpdate update)
    {
    }

    public void ShowNotificationUpdateReadyForInstallation(SoftwareUpdate update)
    {
    }

    /// <summary>
    /// Message, title, icon type, user actions and the optional timeout are all dropped, so no
    /// action callback ever fires from here.
    /// </summary>
    public void ShowNotificationWithUserAction(string message, string title, TrayIconType iconType, List<TrayIconUserAction> userActions, int? timeout = null)
    {
    }

    /// <summary>
    /// Differs from the overload above only by the infoUrl argument, which is dropped in the same
    /// way.
    /// </summary>
    public void ShowNotificationWithUserAction(string message, string title, string infoUrl, TrayIconType iconType, List<TrayIconUserAction> userActions, int? timeout = null)
    {
    }

    public void HideBalloon()
    {
    }

    public IReactiveCommand TrayIconLeftClickedCommand { get; private set; }
    public IReactiveCommand TrayIconRightClickedCommand { get; private set; }

  }
}
