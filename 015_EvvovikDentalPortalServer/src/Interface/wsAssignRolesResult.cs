using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsAssignRolesResult
    /// </summary>
    [DataContract]
    public class wsAssignRolesResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsAssignRolesResult(Guid sessionId)
        {
            // When a message is read, SessionId comes from the message because the serializer
            // skips constructors. Status keeps its enum default until assigned.
            // OperationSuccessful has no DataMember and is never transmitted, so only the server
            // side sees it; clients read the result from Status.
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
        public AssignRolesResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
