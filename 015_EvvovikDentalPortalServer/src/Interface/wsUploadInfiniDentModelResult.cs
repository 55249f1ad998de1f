/*
 * Returns a status and a single sign-on URL for an uploaded model, tagged with the constructor's
 * session id; the status reuses the order-creation result code type.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUploadInfiniDentModelResult : IResult
    {
        public wsUploadInfiniDentModelResult(Guid sessionId)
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
        /// Excluded from the data contract, so it is not serialized.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
