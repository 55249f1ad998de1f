/*
 * Carries a GetMessageListResultCode status, a list of ChatMessage items and a total count,
 * starting from an empty list, unknown and int.MinValue.
 */
using System.Collections.Generic;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetChatMessageListResult
    {
        public GetMessageListResultCode Status { get; set; }

        public List<ChatMessage> ChatMessages { get; set; }

        public int TotalCount { get; set; }

        #region constructor

        public GetChatMessageListResult()
        {
            this.Status = GetMessageListResultCode.unknown;
            this.ChatMessages = new List<ChatMessage>();
            this.TotalCount = int.MinValue;
        }

        public override string ToString()
        {
            // The messages are joined with ", " inside the one field, so a list of two gives
            // "ChatMessages = a, b | ".
            return string.Format("Status = {0} | ChatMessages = {1} | TotalCount = {2} | "
                , this.Status
                , string.Join<ChatMessage>(", ", this.ChatMessages)
                , this.TotalCount);
        }

        #endregion
    }
}
