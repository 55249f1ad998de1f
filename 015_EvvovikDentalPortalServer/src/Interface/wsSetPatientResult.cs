/*
 * Returns the outcome of saving a patient: a status code and the session id.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSetPatientResult : IResult
    {
        /// <summary>
        /// The session id is fixed here and Status starts at its zero value until it is assigned.
        /// </summary>
        public wsSetPatientResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public SetPatientResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
        
        /// <summary>
        /// Not a DataMember, so it never reaches the client.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
