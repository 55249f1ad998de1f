/*
 * Carries a GetChatResultCode status and one Chat, which stays null until a caller assigns it.
 */
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetChatResult
    {
        public GetChatResultCode Status { get; set; }

        public Chat Chat { get; set; }

        #region constructor

        public GetChatResult()
        {
            this.Status = GetChatResultCode.unknown;
            this.Chat = null;
        }

        public override string ToString()
        {
            // A null Chat formats as an empty string in the output.
            return string.Format("Status = {0} | Chat = {1} | "
                , this.Status
                , this.Chat);
        }

        #endregion
    }
}
