/*
 * Reports one long-running task as start, update and stop messages through a static event shared
 * by every instance. The constructor sends start, Update sends progress and Dispose sends stop, so
 * wrapping the work in a using block brackets it. All messages from one instance carry the same
 * generated ID, which lets a listener match them.
 */
using SiCommonPortalInterface;
using System;

namespace Evvovik.PortalClient
{
    internal class WorkIndicator : IDisposable
    {
        public static event Action<LanreLixPortalWorkIndicatorMsgData> WorkIndicatorChanged;

        private string _workIndicatorId = "";

        public WorkIndicator(string descShort, uint progress = 0)
        {
            // A fresh GUID per instance keeps indicators that run at the same time apart.
            _workIndicatorId = Guid.NewGuid().ToString();
            var msgData = new LanreLixPortalWorkIndicatorMsgData()
            {
                eEvent = SiEPortalWorkIndicatorEvent.start,
                iProgress = progress,
                sDescShort = descShort,
                sID = _workIndicatorId
            };

            HandleWorkIndicator(msgData);
        }

        public void Dispose()
        {
            // Stop carries only the event and ID, so progress and description keep their default
            // values.
            var msgData = new LanreLixPortalWorkIndicatorMsgData()
            {
                eEvent = SiEPortalWorkIndicatorEvent.stop,
                sID = _workIndicatorId
            };

            HandleWorkIndicator(msgData);
        }

        public void Update(string descShort, uint progress = 0)
        {
            var msgData = new LanreLixPortalWorkIndicatorMsgData()
            {
                eEvent = SiEPortalWorkIndicatorEvent.update,
                iProgress = progress,
                sDescShort = descShort,
                sID = _workIndicatorId
            };

            HandleWorkIndicator(msgData);
        }

        private void HandleWorkIndicator(LanreLixPortalWorkIndicatorMsgData msgData)
        {
            if (WorkIndicatorChanged != null)
            {
                WorkIndicatorChanged(msgData);
            }
        }

        public static void UnLoad()
        {
            WorkIndicatorChanged = null;
        }
    }
}
