/*
 * Request holding one update's Guid plus the inherited session Guid, rendered as JSON by ToString.
 */
using Newtonsoft.Json;
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsRequestInstallationStarted : AbstractWsRequest
    {
        public Guid SoftwareUpdateUid { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
