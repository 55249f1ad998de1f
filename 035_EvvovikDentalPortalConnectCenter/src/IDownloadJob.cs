/*
 * State of one download: its product, update, status, progress and session id, all settable.
 */
using System;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface IDownloadJob
    {
        SoftwareProductClient SoftwareProductClient { get; set; }
        SoftwareUpdate SoftwareUpdate { get; set; }
        DownloadStatus Status { get; set; }
        double Progress { get; set; }
        Guid SessionId { get; set; }
    }
}
