/*
 * Returns a status and session id, both serialized; OperationSuccessful has no DataMember and
 * stays out of the payload.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUnsubscriptionResult : IResult
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsUnsubscriptionResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
