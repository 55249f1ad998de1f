/*
 * Returns a single order and the result code of the flat order lookup, tagged with the caller's
 * session id.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class moGetFlatOrderResult : IResult
    {
        public moGetFlatOrderResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetFlatOrderResultCode Status { get; set; }

        /// <summary>
        /// Order is null after construction until the code filling the result assigns it.
        /// </summary>
        [DataMember]
        public moOrder Order { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is not marked DataMember, so it is not serialized.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
