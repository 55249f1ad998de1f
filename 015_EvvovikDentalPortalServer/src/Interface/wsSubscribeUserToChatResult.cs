/*
 * Carries a single serialized status code; OperationSuccessful and SessionId lack DataMember and
 * are not sent.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSubscribeUserToChatResult : IResult
    {
        [DataMember]
        public wsSubscribeUserToChatResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
