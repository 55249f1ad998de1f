/*
 * Returns the dental case file of a request as a wsFile, with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Implementation;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetDentalCaseFileResult : IResult
    {
        public wsGetDentalCaseFileResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetDentalCaseFileResultCode Status { get; set; }

        /// <summary>
        /// DentalCaseFile is null after construction until the handler sets it.
        /// </summary>
        [DataMember]
        public wsFile DentalCaseFile { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is not a DataMember, so WCF does not send it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
