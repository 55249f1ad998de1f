using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsCreateStaffUserResult
    /// </summary>
    [DataContract]
    public class wsCreateStaffUserResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsCreateStaffUserResult(Guid sessionId)
        {
            // Deserialization skips this constructor, so SessionId is read from the message.
            // Status holds its enum default until the command sets it. OperationSuccessful has no
            // DataMember and is never sent, so clients must rely on Status alone to learn whether
            // the staff user was created.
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
        public CreateStaffUserResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
