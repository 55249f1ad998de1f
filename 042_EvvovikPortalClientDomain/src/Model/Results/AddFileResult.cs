/*
 * Holds an AddFileResultCode status with a file Guid, file name, file number and session Guid; the
 * constructor marks the unset values, and ToString joins them into one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class AddFileResult
    {
        public AddFileResultCode Status { get; set; }

        public Guid FileId { get; set; }

        public string FileName { get; set; }

        public long FileNumber { get; set; }

        public Guid SessionId { get; set; }

        #region constructor

        public AddFileResult()
        {
            this.Status = AddFileResultCode.unknown;
            this.FileId = Guid.Empty;
            // long.MinValue stands for no number assigned, so an unset result differs from a real
            // 0; FileName is not set here and stays null.
            this.FileNumber = long.MinValue;
            this.SessionId = Guid.Empty;
        }

        public override string ToString()
        {
            return string.Format("Status = {0} | FileId = {1} | RestorationId = {2} | SessionId = {3} | "
                , this.Status
                , this.FileId
                , this.FileNumber
                , this.SessionId);
        }

        #endregion
    }
}
