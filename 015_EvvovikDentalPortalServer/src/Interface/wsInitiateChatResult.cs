/*
 * Serializable reply for starting a chat, returning the created chat and a result code; the
 * session id and the success flag are not serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsInitiateChatResult : IResult
    {
        [DataMember]
        public wsInitiateChatResultCode Status { get; set; }

        [DataMember]
        public wsChat NewChat { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
