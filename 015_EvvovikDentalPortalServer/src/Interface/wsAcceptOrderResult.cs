/*
 * Reports the outcome of accepting an order with a result code and the session id the request came
 * with.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Implementation;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsAcceptOrderResult : IResult
    {
        public wsAcceptOrderResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public AcceptOrderResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is not a DataMember, so clients never see it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
