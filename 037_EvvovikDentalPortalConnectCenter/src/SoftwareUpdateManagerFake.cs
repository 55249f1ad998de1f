/*
 * Implements ISoftwareUpdateManager with no state file, search log or filtering: every member
 * returns at once with a fixed answer, and only GetUpdates reaches the data manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates {

	public class SoftwareUpdateManagerFake : ISoftwareUpdateManager {
		private IDataManager _dataManager;
		private IDownloadManager _downloadManager;

		public SoftwareUpdateManagerFake(IDataManager dataManager, IDownloadManager downloadManager) {
			this._dataManager = dataManager;
			this._downloadManager = downloadManager;
		}

		public IEnumerable<SoftwareUpdateResponse> GetUpdates(SoftwareProductClient product) {
			// Passes the version untrimmed with an empty payload and maps every returned update
			// without the installed or ignored checks. SessionId stays at its default, and with no
			// daily limit each call queries again.
			return _dataManager.GetUpdates(product.Name, product.Version, "").Updates.Select(x => new SoftwareUpdateResponse {
				ForProduct = product,
				Update = DataConversion.DataConvertHelper.ConvertToSoftwareUpdate(x, product)
			});
		}

		public void AddToIgnoredUpdates(SoftwareProductClient softwareProduct, SoftwareUpdate update, Guid sessionId) {
		}

		public GetDownloadUrlResult GetDownloadUrl(Guid updateUid, Guid sessionUid) {
			// Returns a fixed Ok result with a constant download address without asking the data
			// manager, so both ids are ignored.
			return new GetDownloadUrlResult {
				DownloadUri = "http://updates.example/cdn/DummyUpdate.exe",
				ResultCode = GetDownloadUrlResult.GetDownloadUrlResultCode.Ok
			};
		}

		public ExecuteDownloadedFileResultCode StartInstallation(SoftwareProductClient softwareProduct, SoftwareUpdate softwareUpdate, Guid sessionId) {
			return ExecuteDownloadedFileResultCode.Success;
		}

		public bool IsAlreadyInstalled(SoftwareProductClient product) {
			return false;
		}

		public bool IsAlreadyInstalledOrNewer(SoftwareProductClient product) {
			return false;
		}

		public void IgnoreReadyToInstallNotification(Guid softwareUpdateUid) {
			
		}

		public bool IsInstallNotificationIgnored(Guid softwareUpdateUid) {
			return false;
		}

		public bool IsUpdateIgnored(SoftwareProductClient softwareProduct, SoftwareUpdate update) {
			return false;
		}
	}
}
