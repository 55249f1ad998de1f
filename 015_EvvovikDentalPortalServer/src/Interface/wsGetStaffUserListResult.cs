using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsGetStaffUserListResult
    /// </summary>
    [DataContract]
    public class wsGetStaffUserListResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsGetStaffUserListResult(Guid sessionId)
        {
            // The serializer does not call constructors, so SessionId comes from the message.
            // UserList stays null, not empty, until assigned. TotalCount is a separate member and
            // is not taken from UserList.Count, so it can differ from the number of items sent.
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
        public List<wsStaffUserComplete> UserList { get; set; }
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
