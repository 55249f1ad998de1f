/*
 * Holds the three lists SoftwareUpdateManager writes to and reads back from its XML state file; a
 * list absent from the file loads as null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    [XmlRoot]
    public class SoftwareUpdateManagerState
    {
        public List<SoftwareUpdateResponse> IgnoredProducts { get; set; }

        public List<UpdateSearchLogEntry> SearchLogEntries { get; set; } 

        public List<Guid> IgnoredReadyToInstallNotifications { get; set; } 
    }
}
