/*
 * Carries a PrepareDownloadResultCode status together with an archive date, checksum, file Guid,
 * file name, file size and session Guid. The constructor gives every field a not-set value, with
 * strings empty rather than null, and ToString builds one pipe-separated line, passing the date
 * and both strings through LogHelper.ToLogString.
 */
using System;
using System.Text;

using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class PrepareDownloadResult
    {
        public PrepareDownloadResultCode Status { get; set; }

        public DateTime ArchiveDate { get; set; }

        public string Checksum { get; set; }

        public Guid FileId { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

        public Guid SessionId { get; set; }
        #region constructor

        public PrepareDownloadResult()
        {
            this.Status = PrepareDownloadResultCode.unknown;
            this.ArchiveDate = DateTime.MinValue;
            this.Checksum = string.Empty;
            this.FileId = Guid.Empty;
            this.FileName = string.Empty;
            // long.MinValue marks a size not yet known, so it differs from an empty file of size
            // 0.
            this.FileSize = long.MinValue;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            // Each AppendFormat adds one "Name = value | " segment, in the order listed below.
            StringBuilder build = new StringBuilder();

            build.AppendFormat("Status = {0} | ", this.Status);
            build.AppendFormat("ArchiveDate = {0} | ", LogHelper.ToLogString(this.ArchiveDate));
            build.AppendFormat("Checksum = {0} | ", LogHelper.ToLogString(this.Checksum));
            build.AppendFormat("FileId = {0} | ", this.FileId);
            build.AppendFormat("FileName = {0} | ", LogHelper.ToLogString(this.FileName));
            build.AppendFormat("FileSize = {0} | ", this.FileSize);
            build.AppendFormat("SessionId = {0} | ", this.SessionId);

            return build.ToString();
        }

        #endregion
    }
}
