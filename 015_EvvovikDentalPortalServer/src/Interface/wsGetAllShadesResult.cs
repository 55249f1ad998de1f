/*
 * Returns the full shade list for a session together with a list status code.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetAllShadesResult : IResult
    {
        /// <summary>
        /// Shades is not created here, so a result sent before it is assigned carries null rather
        /// than an empty list.
        /// </summary>
        public wsGetAllShadesResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public GetListResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public List<wsShade> Shades { get; set; }
        
        /// <summary>
        /// Not a DataMember, so it is never sent to the client.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
