/*
 * Returns labs as wsCustomerComplete objects, with a status code, the session id, a total count
 * and a separate flag for the distance query.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetLabListResult: IResult
    {
        public wsGetLabListResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetLabListResultCode Status { get; set; }

        [DataMember]
        public List<wsCustomerComplete> LabList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Separate from Status, so the list can come back with a good status while this flag is
        /// false.
        /// </summary>
        [DataMember]
        public bool DistanceQuerySuccessful { get; set; }

        /// <summary>
        /// Not a DataMember, so the client never receives it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
