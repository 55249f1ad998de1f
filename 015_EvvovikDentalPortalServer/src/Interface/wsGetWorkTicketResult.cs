/*
 * Returns a work ticket as a byte array together with its order number, a result code and the
 * session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetWorkTicketResult : IResult
    {
        public wsGetWorkTicketResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetWorkTicketResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public byte[] WorkTicket { get; set; }

        /// <summary>
        /// OrderNumber is a long, not nullable, and reads 0 when unset.
        /// </summary>
        [DataMember]
        public long OrderNumber { get; set; }

        /// <summary>
        /// OperationSuccessful is not a DataMember and stays on the server side.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
