/*
 * Serializable reply that returns a chat with a result code and the session id passed to the
 * constructor.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSetChatOrderResult : IResult
    {
        public wsSetChatOrderResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsSetChatOrderResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Null until the handler assigns a chat.
        /// </summary>
        [DataMember]
        public wsChat Chat { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
