/*
 * Holds the updates found by a search, a session id and an error flag; Updates starts as an empty
 * list, so it is null only if null is assigned.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public class GetUpdatesResult
    {
        public GetUpdatesResult()
        {
            Updates = new List<WsSoftwareUpdate>();
        }

        public IEnumerable<WsSoftwareUpdate> Updates { get; set; }
        public Guid SessionId { get; set; }
        public bool ErrorOccured { get; set; }
    }
}
