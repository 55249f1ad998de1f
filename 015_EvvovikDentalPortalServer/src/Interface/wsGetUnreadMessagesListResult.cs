/*
 * Returns unread chat messages with a status code; UnreadMessages is null until set, and
 * OperationSuccessful and SessionId are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetUnreadMessagesListResult : IResult
    {
        [DataMember]
        public List<wsChatMessage> UnreadMessages { get; set; }

        [DataMember]
        public wsGetMessageListResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
