using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsGetCustomerUserRolesResult
    /// </summary>
    [DataContract]
    public class wsGetCustomerUserRolesResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsGetCustomerUserRolesResult(Guid sessionId)
        {
            // The serializer skips constructors on deserialization, so SessionId is read from the
            // message. CustomerUserRoles stays null rather than an empty list until it is
            // assigned. Status keeps its enum default until the command sets it.
            // OperationSuccessful has no DataMember, so it is never sent.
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
        public GetCustomerUserRolesResultCode Status { get; set; }
        /// <summary>
        /// Property CustomeruserRoles, contains the returning customeruser role
        /// </summary>
        [DataMember]
        public List<wsRoleComplete> CustomerUserRoles { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
