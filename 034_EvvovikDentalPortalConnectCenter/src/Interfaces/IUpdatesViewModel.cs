/*
 * Describes the software updates view model: an observable list of SoftwareUpdateListItem, a
 * settable selection and busy flag with its indicator text, and commands to search, select,
 * download, cancel, install and delete updates.
 */
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces
{
    public interface IUpdatesViewModel
    {
        IReactiveList<SoftwareUpdateListItem> UpdateList { get; }
        string BusyIndicatorText { get; }
        IReactiveCommand CmdDownloadUpdate { get; }
        IReactiveCommand CmdSelectUpdate { get; }
        IReactiveCommand CmdInstallUpdate { get; }
        IReactiveCommand CmdSearchUpdates { get; }
        IReactiveCommand CmdCancelDownload { get; }
        bool IsBusy { get; set; }
        SoftwareUpdateListItem SelectedUpdateListItem { get; set; }
        IReactiveCommand CmdDeleteUpdate { get; }
    }
}
