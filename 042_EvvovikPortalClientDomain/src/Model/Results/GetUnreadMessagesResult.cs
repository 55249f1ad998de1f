using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's wsGetUnreadMessagesResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class GetUnreadMessagesResult
    {
        public GetUnreadMessagesResultCode Status { get; set; }
        public int Count { get; set; }
        public List<Guid> UnreadChatUids { get; set; }
        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
