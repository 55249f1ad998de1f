/*
 * Streams a file back to the client as a WCF message contract. Session, name, length, checksum and
 * status go in SOAP headers the receiver must understand. The only body member is the file stream,
 * which WCF streamed transfer requires.
 */
using System;
using System.IO;
using System.Web;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [MessageContract]
    public class wsDownloadFileResult : IDisposable, IResult
    {
        [MessageHeader(MustUnderstand = true)]
        public Guid SessionId { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string FileName { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public long FileLength { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string Checksum { get; set; }
        
        /// <summary>
        /// FileByteStream is a field, not a property. Dispose closes it and then nulls it, so a
        /// second Dispose call does nothing.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream;

        [MessageHeader(MustUnderstand = true)]
        public DownloadFileResultCode Status { get; set; }

        /// <summary>
        /// OperationSuccessful has neither a header nor a body attribute, so it is not part of the
        /// message.
        /// </summary>
        public bool OperationSuccessful { get; set; }

        public void Dispose()
{
if (FileByteStream != null)
{
FileByteStream.Close();
FileByteStream = null;
}
}
}
}
