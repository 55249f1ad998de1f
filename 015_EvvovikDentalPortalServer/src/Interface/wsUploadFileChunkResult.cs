/*
 * Reports whether uploading one file chunk worked, with the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUploadFileChunkResult : IResult
    {
        public wsUploadFileChunkResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Status holds the enum's zero value until it is set.
        /// </summary>
        [DataMember]
        public UploadFileChunkResultCode Status { get; set; }

        /// <summary>
        /// OperationSuccessful is not a DataMember and is not serialized.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
