/*
 * Wraps a single chat message with a status code; only Message and Status are serialized, while
 * OperationSuccessful and SessionId stay on the server.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetMessageResult : IResult
    {
        [DataMember]
        public wsChatMessage Message { get; set; }

        [DataMember]
        public wsGetMessageResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
