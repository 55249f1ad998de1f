using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{    
    /// <summary>
    /// wsCreateCustomerUserResult
    /// </summary>
    [DataContract]
    public class wsCreateCustomerUserResult : IResult
    {
        /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsCreateCustomerUserResult(Guid sessionId)
        {
            // The serializer does not call constructors, so on the receiving side SessionId comes
            // from the message. Status holds its enum default until set. OperationSuccessful lacks
            // DataMember and stays on the server side, so clients must rely on Status alone to
            // learn the outcome.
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
        public CreateCustomerUserResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
