/*
 * Only Status is serialized; OperationSuccessful and SessionId have no DataMember, so the client
 * never receives them.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUnsubscribeUserFromChatResult : IResult
    {
        [DataMember]
        public wsUnsubscribeUserFromChatResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
