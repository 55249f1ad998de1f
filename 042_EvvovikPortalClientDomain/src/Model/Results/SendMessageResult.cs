/*
 * Carries a SendMessageResultCode status, a client identification Guid, a message Guid, a session
 * Guid and a creation date; the constructor presets the status and the three Guids.
 */
using System;
using System.Text;

using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class SendMessageResult
    {
        public SendMessageResultCode Status { get; set; }

        public Guid ClientIdentificationId { get; set; }

        public Guid MessageUid { get; set; }

        public Guid SessionId { get; set; }

        public DateTime CreationDate { get; set; }

        #region constructor

        public SendMessageResult()
        {
            this.Status = SendMessageResultCode.unknown;
            this.ClientIdentificationId = Guid.Empty;
            this.MessageUid = Guid.Empty;
            // CreationDate is not set here and keeps the DateTime default, DateTime.MinValue.
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // Four segments are appended in turn; CreationDate is not among them, so the line
            // shows only status and the three Guids.
            StringBuilder build = new StringBuilder();

            build.AppendFormat("Status = {0} | ", this.Status);
            build.AppendFormat("ClientIdentificationId = {0} | ", this.ClientIdentificationId);
            build.AppendFormat("MessageUid = {0} | ", this.MessageUid);
            build.AppendFormat("SessionId = {0} | ", this.SessionId);

            return build.ToString();
        }

        #endregion
    }
}
