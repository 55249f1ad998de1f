using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsUpdateRoleResult
    /// </summary>
    [DataContract]
    public class wsUpdateRoleResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsUpdateRoleResult(Guid sessionId)
        {
            // The serializer bypasses constructors, so SessionId is filled from the message on the
            // receiving side. Status keeps its enum default until the command sets it.
            // OperationSuccessful lacks DataMember, is never transmitted, and is seen only on the
            // server side; clients read Status.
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
        public UpdateRoleResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
