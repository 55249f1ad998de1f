/*
 * Serializable reply returning wsFlatPortalClientOrder rows, a total count and the order-list
 * result code shared by the other list replies, for the constructor's session.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFlatPortalClientOrderListResult : IResult
    {
        public wsGetFlatPortalClientOrderListResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsGetOrderListResultCode Status { get; set; }

        /// <summary>
        /// Left null unless assigned; an unset list goes out as null, not as an empty list.
        /// </summary>
        [DataMember]
        public List<wsFlatPortalClientOrder> Orders { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
