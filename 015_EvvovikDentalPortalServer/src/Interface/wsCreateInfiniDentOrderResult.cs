/*
 * Carries the outcome of creating an order: a status code, a single sign-on URL and a timeout
 * flag, all serialized, plus the constructor's session id.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCreateInfiniDentOrderResult : IResult
    {
        public wsCreateInfiniDentOrderResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public CreateInfiniDentOrderResultCode Status { get; set; }

        [DataMember]
        public string SingleSignOnUrl { get; set; }

        /// <summary>
        /// Left out of the data contract, so the client never receives it.
        /// </summary>
        public bool OperationSuccessful { get; set; }

        [DataMember]
        public bool TimeoutOccurred { get; set; }
    }
}
