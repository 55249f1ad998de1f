/*
 * Acknowledges a sent message with the message's Uid, a client identification id and a creation
 * time, plus a status and session id; every member except OperationSuccessful is serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSendMessageResult : IResult
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsSendMessageResultCode Status { get; set; }

        [DataMember]
        public Guid MessageUid { get; set; }

        [DataMember]
        public Guid ClientIdentificationId { get; set; }

        /// <summary>
        /// A DateTime, so when unset it holds the default value rather than null.
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
