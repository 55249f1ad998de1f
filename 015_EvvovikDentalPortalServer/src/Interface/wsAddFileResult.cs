/*
 * Serializable reply for adding a file: a result code plus the new file's Guid and its numeric
 * number, tagged with the session id given to the constructor.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsAddFileResult : IResult
    {
        public wsAddFileResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public AddFileResultCode Status { get; set; }

        [DataMember]
        public Guid FileId { get; set; }

        [DataMember]
        public long FileNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Carries no DataMember attribute, so it is not part of the serialized contract.
        /// </summary>
        public bool OperationSuccessful { get; set; }
        // The added file's name, which 041's profile maps into AddFileResult.
        [DataMember]
        public string FileName { get; set; }
    }
}
