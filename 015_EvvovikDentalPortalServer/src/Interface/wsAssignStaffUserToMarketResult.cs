using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsAssignStaffUserToMarketResult
    /// </summary>
    [DataContract]
    public class wsAssignStaffUserToMarketResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsAssignStaffUserToMarketResult(Guid sessionId)
        {
            // Deserialization skips constructors, so SessionId is read from the message. Status
            // keeps its enum default until set. OperationSuccessful lacks DataMember and is never
            // transmitted, so it exists only on the server side; clients read the outcome of the
            // market assignment from Status.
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
        public AssignStaffUserToMarketResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
