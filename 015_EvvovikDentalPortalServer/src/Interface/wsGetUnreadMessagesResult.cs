/*
 * Unread-message result: the status, a count and the list of unread chat Guids are serialized,
 * while SessionId and OperationSuccessful carry no DataMember and stay out of the contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetUnreadMessagesResult : IResult
    {
        [DataMember]
        public wsGetUnreadMessagesResultCode Status { get; set; }

        /// <summary>
        /// Count is a separate field from UnreadChatUids, so nothing ties it to the list's length;
        /// whoever fills the result sets both.
        /// </summary>
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public List<Guid> UnreadChatUids { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
