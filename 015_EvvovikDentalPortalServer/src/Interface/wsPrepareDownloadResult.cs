/*
 * Answers a download preparation with the file id, name, size and checksum, plus an optional
 * archive date, which a client can use before fetching the file.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsPrepareDownloadResult : IResult
    {
        public wsPrepareDownloadResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public PrepareDownloadResultCode Status { get; set; }

        [DataMember]
        public Guid FileId { get; set; }

        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// FileSize is a long, like the Offset in wsDownloadFileRequest, so sizes beyond the int
        /// range fit.
        /// </summary>
        [DataMember]
        public long FileSize { get; set; }

        [DataMember]
        public string Checksum { get; set; }

        /// <summary>
        /// ArchiveDate is nullable, so it can be sent as null.
        /// </summary>
        [DataMember]
        public DateTime? ArchiveDate { get; set; }


        /// <summary>
        /// OperationSuccessful is not serialized, because it has no DataMember attribute.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
