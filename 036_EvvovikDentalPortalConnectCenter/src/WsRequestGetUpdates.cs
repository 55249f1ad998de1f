/*
 * Update query for one product and its dongle serials; ToString yields JSON.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsRequestGetUpdates : AbstractWsRequest
    {
        public WsSoftwareProduct SoftwareProduct { get; set; }

        /// <summary>
        /// Left null unless set, in which case the JSON shows null.
        /// </summary>
        public List<string> DongleSerialNumbers { get; set; }
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
