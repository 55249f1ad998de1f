/*
 * Serializable reply giving two separate counts for the cart, orders and restorations, with a
 * result code and the constructor's session id.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetOrdersInCartCountResult : IResult
    {
        public wsGetOrdersInCartCountResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public GetOrdersInCartCountResultCode Status { get; set; }

        /// <summary>
        /// Both counts default to 0, so an unset reply reads as an empty cart.
        /// </summary>
        [DataMember]
        public int OrderCount { get; set; }

        [DataMember]
        public int RestorationCount { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
