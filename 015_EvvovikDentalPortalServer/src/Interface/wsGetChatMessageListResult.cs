/*
 * Returns chat messages with a status code and a total count; ChatMessages is not initialized, so
 * it is null unless set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract()]
    public class wsGetChatMessageListResult : IResult
    {
        [DataMember]
        public List<wsChatMessage> ChatMessages { get; set; }

        [DataMember]
        public wsGetMessageListResultCode Status { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// This and SessionId lack DataMember and are not sent to the client.
        /// </summary>
        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
