/*
 * Serializable login reply with a result code, the user, the session id, the user type, workflow
 * names and a hash object; only OperationSuccessful stays out of the contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsLoginResult : IResult
    {
        [DataMember]
        public UserLoginResultCode Status { get; set; }

        [DataMember]
        public wsUser User { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsUserType UserType { get; set; }

        /// <summary>
        /// A list of plain workflow names; null unless assigned.
        /// </summary>
        [DataMember]
        public List<string> UserWorkflows { get; set; }

        [DataMember]
        public wsHash Hash { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
