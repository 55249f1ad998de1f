/*
 * Uploads a file as a streamed WCF message. Session, file id, order id, name and checksum go in
 * SOAP headers the receiver must understand, and the file content is the single body member.
 */
using System;
using System.IO;
using System.Web;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    [MessageContract]
    public class wsUploadFileRequest
    {
        [MessageHeader(MustUnderstand = true)]
        public Guid SessionId { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public Guid FileId { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public Guid OrderId { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string FileName { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string Checksum { get; set; }
        
        /// <summary>
        /// The stream must stay the only body member; adding another body member would break
        /// streamed transfer.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream { get; set; }
    }
}
