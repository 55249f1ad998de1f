/*
 * Holds three plain auto-properties, a decline time, a waiting period and an approval flag. It
 * does not derive from Entity, so setting them goes through no setProperty call.
 */
using Evvovik.PortalClient.Domain.Helper;
using System;

namespace Evvovik.PortalClient.Domain.Model
{
    public class UpdateLogFileData
    {
        #region Ctor

        public UpdateLogFileData()
        {
            // Starts TimeOfLastDecline at DateTime.MaxValue rather than the default MinValue, with
            // a zero waiting period and no approval.
            TimeOfLastDecline = DateTime.MaxValue;
            UpdateWaitingPeriod = 0;
            UpdateApproved = false;
        }

        #endregion Ctor

        #region Properties

        public DateTime TimeOfLastDecline { get; set; }
        public int UpdateWaitingPeriod { get; set; }
        public bool UpdateApproved { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The separator before UpdateApproved is ", " rather than " | ", and no base class text is
        /// appended.
        /// </summary>
        public override string ToString()
        {
            // build string with tostring of the members
            return
                string.Format("TimeOfLastDecline = {0} | UpdateWaitingPeriod = {1}, UpdateApproved = {2}",
                    TimeOfLastDecline.ToLogString(), UpdateWaitingPeriod, UpdateApproved);
        }

        #endregion Methods
    }
}
