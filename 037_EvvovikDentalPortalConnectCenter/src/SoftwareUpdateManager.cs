/*
 * Decides which updates to offer for an installed product and keeps the user's choices across
 * runs. GetUpdates first checks a per-product search log, so a product is queried again only on a
 * later calendar day after a successful search. It then asks the data manager, converts each
 * result and drops updates that are already installed or ignored. The ignore lists and search log
 * live in memory, are written to an XML state file after every change and are read back once in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ReactiveUI;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DataConversion;
using EvvovikCleaner;
using Evvovik.ConnectCenter.AutoUpdate.InterfacesNova;
using Evvovik.Toolbox.Xml;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    public class SoftwareUpdateManager : ISoftwareUpdateManager
    {
        private readonly IDataManager _dataManager;
        private readonly IDownloadManager _downloadManager;
        internal readonly FileInfo StateFile;
        internal object StateFileLock = new object();
        private readonly IConfigManager _configManager;
        /// <summary>
        /// These three lists are what SaveCurrentState serializes. RestoreLastState replaces the
        /// instances rather than filling them, so a reference taken before a restore points to a
        /// list that is no longer saved.
        /// </summary>
        private IReactiveList<SoftwareUpdateResponse> _ignoredUpdateNotifications = new ReactiveList<SoftwareUpdateResponse>();
        internal IReactiveList<UpdateSearchLogEntry> SearchLog = new ReactiveList<UpdateSearchLogEntry>();
        private IReactiveList<Guid> _ignoredReadyToInstallNotifications = new ReactiveList<Guid>();
        
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SoftwareUpdateManager(IDataManager dataManager, IDownloadManager downloadManager, IConfigManager configManager)
        {
            this._downloadManager = downloadManager;
            this._dataManager = dataManager;
            _configManager = configManager;
            var stateFileName = Path.Combine(_configManager.AppDataDirectory.FullName, _configManager.SccUpdateManagerStateFileName);
            StateFile = new FileInfo(stateFileName);
            // Runs before any public call, so ignore checks and the daily search limit already see
            // saved state; a missing file keeps the empty lists from the field initializers.
            RestoreLastState();
        }

        internal void SaveCurrentState()
        {
            lock (StateFileLock)
            {
                try
                {
                    var serialized = new SoftwareUpdateManagerState
                    {
                        IgnoredProducts = _ignoredUpdateNotifications.ToList(), 
                        SearchLogEntries = SearchLog.ToList(),
                        IgnoredReadyToInstallNotifications = _ignoredReadyToInstallNotifications.ToList()
                    };

                    XmlHelper.SaveXml(serialized, StateFile);
                }
                catch (Exception ex)
                {
                    // Only these two exception types are logged and swallowed, so callers such as
                    // AddToIgnoredUpdates keep their in-memory change even when the file cannot be
                    // written. Any other exception propagates.
                    if (ex is InvalidOperationException || ex is IOException)
                    {
                        Log.Log.Error("Could not save SoftwareUpdateManager's state due to exception", ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        internal void RestoreLastState()
        {
            lock (StateFileLock)
            {
                try
                {
                    if (!StateFile.Exists)
                    {
                        return;
                    }

                    var restored = XmlHelper.LoadXml<SoftwareUpdateManagerState>(StateFile);
                    if (restored != null)
                    {
                        // A list absent from the file comes back null and becomes an empty list
                        // here, so later Add and Any calls work on a real list.
                        _ignoredUpdateNotifications = new ReactiveList<SoftwareUpdateResponse>(restored.IgnoredProducts ?? Enumerable.Empty<SoftwareUpdateResponse>());
                        SearchLog = new ReactiveList<UpdateSearchLogEntry>(restored.SearchLogEntries ?? Enumerable.Empty<UpdateSearchLogEntry>());
                        _ignoredReadyToInstallNotifications = new ReactiveList<Guid>(restored.IgnoredReadyToInstallNotifications ?? Enumerable.Empty<Guid>());
                    }
                }
                catch (InvalidOperationException ie)
                {
                    Log.Log.Error("Could not restore last state due to exception when reading state file " + StateFile, ie);
                }
                catch (IOException ioex)
                {
                    Log.Log.Error("Could not restore last state due to IOException", ioex);
                }
            }
        }

        public IEnumerable<SoftwareUpdateResponse> GetUpdates(SoftwareProductClient product)
        {
            if (!ShouldSearchUpdates(product))
            {
                return Enumerable.Empty<SoftwareUpdateResponse>();
            }

            // Trims the version and removes one trailing dot before the query, so " 5.2.1. "
            // becomes "5.2.1", while "5.2.." only loses its last dot. The product object keeps its
            // original version.
            string productVersion = product.Version.Trim();
            if (productVersion.EndsWith("."))
            {
                productVersion = productVersion.Substring(0, productVersion.Length - 1);
            }

            GetUpdatesResult result = _dataManager.GetUpdates(product.Name, productVersion, product.JsonPayload);
            // The Select and both Where filters are deferred. IsAlreadyInstalled and
            // IsUpdateIgnored run when the caller enumerates the result, and again on every
            // further enumeration, not here.
            IEnumerable<SoftwareUpdateResponse> updates = result.Updates.Select(x => new SoftwareUpdateResponse
            {
                SessionId = result.SessionId,
                ForProduct = product,
                Update = DataConvertHelper.ConvertToSoftwareUpdate(x, product)
            })
            .Where(x => !IsAlreadyInstalled(x.Update.SoftwareProduct))
            .Where(x => !IsUpdateIgnored(product, x.Update));

            // The search is logged only when the data manager reported no error, so a failed query
            // does not block another try that day. Logging happens before the caller enumerates
            // the updates.
            if (!result.ErrorOccured)
            {
                LogUpdateSearch(product);
            }

            return updates;
        }

        public GetDownloadUrlResult GetDownloadUrl(Guid updateUid, Guid sessionUid)
        {
            return _dataManager.GetDownloadUrl(updateUid, sessionUid);
        }

        public void AddToIgnoredUpdates(SoftwareProductClient softwareProduct, SoftwareUpdate update, Guid sessionId)
        {
            var responseToWatch = new SoftwareUpdateResponse { SessionId = sessionId, ForProduct = softwareProduct, Update = update };
            _ignoredUpdateNotifications.Add(responseToWatch);

            SaveCurrentState();
        }

        public ExecuteDownloadedFileResultCode StartInstallation(SoftwareProductClient softwareProduct, SoftwareUpdate softwareUpdate, Guid sessionId)
        {
            // The installation-start log runs on a thread-pool task that is not awaited, so the
            // installer launch does not wait for it and a failure there never reaches the return
            // value.
            Task.Run(() => _dataManager.LogInstallationStarted(softwareUpdate, sessionId));
            return _downloadManager.ExecuteDownloadedFile(softwareUpdate, null);
        }

        internal UpdateSearchLogEntry GetLastLoggedSearch(SoftwareProductClient product)
        {
            // An entry matches on base directory and name ignoring case, and on version by exact
            // ordinal string equality, so "5.2.1" and "5.2.1 " are different products here. The
            // first match wins.
            return SearchLog.Select(p => new { p, prod = p.SoftwareProduct })
                        .Where(i => i.prod != null && string.Equals(i.prod.ApplicationBaseDirectory, product.ApplicationBaseDirectory, StringComparison.OrdinalIgnoreCase) && string.Equals(i.prod.Name, product.Name, StringComparison.OrdinalIgnoreCase) && i.prod.Version == product.Version)
                        .Select(i => i.p)
                        .FirstOrDefault();
        }

        internal bool ShouldSearchUpdates(SoftwareProductClient product)
        {
            UpdateSearchLogEntry lastSearch = GetLastLoggedSearch(product);
            if (lastSearch == null)
            {
                // Search allowed because product has not been searched at all.
                return true;
            }

            // Compares local calendar dates, not elapsed time. A search at 23:59 allows another at
            // 00:01 the next day, while searches at 00:30 and 23:30 on one date allow only the
            // first.
            if (DateTime.Now.Date == lastSearch.LastSearched.Date)
            {
                Log.Log.Info("Won't search for updates because of search log entry: " + lastSearch);
                return false;
            }

            return true;
        }

        internal void LogUpdateSearch(SoftwareProductClient product)
        {
            UpdateSearchLogEntry lastSearch = GetLastLoggedSearch(product);
            if (lastSearch == null)
            {
                // No Search logged so far
                lastSearch = new UpdateSearchLogEntry
                                   {
                                       SoftwareProduct = product,
                                       LastSearched = DateTime.Now
                                   };
                this.SearchLog.Add(lastSearch);
            }
            else
            {
                // The existing entry is updated in place with the new product reference, so the
                // log grows only when a new product is searched.
                lastSearch.SoftwareProduct = product;
                lastSearch.LastSearched = DateTime.Now;
            }

            SaveCurrentState();
        }

        public bool IsUpdateIgnored(SoftwareProductClient softwareProduct, SoftwareUpdate update)
        {
            // Unlike the search log, version is compared ignoring case here. An ignore entry
            // applies only to the same update Uid for the same product name, version and base
            // directory.
            return _ignoredUpdateNotifications.Any(x => x.ForProduct.Version.Equals(softwareProduct.Version, StringComparison.OrdinalIgnoreCase)
                && x.ForProduct.Name.Equals(softwareProduct.Name, StringComparison.OrdinalIgnoreCase)
                && x.ForProduct.ApplicationBaseDirectory.Equals(softwareProduct.ApplicationBaseDirectory, StringComparison.OrdinalIgnoreCase)
                && x.Update.Uid == update.Uid);
        }

        public bool IsAlreadyInstalled(SoftwareProductClient product)
        {
            try
            {
                var pm = new EvvovikProductManager();
                // Any exception yields false, so an error here lets the update through the
                // GetUpdates filter instead of hiding it.
                var isInstalled = pm.IsProductVersionInstalled(product.Name, product.Version);
                return isInstalled;
            }
            catch (Exception ex)
            {
                Log.Log.Error("IsAlreadyInstalled threw an exception and will return false. " + ex);  
                return false;
            }
        }

        public bool IsAlreadyInstalledOrNewer(SoftwareProductClient product)
        {
            try
            {
                var pm = new EvvovikProductManager();
                var empty = new string[] { };
                var installedProducts = pm.FindInstalledProductCodesGenerically(empty);
                var defaultFilter = new[] { "" };
                pm.FindProductsGenerically(defaultFilter, true);
                // Walks every installed product code. Codes without a definition are logged and
                // skipped, and the first definition whose base name matches and whose version is
                // at least the product's version returns true.
                foreach (var product1 in installedProducts)
                {
                    string product1Id = product1;
                    var productInfo = pm.GetProductDefinition(product1Id);
                    if (productInfo == null)
                    {
                        Log.Log.WarnFormat("No productInfo found for productCode=\"{0}\"", product1Id);
                        continue;
                    }
                    if (DefinedProductNames.IsEqual(productInfo.AppBaseName, product.Name))
                    {
                        // possible productInfo found!
                        var productInstalledVersion = string.Format("{0}.{1}", productInfo.BaseFullVersion,productInfo.BuildVersion);
                        var isHigherOrEqual = IsVersionHigherOrEqual(product.Version, productInstalledVersion);
                        if (isHigherOrEqual)
                        {
                            // found a matching installed product and its (equal or higher) version!
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Log.Error("IsAlreadyInstalled threw an exception and will return false. " + ex);
                return false;
            }
        }

        public void IgnoreReadyToInstallNotification(Guid softwareUpdateUid)
        {
            // Duplicates are appended unchecked; IsInstallNotificationIgnored uses Any, so
            // repeated ignores give the same answer and only lengthen the saved list.
            _ignoredReadyToInstallNotifications.Add(softwareUpdateUid);

            SaveCurrentState();
        }

        public bool IsInstallNotificationIgnored(Guid softwareUpdateUid)
        {
            return _ignoredReadyToInstallNotifications.Any(x => x == softwareUpdateUid);
        }

        internal bool IsVersionHigherOrEqual(string baseVersion, string checkVersion)
        {
            try
            {
                var baseV = new Version(baseVersion);
                var checkV = new Version(checkVersion);

                return (checkV >= baseV);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
