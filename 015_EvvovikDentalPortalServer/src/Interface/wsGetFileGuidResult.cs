/*
 * Returns the id of a file with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFileGuidResult : IResult
    {
        public wsGetFileGuidResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public GetFileGuidResultCode Status { get; set; }

        /// <summary>
        /// FileUid is a value type, so it reads Guid.Empty until it is set.
        /// </summary>
        [DataMember]
        public Guid FileUid { get; set; }

        /// <summary>
        /// OperationSuccessful has no DataMember attribute and is not serialized.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
