/*
 * Data contract describing an external partner by display name, internal name, external Guid and
 * connection status; each DataMember has no Name, so its property name is also its wire name.
 */
using System;
using System.Runtime.Serialization;
using wsUserConnectionStatus = Evvovik.DentalPortal.Server.Interface.WsUserConnectionStatus;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsExternalPartner
    {
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public String InternalPartnerName { get; set; }

        [DataMember]
        public Guid ExternalUid { get; set; }

        [DataMember]
        public wsUserConnectionStatus UserConnectionStatus { get; set; }
    }
}
