/*
 * Returns dentists as wsFlatDentist rows, together with a status code, the session id and a total
 * count.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFlatDentistListResult : IResult
    {
        public wsGetFlatDentistListResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetDentistListResultCode Status { get; set; }

        [DataMember]
        public List<wsFlatDentist> DentistList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Kept apart from DentistList, so it can be larger than the number of rows actually sent.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }


        /// <summary>
        /// Not serialized, since it has no DataMember attribute.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
