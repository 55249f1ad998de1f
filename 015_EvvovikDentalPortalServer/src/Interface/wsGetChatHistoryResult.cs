/*
 * Returns a list of chats with a status code, a single partner id and a total count.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract()]
    public class wsGetChatHistoryResult : IResult
    {
        [DataMember]
        public List<wsChat> ChatHistory { get; set; }

        [DataMember]
        public wsGetMessageListResultCode Status { get; set; }

        [DataMember]
        public Guid SinglePartnerId { get; set; }

        /// <summary>
        /// Set separately from ChatHistory; nothing here makes it equal to ChatHistory.Count.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// OperationSuccessful and SessionId carry no DataMember, so neither is sent.
        /// </summary>
        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
