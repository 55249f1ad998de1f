/*
 * Returns one chunk of a file as a byte array, together with a checksum string, a result code and
 * the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsDownloadFileChunkResult : IResult
    {
        public wsDownloadFileChunkResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public DownloadFileChunkResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// FileChunk is null after construction until the handler fills it.
        /// </summary>
        [DataMember]
        public byte[] FileChunk { get; set; }

        [DataMember]
        public string Checksum { get; set; }

        /// <summary>
        /// OperationSuccessful is not a DataMember and is left out of the message.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
