/*
 * Carries a GetMessagingUserResultCode status, a MessagingUser and a session Guid; the user is
 * null and the Guid empty until a caller fills them in.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetMessagingUserResult
    {
        public GetMessagingUserResultCode Status { get; set; }

        public MessagingUser MessagingUser { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public GetMessagingUserResult()
        {
            this.Status = GetMessagingUserResultCode.unknown;
            this.MessagingUser = null;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // A null MessagingUser leaves the field blank; otherwise its own ToString supplies the
            // text.
            return string.Format("Status = {0} | MessagingUser = {1} | SessionId = {2} | "
                                , this.Status
                                , this.MessagingUser
                                , this.SessionId);
        }

        #endregion
    }
}
