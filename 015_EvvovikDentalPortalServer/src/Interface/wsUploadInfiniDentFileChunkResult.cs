/*
 * Returns a status and a single sign-on URL for an uploaded file chunk, tagged with the session id
 * set in the constructor; all three are serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUploadInfiniDentFileChunkResult : IResult
    {
        public wsUploadInfiniDentFileChunkResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public UploadInfiniDentFileChunkResultCode Status { get; set; }

        [DataMember]
        public string SingleSignOnUrl { get; set; }

        /// <summary>
        /// Not a data member, so it is absent from the serialized result.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
