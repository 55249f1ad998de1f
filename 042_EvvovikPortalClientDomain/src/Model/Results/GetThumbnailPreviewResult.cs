/*
 * Carries a GetThumbnailPreviewResultCode status, a session Guid and the thumbnail as raw bytes,
 * which stay null until assigned.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetThumbnailPreviewResult
    {
        public GetThumbnailPreviewResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        public byte[] Thumbnail { get; set; }

        #region constructor

        public GetThumbnailPreviewResult()
        {
            this.Status = GetThumbnailPreviewResultCode.unknown;
            this.SessionId = Guid.Empty;
            this.Thumbnail = null;
        }

        public override string ToString()
        {
            // Only the status and session go into the text; the thumbnail bytes are left out
            // whatever their size.
            return string.Format("Status = {0} | SessionId = {1} | "
                                , this.Status
                                , this.SessionId);
        }

        #endregion
    }
}
