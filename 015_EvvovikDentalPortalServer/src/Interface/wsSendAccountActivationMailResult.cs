/*
 * Serializable reply for sending an account activation mail, returning a result code and the
 * recipients as one string; the session id and the success flag are not serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSendAccountActivationMailResult : IResult
    {
        [DataMember]
        public SendAccountActivationMailResultCode Status { get; set; }

        [DataMember]
        public string Recipients { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
