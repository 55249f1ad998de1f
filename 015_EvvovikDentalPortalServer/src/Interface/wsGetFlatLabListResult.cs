/*
 * Returns labs as wsFlatLab rows, together with a status code, the session id and a total count.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFlatLabListResult : IResult
    {
        public wsGetFlatLabListResult(Guid sessionId)
        {
            SessionId = sessionId;    
        }
        [DataMember]
        public GetLabListResultCode Status { get; set; }

        [DataMember]
        public List<wsFlatLab> LabList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
        
        /// <summary>
        /// Set independently of LabList, so it can differ from the list's length.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }
        
        /// <summary>
        /// Left out of the wire form because it has no DataMember attribute.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
