/*
 * Carries the outcome of a login-data check: a validity flag, a status code and a portal URL,
 * tagged with the session id given to the constructor.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCheckInfiniDentLoginDataResult : IResult
    {
        public wsCheckInfiniDentLoginDataResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public bool LoginDataAreValid { get; set; }

        [DataMember]
        public CheckInfiniDentLoginDataResultCode Status { get; set; }

        [DataMember]
        public string PortalUrl { get; set; }

        /// <summary>
        /// Not a data member, so it stays on the server and reads false on a deserialized copy.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
