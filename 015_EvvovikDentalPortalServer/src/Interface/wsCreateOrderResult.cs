/*
 * Serializable reply for creating an order, returning its Guid and an optional numeric order
 * number along with the result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCreateOrderResult : IResult
    {
        public wsCreateOrderResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public CreateOrderResultCode Status { get; set; }

        [DataMember]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Nullable, so the reply can carry no number at all; it is null until set.
        /// </summary>
        [DataMember]
        public long? OrderNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
