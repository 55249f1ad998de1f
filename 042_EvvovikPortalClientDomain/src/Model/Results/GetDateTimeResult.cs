/*
 * Carries a GetDateTimeResultCode status and one DateTime value, preset to unknown and
 * DateTime.MinValue, and prints them as a pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetDateTimeResult
    {
        public GetDateTimeResultCode Status { get; set; }

        public DateTime DateTimeValue { get; set; }


        #region constructor

        public GetDateTimeResult()
        {
            this.Status = GetDateTimeResultCode.unknown;
            this.DateTimeValue = DateTime.MinValue;
        }

        public override string ToString()
        {
            // The date goes through LogHelper.ToLogString rather than DateTime's own ToString, so
            // its text form depends on that helper.
            return string.Format("Status = {0} | DateTimeValue = {1} | "
                , this.Status
                , LogHelper.ToLogString(this.DateTimeValue));
        }

        #endregion
    }
}
