/*
 * Returns a status, the session id and a ClientId Guid, all serialized; ClientId is Guid.Empty
 * unless set, and OperationSuccessful is not sent.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSubscribeResult : IResult
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsSubscriptionResultCode Status { get; set; }

        [DataMember]
        public Guid ClientId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
