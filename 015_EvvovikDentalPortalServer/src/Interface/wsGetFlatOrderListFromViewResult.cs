/*
 * Serializable reply with a list of wsFlatOrder rows, a total count and the order-list result
 * code; its shape matches wsGetFlatOrderListResult member for member.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFlatOrderListFromViewResult : IResult
    {
        public wsGetFlatOrderListFromViewResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsGetOrderListResultCode Status { get; set; }

        /// <summary>
        /// Null by default, so a reply built without assigning it carries null rather than an empty
        /// list.
        /// </summary>
        [DataMember]
        public List<wsFlatOrder> Orders { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
