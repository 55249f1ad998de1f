/*
 * Provides an IUpdatesViewModel filled with generated sample updates. Each read of UpdateList
 * builds ten list items for one shared product, each with a new Guid. Each item's download
 * progress is drawn from a Random seeded once per instance. The constructor creates the commands
 * as parameterless ReactiveCommands with no handlers.
 */
using System;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModelDesign
{
  public class UpdatesViewModelDesign : IUpdatesViewModel
  {
    #region Implementation of IUpdatesViewModel

    public IReactiveList<SoftwareUpdateListItem> UpdateList
    {
      get
      {
        // A new list is built on every get, so two reads return different objects with different
        // Guids and progress values.
        var result = new ReactiveList<SoftwareUpdateListItem>();
        // This one product object is shared by all ten updates and items, so changing it affects
        // every entry.
        var product = new SoftwareProductClient { Name = "CerecConnect", Version = "4.2.3.3" };

        for (var i = 0; i < 10; i++)
        {
          var update = new SoftwareUpdate
          {
            SoftwareProduct = product,
            ReleaseDateTime = DateTime.Now,
            Description = "This is a software update",
            Name = "InLab DummyUpdate",
          };

          var item = new SoftwareUpdateListItem(update, product, Guid.NewGuid())
          {
            DownloadProgress = _randomProgress.Next(0, 100),
          };

          result.Add(item);
        }
        return result;
      }
    }

    /// <summary>
    /// Seeded with the current millisecond (0 to 999), so two instances created at the same
    /// millisecond value produce the same progress sequence. The field initializer runs before the
    /// constructor body, so the getter can use it right away.
    /// </summary>
    private readonly Random _randomProgress = new Random(DateTime.Now.Millisecond);

    public UpdatesViewModelDesign(IDownloadManager downloadManager, ISoftwareUpdateManager softwareUpdateManager)
    {
      CmdSearchUpdates = ReactiveCommand.Create();
      CmdSelectUpdate = ReactiveCommand.Create();
      CmdDownloadUpdate = ReactiveCommand.Create();
      CmdInstallUpdate = ReactiveCommand.Create();
      CmdCancelDownload = ReactiveCommand.Create();
    }

    public IReactiveCommand CmdSearchUpdates { get; private set; }

    public IReactiveCommand CmdSelectUpdate { get; private set; }

    public IReactiveCommand CmdDownloadUpdate { get; private set; }

    public IReactiveCommand CmdInstallUpdate { get; private set; }

    public IReactiveCommand CmdDeleteUpdate { get; private set; }

    public IReactiveCommand CmdCancelDownload { get; private set; }

    public SoftwareUpdateListItem SelectedUpdateListItem { get; set; }

    public string BusyIndicatorText { get; private set; }

    public bool IsBusy { get; set; }

    #endregion
  }
}
