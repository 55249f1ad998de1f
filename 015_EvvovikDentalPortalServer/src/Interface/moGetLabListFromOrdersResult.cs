/*
 * Returns a grouped filter list and a result code for the lab-list-from-orders operation; its
 * shape matches the dentist list result.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class moGetLabListFromOrdersResult : IResult
    {
        public moGetLabListFromOrdersResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetLabListFromOrdersResultCode Status { get; set; }

        [DataMember]
        public moGroupedFilterList GroupedFilterList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful has no DataMember attribute, so it is not part of the serialized
        /// contract.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
