/*
 * Returns one file description as a wsFile, with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFileResult : IResult
    {
        public wsGetFileResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetFileResultCode Status { get; set; }

        /// <summary>
        /// File stays null after construction until the handler fills it.
        /// </summary>
        [DataMember]
        public wsFile File { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is not part of the serialized contract.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
