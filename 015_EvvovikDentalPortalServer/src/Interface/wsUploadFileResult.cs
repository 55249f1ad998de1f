/*
 * Answers an upload with the number of transferred bytes in a mandatory header and the result code
 * as the message body.
 */
using System;
using System.Web;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [MessageContract()]
    public class wsUploadFileResult : IResult
    {
        [MessageHeader(MustUnderstand = true)]
        public Guid SessionId { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public long TransferredBytes { get; set; }

        [MessageBodyMember()]
        public UploadFileResultCode Status { get; set; }

        /// <summary>
        /// OperationSuccessful has no message attribute, so it is not part of the message.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
