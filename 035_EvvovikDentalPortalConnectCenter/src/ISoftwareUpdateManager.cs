/*
 * Product-level update operations: finding updates, getting download URLs, starting installation,
 * checking installed state, and keeping two kinds of ignore state, namely ignored updates per
 * product and ignored ready-to-install notifications keyed by update uid.
 */
using System;
using System.Collections.Generic;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface ISoftwareUpdateManager
    {
        IEnumerable<SoftwareUpdateResponse> GetUpdates(SoftwareProductClient product);
        void AddToIgnoredUpdates(SoftwareProductClient softwareProduct, SoftwareUpdate update, Guid sessionId);
        GetDownloadUrlResult GetDownloadUrl(Guid updateUid, Guid sessionUid);
        ExecuteDownloadedFileResultCode StartInstallation(SoftwareProductClient softwareProduct, SoftwareUpdate softwareUpdate, Guid sessionId);

        bool IsAlreadyInstalled(SoftwareProductClient product);
        bool IsAlreadyInstalledOrNewer(SoftwareProductClient product);

        /// <summary>
        /// Keyed only by the update uid, apart from the per-product AddToIgnoredUpdates list.
        /// </summary>
        void IgnoreReadyToInstallNotification(Guid softwareUpdateUid);
        bool IsInstallNotificationIgnored(Guid softwareUpdateUid);
        bool IsUpdateIgnored(SoftwareProductClient softwareProduct, SoftwareUpdate update);
    }
}
