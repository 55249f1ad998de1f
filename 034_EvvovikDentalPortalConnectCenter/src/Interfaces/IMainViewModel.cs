/*
 * Describes the main view model, with commands to show the main window and the configuration GUI,
 * and an observable collection of notification messages that NewNotificationMessage feeds.
 */
using System.Collections.ObjectModel;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces
{
    public interface IMainViewModel
    {
        ReactiveCommand<object> CmdShowMainWindow { get; }

        ReactiveCommand<object> CmdShowConfigGui { get; }

        ObservableCollection<NotificationMessage> NotificationMessages { get; }

        void NewNotificationMessage(NotificationMessage msg);
    }
}
