/*
 * SignalR hub that asks an external scan program for a .dixd export and tells the waiting client
 * when the file appears. RequestScan records which connection waits for which id and points one
 * static FileSystemWatcher at the export folder. StartScan then launches the program with patient
 * arguments and the export path. The watcher events look up the waiting connection by file name,
 * push the file path to it and drop the subscription. Subscriptions and the watcher are static, so
 * every hub instance and client shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Evvovik.Launcher.Plugin.CerecService.Data;

namespace Evvovik.Launcher.Plugin.CerecService
{
    public class CerecHub : Hub
    {
        /// <summary>
        /// Maps a request id, which is the export file name without extension, to the connection
        /// that waits for it; a second request with the same id replaces the earlier connection.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> Subscriptions = new ConcurrentDictionary<string, string>();
        private static FileSystemWatcher _fileSystemWatcher;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set while NotifyForDxdFile pushes to a client, so OnDisconnected leaves the
        /// subscriptions alone during that call; the finally block there resets it.
        /// </summary>
        private bool CallingHelper { get; set; } = false;

        public override Task OnDisconnected(bool stopCalled)
        {
            Logger.Trace("OnDisconnected {0}", stopCalled);
            // A subscription is removed only when stopCalled is true and no notification is
            // running; timeout disconnects go straight to the base call.
            if (CallingHelper || !stopCalled)
            {
                return base.OnDisconnected(stopCalled);
            }

            KeyValuePair<string, string> foundSubscription = new KeyValuePair<string, string>();
            // Takes the first subscription owned by this connection; if none matches, the default
            // pair keeps a null value and the check below fails.
            foreach (var sub in Subscriptions.Where(subscription => subscription.Value == Context.ConnectionId))
            {
                foundSubscription = sub;
                break;
            }

            if (foundSubscription.Value == Context.ConnectionId)
            {
                Subscriptions.TryRemove(foundSubscription.Key, out var outValue);
                Logger.Trace("Remove from Subscriptions list Key: {0}, Value: {1}", foundSubscription.Key, outValue);
                if (_fileSystemWatcher != null)
                {
                    _fileSystemWatcher.EnableRaisingEvents = false;
                }
            }

            return base.OnDisconnected(true);
        }

        /// <summary>
        /// Request a scan from Cerec SW
        /// </summary>
        public async Task RequestScan(ServiceCerecDataDto dto)
        {
            if (dto == null)
            {
                Logger.Fatal("No dto data");
                return;
            }

            Logger.Info("RequestScan: {0}", dto.ToString());
            Logger.Debug("Subscriptions {0}, ConnectionId {1}", dto.Id, Context.ConnectionId);
            // The mapping must exist before the client gets the ACK and starts the scan, or the
            // notification for the new file would find no connection.
            Subscriptions[dto.Id] = Context.ConnectionId;

            try
            {
                // Start file watcher and wait until it's ready
                string filePath = DixdHelper.GetDixdFile(dto.Id, dto.ProductName);
                // The watcher is built once and reused, and each request only repoints its Path.
                // No Filter is set, so any created or renamed file in the folder raises an event,
                // and NotifyForDxdFile filters by extension.
                if (_fileSystemWatcher == null)
                {
                    _fileSystemWatcher = new FileSystemWatcher();
                    _fileSystemWatcher.Created += OnDixdFileCreated;
                    _fileSystemWatcher.Renamed += OnDixdFileRenamed;
                }

                try
                {
                    // if parent path doesn't exists, we wait until it exists
                    const int maxSecond = 120;
                    bool exists = false;
                    string path = Path.GetDirectoryName(filePath);
                    if (!string.IsNullOrEmpty(path))
                    {
                        exists = Directory.Exists(path);
                        // Polls up to 120 times, 500 ms apart, so the wait for the folder lasts at
                        // most about 60 seconds.
                        for (int i = 0; !exists && i < maxSecond; i++)
                        {
                            await Task.Delay(500);
                            exists = Directory.Exists(path);
                        }
                    }

                    if (!exists)
                    {
                        throw new HubException("Directory {0} doesn't exist.", path ?? "<unknown>");
                    }

                    _fileSystemWatcher.Path = Path.GetDirectoryName(filePath);

                    _fileSystemWatcher.EnableRaisingEvents = true;

                    // Tell the client that the service is ready to watching file system
                    Clients.Client(Context.ConnectionId).ReadyToWatchFile("ACK");
                    Logger.Trace("Ready to watch file");

                }
                catch (Exception)
                {
                    // A failure discards the shared watcher so the next request builds a fresh
                    // one. The rethrow reaches the outer handler, which logs it and sends the
                    // message to the caller as a HubException.
                    _fileSystemWatcher.Dispose();
                    _fileSystemWatcher = null;
                    throw;
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e);
                throw new HubException(e.Message);
            }
        }

        public void StartScan(ServiceCerecDataDto dto)
        {
            if (dto == null)
            {
                Logger.Info("No dto data");
                return;
            }

            Logger.Info("StartScan: {0}", dto.ToString());

            // Given the same id and product name, this is the same helper call as in RequestScan,
            // so the export path matches the watched folder.
            string dixdFilePath = DixdHelper.GetDixdFile(dto.Id, dto.ProductName);

            // Double quotes are stripped from each value so it cannot end its quoted argument
            // early, and a null value becomes empty; Lastname Smith "Jr" gives /ln="Smith Jr". The
            // export path is inserted as is, and the company value is not quoted.
            string parameters = $"/ln=\"{RemoveQuotes(dto.Lastname)}\"" +
                                $" /fn=\"{RemoveQuotes(dto.Firstname)}\"" +
                                $" /id=\"{RemoveQuotes(dto.Id)}\"" +
                                $" /bd=\"{RemoveQuotes(dto.Birthday)}\"" +
                                $" /export=\"{dixdFilePath}\"" +
                                $" /company={RemoveQuotes(dto.Company)}";

            string pathCerecProcess = ConfigurationLauncherController.GetProductNamePath(dto.ProductName);
            // An unknown product name or a failed lookup yields an empty path, and no process is
            // started.
            if (string.IsNullOrEmpty(pathCerecProcess))
            {
                Logger.Fatal("No product found!");
                return;
            }

            bool success = DixdHelper.StartProcess(pathCerecProcess, parameters, out var outResult);
            Logger.Debug(success);
        }

        private static string RemoveQuotes(object value)
        {
            // Returns null for null input, which string interpolation renders as empty.
            return value?.ToString().Replace("\"", string.Empty);
        }

        /// <summary>
        /// On file creation, we should inform the client
        /// </summary>
        private void OnDixdFileCreated(object sender, FileSystemEventArgs e)
        {
            Logger.Debug("File created: {0}", e.FullPath);
            NotifyForDxdFile(e.FullPath);
        }

        private void OnDixdFileRenamed(object sender, FileSystemEventArgs e)
        {
            Logger.Debug("File renamed: {0}", e.FullPath);
            NotifyForDxdFile(e.FullPath);
        }

        private void NotifyForDxdFile(string fileName)
        {
            // The extension check is case-sensitive.
            if (Path.GetExtension(fileName) != ".dixd")
            {
                Logger.Debug("NotifyForDxdFile: No DIXD file: {0}", fileName);
                return;
            }

            var id = Path.GetFileNameWithoutExtension(fileName);
            Logger.Debug("NotifyForDxdFile, ID: " + id);
            if (string.IsNullOrEmpty(id))
            {
                // A file named just .dixd has an empty id, so it is matched to whichever
                // subscription the dictionary enumerates first. With no subscriptions the key is
                // null, TryGetValue throws, and the catch below logs it.
                id = Subscriptions.FirstOrDefault().Key;
            }

            try
            {
                var callingId = Subscriptions.TryGetValue(id, out var targetId);
                if (callingId)
                {
                    CallingHelper = true;

                    Logger.Info("File created {0}", fileName);
                    Logger.Debug("Calling method from helper.");
                    // The path goes only to the connection registered for this id. The
                    // subscription is then dropped and the shared watcher stopped, so one export
                    // answers one request.
                    Clients.Client(targetId).DxdFileAvailable(fileName);

                    // Remove from dictionary
                    Subscriptions.TryRemove(id, out targetId);
                    _fileSystemWatcher.EnableRaisingEvents = false;
                }
                else
                {
                    Logger.Debug("Wrong ID <{0}>, nothing to do!", id);
                }

        }
            catch (Exception e)
            {
                Logger.Fatal(e);
            }
            finally
            {
                CallingHelper = false;
}
    }
}
}
