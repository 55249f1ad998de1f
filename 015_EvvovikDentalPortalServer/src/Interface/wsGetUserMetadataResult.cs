using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsGetUserMetadataResult
    /// </summary>
    [DataContract]
    public class wsGetUserMetadataResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsGetUserMetadataResult(Guid sessionId)
        {
            // Deserialization does not run constructors, so SessionId is read from the message.
            // FileConversionList holds the wsUserMetadata items, stays null until assigned, and is
            // sent under that name. TotalCount is set separately from the list's length.
            // OperationSuccessful has no DataMember and is not sent.
            this.SessionId = sessionId;
        }
        /// <summary>
        /// Property Status, contains the returning status info
        /// </summary>
        [DataMember]
        public GetUserMetadataResultCode Status { get; set; }
        /// <summary>
        /// Gets or sets all results of user Metadata;
        /// </summary>
        [DataMember]
        public List<wsUserMetadata> FileConversionList { get; set; }
        /// <summary>
        /// The unique identifier for the incomming command;
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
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
