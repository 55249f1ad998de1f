using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsGetLoggedOnUserListResult
    /// </summary>
    [DataContract]
    public class wsGetLoggedOnUserListResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsGetLoggedOnUserListResult(Guid sessionId)
        {
            // Deserialization bypasses constructors, so SessionId is taken from the message.
            // UserList defaults to null rather than an empty list. TotalCount is set on its own
            // and does not follow the list, so it can differ from the number of entries returned.
            // OperationSuccessful has no DataMember and is not sent.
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
        public GetUserListResultCode Status { get; set; }
        /// <summary>
        /// Property UserList, contains the returning user list
        /// </summary>
        [DataMember]
        public List<wsLoggedOnUserComplete> UserList { get; set; }
        /// <summary>
        /// TotalCount,
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
