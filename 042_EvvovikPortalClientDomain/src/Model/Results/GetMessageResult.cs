/*
 * Carries a GetMessageResultCode status and one ChatMessage, which is null until set.
 */
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetMessageResult
    {
        public GetMessageResultCode Status { get; set; }

        public ChatMessage Message { get; set; }

        #region constructor

        public GetMessageResult()
        {
            this.Status = GetMessageResultCode.unknown;
            this.Message = null;
        }

        public override string ToString()
        {
            // The message appears through its own ToString, or as empty text when it is still
            // null.
            return string.Format("Status = {0} | Message = {1} | "
                                , this.Status
                                , this.Message);
        }

        #endregion
    }
}
