/*
 * Result listing software updates; the constructor starts the list empty rather than null, but the
 * public setter can still replace it.
 */
using System.Collections.Generic;


namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsGetUpdateResult : AbstractWsResult
    {
        public WsGetUpdateResult()
        {
            this.SoftwareUpdates = new List<WsSoftwareUpdate>();
        }
        public List<WsSoftwareUpdate> SoftwareUpdates { get; set; }
    }
}
