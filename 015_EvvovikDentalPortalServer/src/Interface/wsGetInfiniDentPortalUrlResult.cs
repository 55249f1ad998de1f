/*
 * Returns a portal URL with a status code; the session id is fixed at construction and is
 * serialized along with the URL and status.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetInfiniDentPortalUrlResult : IResult
    {
        public wsGetInfiniDentPortalUrlResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public GetInfiniDentPortalUrlResultCode Status { get; set; }

        [DataMember]
        public string PortalUrl { get; set; }

        /// <summary>
        /// Kept out of the data contract, so clients never see it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
