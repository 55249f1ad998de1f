/*
 * Carries a GetMessageListResultCode status, a list of Chat items, a partner Guid and a total
 * count, starting from an empty list and sentinel values.
 */
using System;
using System.Collections.Generic;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetChatHistoryResult
    {
        public GetMessageListResultCode Status { get; set; }

        public List<Chat> ChatHistory { get; set; }

        public Guid SinglePartnerId { get; set; }

        public int TotalCount { get; set; }

        #region constructor

        public GetChatHistoryResult()
        {
            this.Status = GetMessageListResultCode.unknown;
            this.ChatHistory = new List<Chat>();
            this.SinglePartnerId = Guid.Empty;
            // int.MinValue marks a count not yet reported, distinct from a real count of 0.
            this.TotalCount = int.MinValue;
        }

        public override string ToString()
        {
            // Each Chat is written through its own ToString; a list set to null makes string.Join
            // throw.
            return string.Format("Status = {0} | ChatHistory = {1} | SinglePartnerId = {2} | TotalCount = {3} | "
                                , this.Status
                                , string.Join<Chat>(", ", this.ChatHistory)
                                , this.SinglePartnerId
                                , this.TotalCount);
        }

        #endregion
    }
}
