using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsCreateRoleResult
    /// </summary>
    [DataContract]
    public class wsCreateRoleResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsCreateRoleResult(Guid sessionId)
        {
            // Deserialization does not run constructors, so SessionId is read from the message.
            // Status keeps its enum default until set. OperationSuccessful has no DataMember, so
            // it never leaves the server side, and clients must use Status alone to learn the
            // outcome of the role creation.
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
        public CreateRoleResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
