/*
 * Serializable reply listing chats together with an array of notification counts, a total count
 * and a result code, tied to the constructor's session id.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetChatOrdersResult : IResult
    {
        public wsGetChatOrdersResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsGetChatOrdersResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public List<wsChat> Chats { get; set; }

        /// <summary>
        /// An int array that stays null unless set; nothing here ties its length to Chats.
        /// </summary>
        [DataMember]
        public int[] NotificationsCount { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
