/*
 * Serializable reply returning both identifiers of an order, a long number and a Guid, together
 * with a result code and the constructor's session id.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetOrderIdResult : IResult
    {
        public wsGetOrderIdResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public GetOrderIdResultCode Status { get; set; }

        /// <summary>
        /// Defaults to 0 when unset.
        /// </summary>
        [DataMember]
        public long OrderId { get; set; }

        [DataMember]
        public Guid OrderUid { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
