/*
 * Runs against the shared launcher from the Launcher collection. Requests without a token must get
 * 401. A token from the password grant then lets the test read the server configuration, post it
 * back with a new port, and read it again to see that the change was kept.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Evvovik.Tests.Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.Configuration
{
    /// <summary>
    /// api/configuration/server (003) on the running launcher: only with a bearer token from POST /token.
    /// </summary>
    [Collection("Launcher")]
    public class ServerConfigurationTest
    {
        private const string Route = LauncherFixture.AppDomainAddress + "api/configuration/server";
        private readonly HttpClient _client;

        public ServerConfigurationTest(LauncherFixture launcher)
        {
            _client = launcher.Client;
        }

        /// <summary>
        /// Blocks on .Result. The bearer header and the JSON body are added only when given, so a
        /// null token sends an anonymous request.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string token, string json = null)
        {
            var request = new HttpRequestMessage(method, Route);
            if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            if (json != null) request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            return _client.SendAsync(request).Result;
        }

        [Fact]
        public void ServerConfigurationIsReadAndStoredWithATokenAndRefusedWithout()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Get, null).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Post, null, "{\"Id\":1,\"IpAddress\":\"127.0.0.1\",\"Port\":1}").StatusCode);

            var tokenResponse = _client.PostAsync(LauncherFixture.AppDomainAddress + "token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "password" }, { "username", "technician" }, { "password", "secret" }
            })).Result;
            var token = (string)JObject.Parse(tokenResponse.Content.ReadAsStringAsync().Result)["access_token"];

            var read = Send(HttpMethod.Get, token);
            Assert.Equal(HttpStatusCode.OK, read.StatusCode);
            var id = (long)JObject.Parse(read.Content.ReadAsStringAsync().Result)["Id"];
            // Ticks modulo 1000 gives 0 to 999, so the port falls in 11000 to 11999; for Ticks
            // ending in 437 it is 11437, which makes a repeat run likely to store a different
            // value from the last.
            var port = 11000 + (int)(System.DateTime.Now.Ticks % 1000);

            // The Id from the first read goes back unchanged alongside the new address and port.
            var save = Send(HttpMethod.Post, token, "{\"Id\":" + id + ",\"IpAddress\":\"127.0.0.1\",\"Port\":" + port + "}");
            Assert.True(save.IsSuccessStatusCode);

            var stored = JObject.Parse(Send(HttpMethod.Get, token).Content.ReadAsStringAsync().Result);
            Assert.Equal("127.0.0.1", (string)stored["IpAddress"]);
            Assert.Equal(port, (long)stored["Port"]);
        }
    }
}
