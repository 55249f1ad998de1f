/*
 * Checks the registry server's plugin API through the shared server fixture. A plugin with a fresh
 * Guid is added by PUT, found in the HAL root listing with links built from its Requesturi, then
 * deleted by Guid and confirmed gone.
 */
using System;
using System.Linq;
using Evvovik.Tests.RegistryServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.RegistryApi
{
    /// <summary>
    /// Shares one ServerFixture with the other "Server" collection tests, which run one after
    /// another.
    /// </summary>
    [Collection("Server")]
    public class ApiTest
    {
        private readonly ServerFixture _server;

        public ApiTest(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>GET api is the HAL root of the registered server plugins; PUT adds one, DELETE ?guid= takes it out.</summary>
        [Fact]
        public void RootListsPluginsThatPutAddsAndDeleteRemoves()
        {
            var guid = Guid.NewGuid().ToString();
            var plugin = new JObject
            {
                ["Name"] = "TestPlugin", ["Description"] = "a test plugin", ["Registered"] = true, ["Requesturi"] = "api/test",
                ["Guid"] = guid, ["Versionnumber"] = "1.0.0.0", ["Createdate"] = DateTime.Now, ["Modifieddate"] = DateTime.Now
            };
            // 204: the PUT answers with no body.
            Assert.Equal(204, _server.Http("PUT", ServerFixture.Api, plugin.ToString()).Status);

            var root = JObject.Parse(_server.Http("GET", ServerFixture.Api).Body);
            Assert.Equal(ServerFixture.Api.TrimEnd('/'), (string)root["_links"]["self"]["href"]);
            var added = root["_embedded"]["plugins"].Single(p => (string)p["guid"] == guid);
            // The Requesturi api/test appears as Api + "test"; the find link is marked as a URI
            // template.
            Assert.Equal(ServerFixture.Api + "test", (string)added["_links"]["self"]["href"]);
            Assert.True((bool)added["_links"]["find"]["templated"]);

            Assert.Equal(204, _server.Http("DELETE", ServerFixture.Api + "?guid=" + guid).Status);
            root = JObject.Parse(_server.Http("GET", ServerFixture.Api).Body);
            Assert.DoesNotContain(root["_embedded"]["plugins"], p => (string)p["guid"] == guid);
        }
    }
}
