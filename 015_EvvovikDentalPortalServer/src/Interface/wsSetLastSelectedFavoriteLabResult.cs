using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsSetLastSelectedFavoriteLabResult
    /// </summary>
    [DataContract]
    public class wsSetLastSelectedFavoriteLabResult: IResult
   {
          /// <summary>
        /// Creates the result for the given session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public wsSetLastSelectedFavoriteLabResult(Guid sessionId)
        {
            // Deserialization does not call this constructor, so SessionId is filled from the
            // message instead. Status stays at its enum default until the command assigns it.
            // OperationSuccessful has no DataMember, so it is visible only on the server side and
            // never crosses the service boundary.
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
        public wsSetLastSelectedFavoriteLabResultCode Status { get; set; }
        /// <summary>
        /// OperationSuccessful, if is true, the command executed by service successfully, otherwise it's failed.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
