/*
 * Gives IMainViewModel a static sample: the constructor seeds NotificationMessages with one
 * message that has this object as its sender. NewNotificationMessage discards its argument, so the
 * collection keeps that single entry.
 */
using System.Windows;
using System.Windows.Controls;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using ReactiveUI;
using System.Collections.ObjectModel;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModelDesign
{
    class MainViewModelDesign : IMainViewModel
    {
      #region Implementation of IMainViewModel

      public ReactiveCommand<object> CmdShowMainWindow { get; private set; }

      public ReactiveCommand<object> CmdShowConfigGui { get; private set; }

      public ObservableCollection<NotificationMessage> NotificationMessages { get; private set; }

      public void NewNotificationMessage(NotificationMessage msg)
      {
      }

      #endregion

      public MainViewModelDesign()
      {
        // ObservableCollection raises change events for a bound view, but nothing in this class
        // changes it after this point.
        NotificationMessages = new ObservableCollection<NotificationMessage>
        {
          new NotificationMessage(this, "Beispieltitel", "Inhalt der Benachrichtigung")
        };
      }

    }
}
