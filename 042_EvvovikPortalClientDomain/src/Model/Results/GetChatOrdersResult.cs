/*
 * Carries a GetChatOrdersResultCode status, an int array of notification counts, a list of Chat
 * items, a session Guid and a total count, with the list empty and the other values at not-set
 * defaults.
 */
using System;
using System.Collections.Generic;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetChatOrdersResult
    {
        public GetChatOrdersResultCode Status { get; set; }

        public int[] NotificationsCount { get; set; }

        public List<Chat> Chats { get; set; }

        public Guid SessionId { get; set; }
        public int TotalCount { get; set; }

        #region constructor

        public GetChatOrdersResult()
        {
            this.Status = GetChatOrdersResultCode.unknown;
            // NotificationsCount starts as null, so readers must check it before indexing.
            this.NotificationsCount = null;
            this.Chats = new List<Chat>();
            this.SessionId = Guid.Empty;
            this.TotalCount = int.MinValue;
        }

        public override string ToString()
        {
            // string.Join requires Chats to be non-null.
            return string.Format("Status = {0} | NotificationsCount = {1} | Chats = {2} | SessionId = {3} | SessionId = {4} | "
                , this.Status
                , this.NotificationsCount
                , string.Join<Chat>(", ", this.Chats)
                , this.SessionId
                , this.TotalCount);
        }

        #endregion
    }
}
