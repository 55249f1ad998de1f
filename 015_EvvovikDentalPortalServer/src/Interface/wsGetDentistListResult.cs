/*
 * Returns one page of dentists as wsDentistComplete objects, with a status code, the session id
 * and a total count.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetDentistListResult : IResult
    {
        public wsGetDentistListResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetDentistListResultCode Status { get; set; }
        
        [DataMember]
        public List<wsDentistComplete> DentistList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// TotalCount is set separately from DentistList, so it can differ from the number of
        /// entries in the list.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Lacks DataMember, so only server-side code reads it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
