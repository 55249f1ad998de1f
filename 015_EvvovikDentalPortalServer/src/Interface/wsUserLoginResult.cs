/*
 * Serializable login reply like wsLoginResult but carrying a wsUserComplete instead of a wsUser,
 * along with the result code, session id, user type, workflow names and hash.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserLoginResult : IResult
    {
        [DataMember]
        public UserLoginResultCode Status { get; set; }

        /// <summary>
        /// Null unless the handler assigns it.
        /// </summary>
        [DataMember]
        public wsUserComplete User { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsUserType UserType { get; set; }

        [DataMember]
        public List<string> UserWorkflows { get; set; }

        [DataMember]
        public wsHash Hash { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
