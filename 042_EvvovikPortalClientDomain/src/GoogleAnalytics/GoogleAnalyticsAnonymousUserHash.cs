/*
 * Builds an anonymous Google Analytics tracker: PortalClientTracker gives TrackerBase a new
 * session and a machine description. The session constructor does all of its work once. It reads
 * and updates per-user settings (VisitorID, InitialVisitTime, LastVisitTime, SessionCount) through
 * INovaConfigurationManager, and fixes a random session id and a classic __utma/__utmz cookie
 * string. The two Generate methods only return those stored values.
 */
using GoogleAnalyticsTracker.Core;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using System;
using System.Globalization;
using System.Linq;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.GoogleAnalytics
{
    class PortalClientTracker : TrackerBase
    {
        internal PortalClientTracker(string trackingCode, string domain, Guid userId, INovaConfigurationManager novaConfigurationManager) :
            base(trackingCode, domain, new PortalClientAnalyticsSession(userId, novaConfigurationManager), new SimpleTrackerEnvironment())
        {
        }
    }

    /// <summary>
    /// Reads the host name and OS details once, when constructed.
    /// </summary>
    internal class SimpleTrackerEnvironment : ITrackerEnvironment
    {
        internal SimpleTrackerEnvironment()
        {
            Hostname = System.Net.Dns.GetHostName();
            OsPlatform = Environment.OSVersion.Platform.ToString();
            OsVersion = Environment.OSVersion.Version.ToString();
            OsVersionString = Environment.OSVersion.VersionString;
        }

        public string Hostname { get; set; }

        public string OsPlatform { get; set; }

        public string OsVersion { get; set; }

        public string OsVersionString { get; set; }
    }

    class PortalClientAnalyticsSession : GoogleAnalyticsTracker.Core.IAnalyticsSession
    {
        private readonly string sessionId;

        private readonly string cookie;

        internal PortalClientAnalyticsSession(Guid userId, INovaConfigurationManager novaConfigurationManager)
        {
            Random rnd = new Random((int)DateTime.UtcNow.Ticks);
            // The seed is the UTC tick count cast to int, and Next excludes its upper bound, so
            // the id has nine digits, from 100000000 to 999999998.
            this.sessionId = rnd.Next(100000000, 999999999).ToString(CultureInfo.InvariantCulture);

            string generatedUserId = getUserHashCode(userId);

            string visitorId = novaConfigurationManager.CallGetPortalConfigString(ConfigScope.User, "VisitorID", "");

            // Only a blank VisitorID is written, and visitorId keeps the value read before this
            // write, which the check further down depends on.
            if (string.IsNullOrWhiteSpace(visitorId))
                novaConfigurationManager.CallSetPortalConfigString(ConfigScope.User, "VisitorID", generatedUserId);

            int initialVisitTime = novaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, "InitialVisitTime", 0);

            // Zero means not yet stored; LastVisitTime and SessionCount follow the same
            // default-then-save pattern.
            if (initialVisitTime == 0)
            {
                initialVisitTime = DateTime.Now.ToUnixTime();
                novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "InitialVisitTime", initialVisitTime);
            }   

            int lastVisitTime = novaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, "LastVisitTime", 0);

            if (lastVisitTime == 0)
            {
                lastVisitTime = DateTime.Now.ToUnixTime();
                novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "LastVisitTime", lastVisitTime);
            }

            int sessionCount = novaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, "SessionCount", 0);

            if (sessionCount == 0)
            {
                sessionCount++;
                novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "SessionCount", sessionCount);
            }

            // On a first run visitorId is still empty, and for a different stored id it differs as
            // well, so both cases restart the visit times at now and the session count at 1.
            if (!generatedUserId.Equals(visitorId))
            {
                initialVisitTime = DateTime.Now.ToUnixTime();
                novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "InitialVisitTime", initialVisitTime);
                lastVisitTime = DateTime.Now.ToUnixTime();
                novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "LastVisitTime", lastVisitTime);
                sessionCount = 1;
                novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "SessionCount", sessionCount);
            }

            // Classic layout domainhash.visitor.first.previous.current.count with domain hash 1;
            // __utmz reuses the current time ({3}) and marks the source as direct.
            this.cookie = string.Format(
                  "__utma=1.{0}.{1}.{2}.{3}.{4};+__utmz=1.{3}.1.1.utmcsr=(direct)|utmccn=(direct)|utmcmd=(none);",
                    generatedUserId,
                    initialVisitTime,
                    lastVisitTime,
                    DateTime.Now.ToUnixTime(),
                    sessionCount);

            // Stored after the cookie is built, so the next session reports this one as its
            // previous visit.
            lastVisitTime = DateTime.Now.ToUnixTime();
            novaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, "LastVisitTime", lastVisitTime);

        }

        /// <summary>
        /// A byte's hash code is its value, so this joins the 16 Guid bytes as decimals without
        /// separators: bytes 1, 23, 200 give "123200".
        /// </summary>
        private string getUserHashCode(Guid userUid)
        {
            byte[] bytes = userUid.ToByteArray();
           
            return bytes.Aggregate("", (current, b) => current + b.GetHashCode());
        }

        public string GenerateSessionId()
        {
            return this.sessionId;
        }

        public string GenerateCookieValue()
        {
            return this.cookie;
        }
    }
}
