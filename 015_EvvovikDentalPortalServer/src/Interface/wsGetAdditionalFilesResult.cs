/*
 * Returns the list of additional files for a request with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using System.Collections.Generic;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetAdditionalFilesResult : IResult
    {
        public wsGetAdditionalFilesResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetAdditionalFilesResultCode Status { get; set; }

        /// <summary>
        /// FileList stays null after construction until the handler assigns it.
        /// </summary>
        [DataMember]
        public List<wsFile> FileList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful carries no DataMember attribute and is not serialized.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
