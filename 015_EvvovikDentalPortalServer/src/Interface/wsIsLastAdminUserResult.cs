using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsIsLastAdminUserResult
    /// </summary>
    [DataContract]
    public class wsIsLastAdminUserResult: IResult
   {
          /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsIsLastAdminUserResult(Guid sessionId)
        {
            // On the receiving side SessionId comes from the message, because the serializer does
            // not run constructors. Status keeps its enum default until assigned.
            // OperationSuccessful lacks DataMember and is therefore never sent, so clients read
            // the outcome from Status only.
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
        public wsIsLastAdminUserResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
