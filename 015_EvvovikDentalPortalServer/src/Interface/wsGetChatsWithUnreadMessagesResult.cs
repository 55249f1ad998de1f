/*
 * Reports chats with unread messages as a status, a count and a list of chat Guids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetChatsWithUnreadMessagesResult : IResult
    {
        [DataMember]
        public wsGetChatsWithUnreadMessagesResultCode Status { get; set; }

        /// <summary>
        /// Set apart from UnreadChatUids; nothing here keeps it equal to that list's Count.
        /// </summary>
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public List<Guid> UnreadChatUids { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
