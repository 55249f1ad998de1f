/*
 * Sends usage data to Google Analytics through one shared static tracker. StartSession must run
 * first: it creates the tracker and sets two session-scoped custom variables, the client version
 * and the product name and version from the control data. After that, TrackView and TrackEvent
 * post hits on the thread pool. Before StartSession both calls do nothing, and calling
 * StartSession again replaces the tracker.
 */
using System;
using System.Threading.Tasks;
using GoogleAnalyticsTracker.Core;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.Domain.GoogleAnalytics
{
    public static class AnalyticsHelper
    {
        static TrackerBase tracker;

        public static void StartSession(string trackingCode, string domain, INovaConfigurationManager novaConfigurationManager, IRuntimeData runtimeData)
        {
            tracker = new PortalClientTracker(trackingCode, domain, runtimeData.User.Uid, novaConfigurationManager);
            tracker.SetCustomVariable(1, "PortalClientVersion", runtimeData.AssemblyVersion, Slot.Session);
            tracker.SetCustomVariable(2, runtimeData.ControlData.ComProductInfo.Product, runtimeData.ControlData.ComProductInfo.Version, Slot.Session);
        }

        public static void TrackView(string viewName)
        {
            if (tracker != null)
            {
                // The Task.Run is not awaited, so the caller returns at once and any failure of
                // the send stays inside that task.
                Task.Run(async () => await tracker.TrackPageViewAsync(viewName, viewName, null, null));
            }
        }

        public static void TrackEvent(string viewName, string category, string action, string label = "", string value = "")
        {
            if (tracker != null)
            {
                Task.Run(async () => await tracker.TrackEventAsync(category, action, label, value));
            }
        }
    }
}
