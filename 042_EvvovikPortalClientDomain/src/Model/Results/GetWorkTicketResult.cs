/*
 * Carries a GetWorkTicketResultCode status, an order number, a session Guid and a work ticket as
 * raw bytes; the number starts at long.MinValue and the bytes at null.
 */
using System;
using System.Text;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetWorkTicketResult
    {
        public GetWorkTicketResultCode Status { get; set; }

        public long OrderNumber { get; set; }

        public Guid SessionId { get; set; }

        public byte[] WorkTicket { get; set; }

        #region constructor

        public GetWorkTicketResult()
        {
            this.Status = GetWorkTicketResultCode.unknown;
            this.OrderNumber = long.MinValue;
            this.SessionId = Guid.Empty;
            this.WorkTicket = null;
        }

        public override string ToString()
        {
            // The text is built field by field; the byte array is not appended, so the line holds
            // only status, order number and session.
            StringBuilder build = new StringBuilder();

            build.AppendFormat("Status = {0} | ", this.Status);
            build.AppendFormat("OrderNumber = {0} | ", this.OrderNumber);
            build.AppendFormat("SessionId = {0} | ", this.SessionId);

            return build.ToString();
        }

        #endregion
    }
}
