/*
 * Holds the main window's state: two commands for opening the main window and the config GUI, and
 * a bindable list of incoming notifications.
 */
using System.Collections.ObjectModel;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel
{
    public class MainViewModel :
        AbstractViewModel,
        IMainViewModel
    {
        public MainViewModel()
        {
            CmdShowMainWindow = ReactiveCommand.Create();
            CmdShowConfigGui = ReactiveCommand.Create();
            NotificationMessages = new ObservableCollection<NotificationMessage>();
        }

        public ReactiveCommand<object> CmdShowMainWindow { get; private set; } 
        public ReactiveCommand<object> CmdShowConfigGui { get; private set; } 


        public ObservableCollection<NotificationMessage> NotificationMessages { get; private set; }

        /// <summary>
        /// Appends without deduplication or limit; the bound view updates through
        /// CollectionChanged, which WPF expects to be raised on its UI thread.
        /// </summary>
        public void NewNotificationMessage(NotificationMessage msg)
        {
            NotificationMessages.Add(msg);
        }


    }
}
