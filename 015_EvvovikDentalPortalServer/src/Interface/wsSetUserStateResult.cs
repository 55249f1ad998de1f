using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsSetUserStateResult
    /// </summary>
    [DataContract]
    public class wsSetUserStateResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsSetUserStateResult(Guid sessionId)
        {
            // The serializer skips constructors, so SessionId is read from the message. Status
            // keeps its enum default until the command sets it. OperationSuccessful has no
            // DataMember, so it is never transmitted and clients read the result from Status
            // alone.
            this.SessionId = sessionId;
        }

        /// <summary>
        /// Property Status, contains the returning status info
        /// </summary>
        [DataMember]
        public SetUserStateResultCode Status { get; set; }
        /// <summary>
        /// The unique identifier for the incomming command;
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
