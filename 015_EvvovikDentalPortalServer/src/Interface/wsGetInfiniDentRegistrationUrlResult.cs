/*
 * Returns a registration URL with a status code; the session id comes from the constructor and is
 * serialized along with both.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetInfiniDentRegistrationUrlResult : IResult
    {
        public wsGetInfiniDentRegistrationUrlResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public GetInfiniDentRegistrationUrlResultCode Status { get; set; }

        [DataMember]
        public string RegistrationUrl { get; set; }

        /// <summary>
        /// No DataMember, so this flag is not part of what the client receives.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
