/*
 * Request naming one update by Guid; its string form is JSON.
 */
using Newtonsoft.Json;
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsRequestGetDownloadUrl : AbstractWsRequest
    {
        public Guid UpdateUid { get; set; }

        /// <summary>
        /// The JSON also includes the inherited SessionUid alongside UpdateUid.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
