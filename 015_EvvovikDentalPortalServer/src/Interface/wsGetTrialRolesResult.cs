using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsGetTrialRolesResult
    /// </summary>
    [DataContract]
    public class wsGetTrialRolesResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsGetTrialRolesResult(Guid sessionId)
        {
            // The serializer does not run constructors when it reads a message, so on the
            // receiving side SessionId comes from the message, not from this assignment. Status,
            // TrialRoles and OperationSuccessful keep their defaults until the command sets them.
            // TrialRoles stays null, not empty, unless it is assigned.
            this.SessionId = sessionId;
        }

        /// <summary>
        /// The unique identifier for the incomming command;
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// Property Status, contains the returning status info
        /// </summary>
        [DataMember]
        public GetTrialRolesResultCode Status { get; set; }
        /// <summary>
        /// Property TrialRoles, contains the returning trial role
        /// </summary>
        [DataMember]
        public List<wsRoleComplete> TrialRoles { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
