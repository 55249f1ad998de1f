/*
 * A WCF message contract that asks for a file download: session, file id, requested file type and
 * a byte offset, all in the message body.
 */
using System;
using System.Web;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    [MessageContract]
    public class wsDownloadFileRequest
    {
        [MessageBodyMember]
        public Guid SessionId { get; set; }

        [MessageBodyMember]
        public Guid FileId { get; set; }

        [MessageBodyMember]
        public wsFileType RequestedFileType { get; set; }

        /// <summary>
        /// Offset is a long, so positions beyond the int range can be requested.
        /// </summary>
        [MessageBodyMember]
        public long Offset { get; set; }
    }
}
