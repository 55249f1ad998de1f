/*
 * Returns one dentist record with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetDentistResult : IResult
    {
        public wsGetDentistResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetDentistResultCode Status { get; set; }

        /// <summary>
        /// Dentist is null until the handler assigns it.
        /// </summary>
        [DataMember]
        public wsDentist Dentist { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is left out of the data contract.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
