/*
 * Returns a thumbnail preview as a byte array, with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetThumbnailPreviewResult : IResult
    {
        public wsGetThumbnailPreviewResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetThumbnailPreviewResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Thumbnail is null until set, and this class does not fix any image format.
        /// </summary>
        [DataMember]
        public byte[] Thumbnail { get; set; }


        /// <summary>
        /// OperationSuccessful lacks DataMember and is not sent to clients.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
