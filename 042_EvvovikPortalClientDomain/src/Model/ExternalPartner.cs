using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's WsExternalPartner (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class ExternalPartner : Entity
    {
        public String Name { get; set; }
        public String InternalPartnerName { get; set; }
        public Guid ExternalUid { get; set; }
        public UserConnectionStatus UserConnectionStatus { get; set; }
        /// <summary>Whether the partner takes the current order (044 asks the server for each order).</summary>
        public bool ValidForOrder { get; set; }
        /// <summary>Whether the user's workflows let them link an account with the partner.</summary>
        public bool UserAllowedToLink { get; set; }
    }
}
