/*
 * Mirrors the download manager's job list into a bindable list of update items and drives
 * searching, downloading, installing, deleting and cancelling software updates through reactive
 * commands. Job additions and changes update or create list items, and job removals remove them.
 * The collection changes themselves are marshalled to the WPF dispatcher. Observers on the list
 * raise tray notifications: downloaded items that match a watched product offer a download, and
 * items that reach ReadyForInstallation offer installation once the update manager's checks pass.
 * Searches run for the running application at construction and for each application reported
 * through OnNovaApplicationStarted, and their results return to the download manager as
 * not-started jobs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using ReactiveUI;
using Evvovik.ConnectCenter.AutoUpdate.InterfacesNova;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Properties;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.TrayControls;
using Evvovik.Connect.Logging.Interfaces;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel
{
    /// <summary>
    /// Also an INovaEventListener, so application-started events from outside add products to the
    /// set whose updates are searched and announced.
    /// </summary>
    public class UpdatesViewModel : ReactiveObject, IUpdatesViewModel, INovaEventListener
    {
        /// <summary>
        /// The declaring type of the current method is this class, so log entries are attributed to
        /// the view model.
        /// </summary>
        private static readonly IClassLogger Log = Connect.Logging.Frontend.Library.LoggerFactory.GetClassLogger(
            MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Backing field for SelectedUpdateListItem, which is set through CmdSelectUpdate.
        /// </summary>
        private SoftwareUpdateListItem _selectedUpdateListItem;
        private readonly IDownloadManager _downloadManager;
        private readonly ISoftwareUpdateManager _softwareUpdatesManager;
        private readonly IApplicationController _applicationController;
        /// <summary>
        /// Text shown with the busy indicator while an installation is hash-checked and launched.
        /// </summary>
        private string _busyIndicatorText;
        private bool _isBusy;
        private readonly ITrayIconController _trayIconController;
        /// <summary>
        /// Holds one item per download job, matched to its job by SoftwareUpdate.Uid. Change
        /// tracking lets ItemChanged fire when an item's properties change, and the throttled
        /// ready-for-installation pipeline depends on that.
        /// </summary>
        public IReactiveList<SoftwareUpdateListItem> UpdateList { get; set; }
        public IReactiveCommand CmdSelectUpdate { get; private set; }
        public IReactiveCommand CmdDownloadUpdate { get; private set; }
        public IReactiveCommand CmdInstallUpdate { get; private set; }
        public IReactiveCommand CmdSearchUpdates { get; private set; }
        public IReactiveCommand CmdDeleteUpdate { get; private set; }
        public IReactiveCommand CmdCancelDownload { get; private set; }

        /// <summary>
        /// Only _installUpdate sets this, so it changes only during the install flow.
        /// </summary>
        public string BusyIndicatorText
        {
            get { return _busyIndicatorText; }
            private set { this.RaiseAndSetIfChanged(ref _busyIndicatorText, value); }
        }

        /// <summary>
        /// True from the start of the hash check in _installUpdate until that method returns.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { this.RaiseAndSetIfChanged(ref _isBusy, value); }
        }

        /// <summary>
        /// Name and version pairs that already have a download-notification subscription. The lock
        /// in OnNovaApplicationStarted keeps a product from being subscribed twice, which would
        /// show each notification twice.
        /// </summary>
        private readonly IList<SoftwareProductClient> _subscribedNovaApplications = new List<SoftwareProductClient>();

        /// <summary>
        /// Subscriptions to the download manager are set up before existing jobs are loaded. Jobs
        /// removed during InitializeSoftwareUpdateItemList therefore still reach DownloadJobRemoved
        /// and leave the list.
        /// </summary>
        public UpdatesViewModel(IDownloadManager downloadManager, ISoftwareUpdateManager softwareUpdateManager, ITrayIconController trayIconController, IApplicationController applicationController)
        {
            _applicationController = applicationController;
            _downloadManager = downloadManager;
            _softwareUpdatesManager = softwareUpdateManager;
            _trayIconController = trayIconController;
            UpdateList = new ReactiveList<SoftwareUpdateListItem>(){ChangeTrackingEnabled = true};

            var cmdSelectUpdate = ReactiveCommand.Create();
            cmdSelectUpdate.Subscribe(_selectUpdate);
            CmdSelectUpdate = cmdSelectUpdate;

            var cmdDownloadUpdate = ReactiveCommand.Create();
            cmdDownloadUpdate.Subscribe(_downloadUpdate);
            CmdDownloadUpdate = cmdDownloadUpdate;

            // The install command runs _installUpdate asynchronously with the selected list item
            // as its parameter.
            var cmdInstallUpdate = ReactiveCommand.CreateAsyncTask(_installUpdate);
            CmdInstallUpdate = cmdInstallUpdate;

            // The search runs GetUpdatesAsync, and its results go to DoSearchUpdates. That method
            // registers them as jobs, and the ItemsAdded handler then turns them into list items.
            var cmdUpdateSearch = ReactiveCommand.CreateAsyncTask(GetUpdatesAsync);
            cmdUpdateSearch.Subscribe(DoSearchUpdates);
            CmdSearchUpdates = cmdUpdateSearch;

            var cmdCancelDownload = ReactiveCommand.CreateAsyncTask(CancelDownloadAsync);
            CmdCancelDownload = cmdCancelDownload;

            // React to download job list changes from Download Manager

            downloadManager.DownloadJobs.ItemChanged.Subscribe(DownloadJobChanged);
            // Added and changed jobs share one handler. It updates the matching item or creates
            // one, so a change for a job that has no item yet still produces an item.
            downloadManager.DownloadJobs.ItemsAdded.Subscribe(DownloadJobAddedOrChanged);
            downloadManager.DownloadJobs.ItemsRemoved.Subscribe(DownloadJobRemoved);

            // Items that are already ReadyForInstallation when added, such as jobs loaded at
            // startup, notify at once. Items that later move into that state are caught by the
            // throttled pipeline below.
            UpdateList.ItemsAdded.Where(x => x.DownloadStatus == DownloadStatus.ReadyForInstallation).Subscribe(NewUpdateReadyForInstallation);
            // Throttle passes, per item, only the last change after 2 seconds of quiet, so a burst of
            // progress updates yields at most one ready-for-installation check, and only if the
            // item's final state is ReadyForInstallation. Throttle emits off the UI thread, which
            // is why the handler marshals to the dispatcher.
            UpdateList.ItemChanged.GroupBy(x => x.Sender).SelectMany(g => g.Throttle(TimeSpan.FromSeconds(2))).Where(x => x.Sender.DownloadStatus == DownloadStatus.ReadyForInstallation).Subscribe(UpdateListItemBecameReadyForInstallation);

            // Delete only removes the job. The list item disappears through the ItemsRemoved
            // subscription above.
            var cmdDeleteUpdate = ReactiveCommand.Create();
            cmdDeleteUpdate.Subscribe(DoDeleteUpdate);
            CmdDeleteUpdate = cmdDeleteUpdate;

            // Loads the jobs that existed before this view model was built, using the
            // subscriptions just set up.
            InitializeSoftwareUpdateItemList(_downloadManager.DownloadJobs);

            // Runs last, after every subscription is in place, so the search results for this
            // application reach the handlers.
            SearchSelfUpdates();
        }

        /// <summary>
        /// Describes the running application by its base directory and the product version of this
        /// assembly's file. Each call adds another ItemsAdded subscription before running the
        /// search.
        /// </summary>
        internal void SearchSelfUpdates()
        {
            var callingAssembly = typeof(UpdatesViewModel).Assembly;
            var fileVersion = FileVersionInfo.GetVersionInfo(callingAssembly.Location);
            var product = new SoftwareProductClient
            {
                ApplicationBaseDirectory = AppDomain.CurrentDomain.BaseDirectory,
                Name = "Evvovik Connect Center",
                Version = fileVersion.ProductVersion,
            };

            // Matches on the product the update targets, not on the update itself. The name and
            // version comparisons ignore case.
            UpdateList.ItemsAdded.Where(x => x.DownloadStatus == DownloadStatus.IsDownloaded && string.Equals(x.SoftwareProduct.Version, product.Version, StringComparison.OrdinalIgnoreCase) && string.Equals(x.SoftwareProduct.Name, product.Name, StringComparison.OrdinalIgnoreCase)).Subscribe(NewUpdateReadyForDownload);

            CmdSearchUpdates.Execute(product);
        }

        /// <summary>
        /// Parameters that are not list items are logged and otherwise ignored.
        /// </summary>
        internal void DoDeleteUpdate(object param)
        {
            var item = param as SoftwareUpdateListItem;
            if (item != null)
            {
                _downloadManager.RemoveJobAndMoveFileToTrash(item.SoftwareUpdate);
            }
            else
            {
                Log.Log.Error("DoDeleteUpdate: parameter is not a SoftwareUpdateListItem. " + param);
            }
        }

        /// <summary>
        /// Looks the job up by update Uid. Without a running Application, the item stays in the
        /// list and nothing is logged.
        /// </summary>
        internal void DownloadJobRemoved(IDownloadJob downloadJob)
        {
            var listItem = UpdateList.FirstOrDefault(x => x.SoftwareUpdate.Uid == downloadJob.SoftwareUpdate.Uid);
            if (listItem == null)
            {
                Log.Log.Error("A download job that was removed from download manager's list was not found in the gui's update list. UpdateUid=" + downloadJob.SoftwareUpdate.Uid);
            }
            else if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(() => UpdateList.Remove(listItem));
            }
        }

        /// <summary>
        /// Throttle delivers this off the UI thread, so the notification check is started from the
        /// dispatcher.
        /// </summary>
        internal void UpdateListItemBecameReadyForInstallation(IReactivePropertyChangedEventArgs<SoftwareUpdateListItem> eventArgs)
        {
            Application.Current.Dispatcher.Invoke(() => NewUpdateReadyForInstallation(eventArgs.Sender));
        }

        /// <summary>
        /// Install runs the same flow as the install command. Ignore records the update Uid, which
        /// makes later calls to ShowUpdateIsReadyForInstallNotification_WithConditions return
        /// early.
        /// </summary>
        private void ShowUpdateIsReadyForInstallNotification(SoftwareUpdateListItem item)
        {
            var caption = Strings.UpdateAvailableForInstallationPopupMsg + " " + item.SoftwareUpdate.NameLocalized;

            var actions = new List<TrayIconUserAction>
            {
                new TrayIconUserAction {Action = async () => await _installUpdate(item), Caption = Strings.InstallUpdateButtonCaption},
                new TrayIconUserAction { Caption = Strings.UpdateAvailableForInstallationIgnoreButtonCaption, Action = async () => await Task.Run(() => _softwareUpdatesManager.IgnoreReadyToInstallNotification(item.SoftwareUpdate.Uid)) }
            };

            _trayIconController.ShowNotificationWithUserAction(
                caption,
                Strings.UpdateAvailableForInstallationPopupTitle,
                TrayIconType.Info,
                actions);
        }

        /// <summary>
        /// The update manager checks run on a pool thread, so the caller, often the dispatcher, is
        /// not held up by them.
        /// </summary>
        internal void NewUpdateReadyForInstallation(SoftwareUpdateListItem item)
        {
            Task.Run(() => ShowUpdateIsReadyForInstallNotification_WithConditions(item));
        }

        /// <summary>
        /// Shows the install notification only if the product is not installed, the notification
        /// was not ignored, and no equal or newer version is installed. The three checks are made
        /// in that order.
        /// </summary>
        internal void ShowUpdateIsReadyForInstallNotification_WithConditions(SoftwareUpdateListItem item)
        {
            if (_softwareUpdatesManager.IsAlreadyInstalled(item.SoftwareUpdate.SoftwareProduct))
            {
                return;
            }

            if (_softwareUpdatesManager.IsInstallNotificationIgnored(item.SoftwareUpdate.Uid))
            {
                return;
            }

            if (_softwareUpdatesManager.IsAlreadyInstalledOrNewer(item.SoftwareUpdate.SoftwareProduct))
            {
                return;
            }

            // Runs on a pool thread here, so showing the notification is marshalled to the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(() => ShowUpdateIsReadyForInstallNotification(item));
        }

        /// <summary>
        /// The caption is the localized name and description on separate lines, and the localized
        /// info URL is passed along with it. Download runs StartDownload on a pool thread, and
        /// Ignore records the product, update and session.
        /// </summary>
        internal void NewUpdateReadyForDownload(SoftwareUpdateListItem item)
        {
            if (_softwareUpdatesManager.IsUpdateIgnored(item.SoftwareProduct, item.SoftwareUpdate))
            {
                Log.Log.DebugFormat("Not showing notification for Update (Uid={0}, Name={1}) because update has been ignored.", item.SoftwareUpdate.Uid, item.SoftwareUpdate.Name);
                return;
            }
            var caption = item.SoftwareUpdate.NameLocalized + "\n" + item.SoftwareUpdate.DescriptionLocalized;

            var actions = new List<TrayIconUserAction>
            {
                new TrayIconUserAction {Action = async () => await Task.Run(() => StartDownload(item)), Caption = Strings.DownloadUpdateButtonCaption},
                new TrayIconUserAction { Caption = Strings.UpdateAvailableForDownloadIgnore, Action = AddToIgnoredUpdates(item) }
            };

            _trayIconController.ShowNotificationWithUserAction(
                caption,
                Strings.UpdateAvailableForDownloadPopupTitle,
                item.SoftwareUpdate.InfoUrlLocalized,
                TrayIconType.Info,
                actions);
        }

        /// <summary>
        /// First asks the update manager for a download URL for this session, then hands it to the
        /// download manager.
        /// </summary>
        internal void StartDownload(SoftwareUpdateListItem updateListItem)
        {
            var downloadUrlResult = _softwareUpdatesManager.GetDownloadUrl(updateListItem.SoftwareUpdate.Uid, updateListItem.SessionId);
            switch (downloadUrlResult.ResultCode)
            {
                // Error and Retry end here without any message.
                case GetDownloadUrlResult.GetDownloadUrlResultCode.Error:
                case GetDownloadUrlResult.GetDownloadUrlResultCode.Retry:
                    return;
                // Removing the job also removes the list item through DownloadJobRemoved.
                case GetDownloadUrlResult.GetDownloadUrlResultCode.UpdateNotFound:
                    _downloadManager.RemoveJobAndMoveFileToTrash(updateListItem.SoftwareUpdate);
                    _trayIconController.ShowNotification(Strings.UpdateNotAvailableAnymoreMsg + " \n" + updateListItem.SoftwareUpdate.NameLocalized, Strings.Error, TrayIconType.Error);
                    return;
            }
            // Result codes not listed below end without any feedback.
            switch (_downloadManager.StartDownload(updateListItem.SoftwareUpdate, updateListItem.SoftwareProduct, updateListItem.SessionId, downloadUrlResult.DownloadUri))
            {
                case StartDownloadResultCode.Success:
                    // A started download brings the main window forward so its progress can be
                    // seen.
                    _applicationController.RestoreMainWindow();
                    return;
                case StartDownloadResultCode.FreeSpaceDiskFullError:
                    _trayIconController.ShowNotification(Strings.DownloadFailedNotEnoughDiskSpaceTrayMsg, Strings.Error, TrayIconType.Error);
                    return;
                case StartDownloadResultCode.StartFailedWithException:
                    _trayIconController.ShowNotification(Strings.DownloadStartFailedWithException + "\n" + updateListItem.SoftwareUpdate.Name, Strings.Error, TrayIconType.Error);
                    return;

            }
        }

        /// <summary>
        /// Returns a closure over the item, so the ignore entry uses that item's product, update
        /// and session when the button is pressed.
        /// </summary>
        private Action AddToIgnoredUpdates(SoftwareUpdateListItem item)
        {
            return () => _softwareUpdatesManager.AddToIgnoredUpdates(item.SoftwareProduct, item.SoftwareUpdate, item.SessionId);
        }

        /// <summary>
        /// Each response becomes a not-started job that keeps its own target product and session
        /// id.
        /// </summary>
        private void DoSearchUpdates(IEnumerable<SoftwareUpdateResponse> items)
        {
            foreach (var update in items)
            {
                _downloadManager.AddDownloadNotStarted(update.Update, update.ForProduct, update.SessionId);
            }
        }

        /// <summary>
        /// Enumerates a ToList snapshot, because removing jobs inside the loop changes the download
        /// manager's list. Each item is added before its job may be removed, so DownloadJobRemoved
        /// can find it.
        /// </summary>
        internal void InitializeSoftwareUpdateItemList(IReactiveList<IDownloadJob> downloadJobs)
        {
            foreach (var job in downloadJobs.ToList())
            {
                var item = new SoftwareUpdateListItem(job.SoftwareUpdate, job.SoftwareProductClient, job.SessionId)
                {
                    DownloadProgress = job.Progress,
                    DownloadStatus = job.Status
                };
                Application.Current.Dispatcher.Invoke(() => UpdateList.Add(item));

                // The job is removed from the download manager after its list item is created;
                // removal raises ItemsRemoved, which looks the item up in UpdateList.
                if (_softwareUpdatesManager.IsAlreadyInstalled(job.SoftwareUpdate.SoftwareProduct))
                {
                    // An update whose product is already installed needs no file, so its job and
                    // file are discarded.
                    _downloadManager.RemoveJobAndMoveFileToTrash(job.SoftwareUpdate);
                    continue;
                }

                if (job.Status == DownloadStatus.InstallationStarted)
                {
                    // An installation that was started earlier is checked in the background and
                    // cleaned up if the product is now at that version or newer.
                    Task.Run(() => RemoveJobIfInstalledOrNewerAsync(job.SoftwareUpdate.SoftwareProduct, job.SoftwareUpdate));
                }
            }
        }

        /// <summary>
        /// Runs synchronously; its only caller wraps it in Task.Run.
        /// </summary>
        private void RemoveJobIfInstalledOrNewerAsync(SoftwareProductClient product, SoftwareUpdate softwareUpdate)
        {
            if (_softwareUpdatesManager.IsAlreadyInstalledOrNewer(product))
            {
                _downloadManager.RemoveJobAndMoveFileToTrash(softwareUpdate);
            }
        }

        /// <summary>
        /// A parameter that is not a SoftwareProductClient reaches GetUpdates as null.
        /// </summary>
        private async Task<IEnumerable<SoftwareUpdateResponse>> GetUpdatesAsync(object o)
        {
            return await Task.Run(() => _softwareUpdatesManager.GetUpdates(o as SoftwareProductClient));
        }

        /// <summary>
        /// Only the job that raised the change is needed.
        /// </summary>
        private void DownloadJobChanged(IReactivePropertyChangedEventArgs<IDownloadJob> eventArgs)
        {
            IDownloadJob job = eventArgs.Sender;
            DownloadJobAddedOrChanged(job);
        }

        /// <summary>
        /// Only the Add is dispatched. Status and progress on an existing item are set on the
        /// thread that raised the job event.
        /// </summary>
        private void DownloadJobAddedOrChanged(IDownloadJob job)
        {
            SoftwareUpdateListItem updateItem = UpdateList.Where(item => item.SoftwareUpdate.Uid == job.SoftwareUpdate.Uid).FirstOrDefault();
            if (updateItem != null)
            {
                // Updates when progress moved by more than 1% of the new value, or when the status
                // changed. With job progress 50, an item at 49.6 differs by 0.4, which is not
                // above 0.5, so it is skipped unless the status changed. An item at 49.4 is
                // updated. When the new progress is 0, any difference counts.
                if (Math.Abs(job.Progress - updateItem.DownloadProgress) > 0.01 * job.Progress
                    || updateItem.DownloadStatus != job.Status)
                {
                    updateItem.DownloadStatus = job.Status;
                    updateItem.DownloadProgress = job.Progress;
                    if (updateItem.DownloadStatus == DownloadStatus.Failed)
                    {
                        // Sits inside the change check, so repeated job events with the same
                        // Failed status and progress do not prompt again.
                        DownloadFailedAskForRestart(updateItem);
                    }
                }
            }
            else
            {
                updateItem = new SoftwareUpdateListItem(job.SoftwareUpdate, job.SoftwareProductClient, job.SessionId)
                {
                    DownloadProgress = job.Progress,
                    DownloadStatus = job.Status
                };
                Application.Current.Dispatcher.Invoke(() => UpdateList.Add(updateItem));
            }
        }

        /// <summary>
        /// Yes restarts the download. No cancels it and deletes the file on a pool thread.
        /// </summary>
        internal void DownloadFailedAskForRestart(SoftwareUpdateListItem updateListItem)
        {
            var actions = new List<TrayIconUserAction>
            {
                new TrayIconUserAction {Action = async () => await _restartDownload(updateListItem, updateListItem.SoftwareProduct), Caption = Strings.Yes},
                new TrayIconUserAction { Action = async () => await Task.Run(() => _downloadManager.CancelAndDeleteDownload(updateListItem.SoftwareUpdate, updateListItem.SoftwareProduct)), Caption = Strings.No }
            };

            _trayIconController.ShowNotificationWithUserAction(Strings.DownloadFailedAskForRestart, Strings.Error, TrayIconType.Error, actions);
        }

        /// <summary>
        /// The cancel completes on the dispatcher before the new download starts, so StartDownload
        /// also runs on the UI thread.
        /// </summary>
        internal async Task _restartDownload(SoftwareUpdateListItem updateListItem, SoftwareProductClient product)
        {
            await Application.Current.Dispatcher.InvokeAsync(() => _downloadManager.CancelAndDeleteDownload(updateListItem.SoftwareUpdate, product));
            await Application.Current.Dispatcher.InvokeAsync(() => StartDownload(updateListItem));
        }

        /// <summary>
        /// Refuses updates whose product is already installed. Otherwise it hash-checks the file,
        /// then starts the installer or offers a fresh download.
        /// </summary>
        internal async Task _installUpdate(object pUpdateListItem)
        {
            var updateListItem = pUpdateListItem as SoftwareUpdateListItem;
            if (updateListItem == null)
            {
                throw new ArgumentException("Parameter given to _installUpdate is not of type SoftwareUpdateListItem");
            }

            if (_softwareUpdatesManager.IsAlreadyInstalled(updateListItem.SoftwareUpdate.SoftwareProduct))
            {
                _trayIconController.ShowNotification(Strings.UpdateAlreadyInstalledMsg + "\n " + updateListItem.SoftwareUpdate.NameLocalized, Strings.Error, TrayIconType.Error);
                return;
            }

            // Shows the busy state and restores the main window before the hash check starts on a
            // pool thread.
            IsBusy = true;
            BusyIndicatorText = Strings.UpdateDownloadedFileHashcheckRunning;
            _applicationController.RestoreMainWindow();
            var hashCheckResult = await Task.Run(() => _downloadManager.HashCheckSoftwareUpdate(updateListItem.SoftwareUpdate));

            // A null result is reported as the downloaded file not being found.
            if (hashCheckResult == null)
            {
                _trayIconController.ShowNotification(Strings.UpdateDownloadedFileNotFound, Strings.Error, TrayIconType.Error);
                IsBusy = false;
                return;
            }

            if (hashCheckResult.Value)
            {
                BusyIndicatorText = Strings.UpdateDownloadedFileExecuting;
                // The installer starts on a pool thread with the item's product, update and
                // session.
                ExecuteDownloadedFileResultCode result = await Task.Run(() => _softwareUpdatesManager.StartInstallation(updateListItem.SoftwareProduct, updateListItem.SoftwareUpdate, updateListItem.SessionId));
                switch (result)
                {
                    case ExecuteDownloadedFileResultCode.SystemControlInstallerException:
                        _trayIconController.ShowNotification(Strings.UpdateDownloadedFileExecuteThrewException, Strings.Error, TrayIconType.Error);
                        break;
                    case ExecuteDownloadedFileResultCode.FileNotFound:
                        _trayIconController.ShowNotification(Strings.UpdateDownloadedFileNotFound, Strings.Error, TrayIconType.Error);
                        break;
                    case ExecuteDownloadedFileResultCode.Success:
                        // Marks the job by file name. On a later start,
                        // InitializeSoftwareUpdateItemList checks such jobs and removes them once
                        // the product is installed or newer.
                        _downloadManager.SetInstallationStarted(updateListItem.SoftwareUpdate.FileName);
                        Log.Log.DebugFormat("Software installer exited for software update {0} {1}",
                            updateListItem.SoftwareUpdate.Name,
                            updateListItem.SoftwareUpdate.FileName);
                        break;
                    case ExecuteDownloadedFileResultCode.UnknownFileExtensionException:
                        Log.Log.Error("A update with an unknown file extension was downloaded. FileName=" + updateListItem.SoftwareUpdate.FileName);
                        break;
                    // Other result codes end without a message.
                    default:
                        break;
                }
            }
            else
            {
                // After a failed hash check, Yes discards the file and downloads it again. No has
                // no action.
                var msgAndActions = new List<TrayIconUserAction>
                {
                    new TrayIconUserAction
                    {
                        Caption = Strings.Yes,
                        Action = async () => await _restartDownload(updateListItem, updateListItem.SoftwareProduct)
                    },
                    new TrayIconUserAction
                    {
                        Action = null,
                        Caption = Strings.No
                    }
                };
                _trayIconController.ShowNotificationWithUserAction(Strings.UpdateDownloadedFileHashcheckFailed, Strings.Error, TrayIconType.Error, msgAndActions);
            }
            // Reached after both the success and the hash-failure branches. The missing-file
            // branch clears IsBusy itself.
            IsBusy = false;
        }

        /// <summary>
        /// The download command parameter is expected to be a list item.
        /// </summary>
        private void _downloadUpdate(object cmdParameter)
        {
            var item = cmdParameter as SoftwareUpdateListItem;
            StartDownload(item);
        }

        /// <summary>
        /// Cancels and deletes on a pool thread so the command does not block the UI.
        /// </summary>
        private Task CancelDownloadAsync(object arg)
        {
            var updateListItem = arg as SoftwareUpdateListItem;
            return Task.Run(() => _downloadManager.CancelAndDeleteDownload(updateListItem.SoftwareUpdate, updateListItem.SoftwareProduct));
        }

        /// <summary>
        /// The select command parameter is cast to a list item. Anything else sets the selection to
        /// null.
        /// </summary>
        private void _selectUpdate(object o)
        {
            var item = o as SoftwareUpdateListItem;
            SelectedUpdateListItem = item;
        }

        /// <summary>
        /// Bound selection. It raises a change only when the value differs.
        /// </summary>
        public SoftwareUpdateListItem SelectedUpdateListItem
        {
            get { return _selectedUpdateListItem; }
            set { this.RaiseAndSetIfChanged(ref _selectedUpdateListItem, value); }
        }

        /// <summary>
        /// Builds a product from the event. It switches the UI language if translations exist for
        /// the event's culture, subscribes once per name and version, and runs a search. It then
        /// offers the newest downloaded update already in the list.
        /// </summary>
        public void OnNovaApplicationStarted(INovaApplicationStartedEventArgs eventArgs)
        {
            var softwareProduct = new SoftwareProductClient
            {
                Name = eventArgs.ProductName,
                Version = eventArgs.Version,
                ApplicationBaseDirectory = eventArgs.ApplicationBaseDirectory,
                JsonPayload = eventArgs.JsonPayload
            };
            var resourceHelper = new ResourceHelper();
            if (resourceHelper.TranslationsAvailable(eventArgs.CultureInfoName))
            {
                _applicationController.ChangeLanguage(eventArgs.CultureInfoName);
            }
            
            lock (_subscribedNovaApplications)
            {
                if (!_subscribedNovaApplications.Any(
                        x => SoftwareProductMatchesNameAndVersion(x, softwareProduct)))
                {
                    UpdateList.ItemsAdded
                        .Where(x => UpdatesMatchesProductNameAndVersion(x, softwareProduct) && x.DownloadStatus == DownloadStatus.IsDownloaded)
                        .Subscribe(NewUpdateReadyForDownload);
                    _subscribedNovaApplications.Add(softwareProduct);
                }
            }
            // Runs on every event, even for an already-subscribed product.
            CmdSearchUpdates.Execute(softwareProduct);

            // The subscription above only sees items added later, so an update that was already
            // downloaded is offered here. Versions are ordered as strings, highest first.
            var newestReadyToInstallUpdate = UpdateList
                .Where(x => UpdatesMatchesProductNameAndVersion(x, softwareProduct) && x.DownloadStatus == DownloadStatus.IsDownloaded)
                .OrderByDescending(x => x.SoftwareUpdate.SoftwareProduct.Version)
                .FirstOrDefault();

            if (newestReadyToInstallUpdate != null)
            {
                NewUpdateReadyForDownload(newestReadyToInstallUpdate);
            }
        }

        /// <summary>
        /// Name and version equality that ignores case.
        /// </summary>
        internal bool SoftwareProductMatchesNameAndVersion(SoftwareProductClient x, SoftwareProductClient product)
        {
            return string.Equals(x.Version, product.Version, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(x.Name, product.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Also requires the item to be downloaded, so it both filters and matches in the queries
        /// that use it.
        /// </summary>
        internal bool UpdatesMatchesProductNameAndVersion(SoftwareUpdateListItem x, SoftwareProductClient product)
        {
            return x.DownloadStatus == DownloadStatus.IsDownloaded
                   && string.Equals(x.SoftwareProduct.Version, product.Version, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(x.SoftwareProduct.Name, product.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
