/*
 * Component contract for server data calls: searching updates for a product version, fetching a
 * download URL per update and session, and logging that installation started.
 */
using System;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface IDataManager : IComponent
    {
        GetUpdatesResult GetUpdates(string productName, string softwareVersion, string jsonPayload);

        GetDownloadUrlResult GetDownloadUrl(Guid updateUid, Guid sessionUid);

        bool LogInstallationStarted(SoftwareUpdate softwareUpdate, Guid sessionId);
    }
}
