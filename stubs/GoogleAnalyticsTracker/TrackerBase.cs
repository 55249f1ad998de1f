// Stand-in for GoogleAnalyticsTracker.Core (the analytics client library, not served): the tracker
// keeps the session's custom variables and records every page view and event it is given in
// TrackedHits. It sends nothing off this machine (analytics is an outside service).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GoogleAnalyticsTracker.Core
{
    /// <summary>Scope of a custom variable.</summary>
    public enum Slot
    {
        Visitor = 1,
        Session = 2,
        Page = 3,
    }

    /// <summary>The machine a tracker reports from.</summary>
    public interface ITrackerEnvironment
    {
        string Hostname { get; set; }
        string OsPlatform { get; set; }
        string OsVersion { get; set; }
        string OsVersionString { get; set; }
    }

    /// <summary>Gives the session id and the cookie value of the visitor.</summary>
    public interface IAnalyticsSession
    {
        string GenerateSessionId();
        string GenerateCookieValue();
    }

    /// <summary>One recorded hit: a page view or an event, with the session and the custom variables of its time.</summary>
    public class TrackedHit
    {
        public string Kind { get; set; }
        public string Title { get; set; }
        public string Path { get; set; }
        public string Category { get; set; }
        public string Action { get; set; }
        public string SessionId { get; set; }
        public string Cookie { get; set; }
        public IDictionary<int, KeyValuePair<string, string>> CustomVariables { get; set; }
    }

    public class TrackerBase
    {
        private readonly Dictionary<int, KeyValuePair<string, string>> customVariables = new Dictionary<int, KeyValuePair<string, string>>();
        private readonly List<TrackedHit> trackedHits = new List<TrackedHit>();

        public TrackerBase(string trackingAccount, string trackingDomain, IAnalyticsSession analyticsSession, ITrackerEnvironment trackerEnvironment)
        {
            TrackingAccount = trackingAccount;
            TrackingDomain = trackingDomain;
            AnalyticsSession = analyticsSession;
            TrackerEnvironment = trackerEnvironment;
        }

        public string TrackingAccount { get; }
        public string TrackingDomain { get; }
        public IAnalyticsSession AnalyticsSession { get; }
        public ITrackerEnvironment TrackerEnvironment { get; }

        /// <summary>The hits recorded so far, oldest first.</summary>
        public IReadOnlyList<TrackedHit> TrackedHits
        {
            get { lock (trackedHits) { return trackedHits.ToArray(); } }
        }

        public void SetCustomVariable(int position, string name, string value, Slot scope)
        {
            if (position < 1 || position > 5)
            {
                throw new ArgumentOutOfRangeException(nameof(position), "Custom variable positions are 1 to 5.");
            }
            lock (customVariables)
            {
                customVariables[position] = new KeyValuePair<string, string>(name, value);
            }
        }

        public Task TrackPageViewAsync(string pageTitle, string pageUrl, string hostname, string referrer)
        {
            record(new TrackedHit { Kind = "pageview", Title = pageTitle, Path = pageUrl });
            return Task.FromResult(true);
        }

        public Task TrackEventAsync(string category, string action, string label, string value)
        {
            record(new TrackedHit { Kind = "event", Category = category, Action = action });
            return Task.FromResult(true);
        }

        private void record(TrackedHit hit)
        {
            hit.SessionId = AnalyticsSession?.GenerateSessionId();
            hit.Cookie = AnalyticsSession?.GenerateCookieValue();
            lock (customVariables)
            {
                hit.CustomVariables = new Dictionary<int, KeyValuePair<string, string>>(customVariables);
            }
            lock (trackedHits)
            {
                trackedHits.Add(hit);
            }
        }
    }

    public static class DateTimeExtensions
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Seconds since 1970-01-01 UTC.</summary>
        public static int ToUnixTime(this DateTime dateTime)
        {
            return (int)(dateTime.ToUniversalTime() - epoch).TotalSeconds;
        }
    }
}
