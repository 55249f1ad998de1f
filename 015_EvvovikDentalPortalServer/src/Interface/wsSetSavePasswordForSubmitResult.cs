using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsSetSavePasswordForSubmitResult
    /// </summary>
    [DataContract]
    public class wsSetSavePasswordForSubmitResult: IResult
   {
          /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsSetSavePasswordForSubmitResult(Guid sessionId)
        {
            // The serializer bypasses this constructor when it reads a message, so SessionId is
            // taken from the message. Status keeps its enum default until set. OperationSuccessful
            // carries no DataMember, so it never reaches the client and only the server side sees
            // it.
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
        public wsSetSavePasswordForSubmitResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
