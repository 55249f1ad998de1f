/*
 * Serializable reply for validating a session, returning the same user, hash, user type and
 * workflow data as wsLoginResult, plus the result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsValidateSessionResult : IResult
    {
        [DataMember]
        public ValidateSessionResultCode Status { get; set; }

        [DataMember]
        public wsUser User { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsHash Hash { get; set; }

        [DataMember]
        public wsUserType UserType { get; set; }

        /// <summary>
        /// Null unless assigned, so callers must handle a missing list.
        /// </summary>
        [DataMember]
        public List<string> UserWorkflows { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
