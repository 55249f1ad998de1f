/*
 * Turns a server address into the registration API base URL by appending "api/v2/" and builds
 * controller/action URLs under it, such as the heartbeat URL.
 */
using System;

namespace Evvovik.Registration
{
    public class UrlBuilder
    {
        public Uri ServerUrl { get; }
        public Uri ApiBaseUrl { get; }

        public UrlBuilder(Uri serverUrl)
        {
            if (serverUrl is null) throw new ArgumentNullException(nameof(serverUrl));

            ServerUrl = serverUrl;
            ApiBaseUrl = AppendApiSuffix(serverUrl);
        }

        private Uri AppendApiSuffix(Uri serverUrl)
        {
            var originalUrl = serverUrl.ToString();
            // A trailing slash is ensured so the relative URLs in GetServiceUrl are appended under
            // api/v2/ instead of replacing its last segment.
            originalUrl = originalUrl.EndsWith("/") ? originalUrl : originalUrl + "/";
            return new Uri($"{originalUrl}api/v2/");
        }

        public Uri GetHeartbeatUrl()
        {
            return GetServiceUrl("RegistrationService", "Heartbeat");
        }

        public Uri GetServiceUrl(string controllerName, string actionName)
        {
            return new Uri(ApiBaseUrl, $"{controllerName}/{actionName}");
        }
    }
}
