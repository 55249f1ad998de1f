/*
 * Drives the shared server's service registry over HTTP: registering, listing and unregistering,
 * refusals, the start-up cleanup of the seeded client, and the UI routes. Every test uses new
 * guids because the server and its database stay up for the whole collection. Find reads one entry
 * back from a listing by its guid.
 */
using System;
using System.Linq;
using Evvovik.Tests.RegistryServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.ServiceRegistry
{
    [Collection("Server")]
    public class ServiceRegistryTest
    {
        private const string Registry = ServerFixture.Api + "serviceregistry";
        private readonly ServerFixture _server;

        public ServiceRegistryTest(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>A launcher's ServiceRegisterDto: PUT registers it, GET and registry/config list it, POST ?guid= unregisters it.</summary>
        [Fact]
        public void PutRegistersGetListsAndPostUnregisters()
        {
            var guid = Guid.NewGuid().ToString();
            // The links are sent as an items array of name/href pairs, and the listing returns
            // them keyed by name, as the self href check shows.
            var dto = new JObject
            {
                ["name"] = "LauncherController", ["description"] = "a launcher", ["guid"] = guid, ["version"] = "1.0.0.0", ["displayname"] = "Room 1",
                ["_links"] = new JObject
                {
                    ["items"] = new JArray(
                        new JObject { ["name"] = "self", ["href"] = "http://127.0.0.1:11011/evvovik.gc/launcher/api/launcher" },
                        new JObject { ["name"] = "configuration", ["href"] = "http://127.0.0.1:11011/evvovik.gc/launcher/configuration" })
                }
            };
            Assert.Equal(200, _server.Http("PUT", Registry, dto.ToString()).Status);

            var listed = Find(Registry, guid);
            Assert.Equal("Room 1", (string)listed["displayname"]);
            Assert.Equal("http://127.0.0.1:11011/evvovik.gc/launcher/api/launcher", (string)listed["_links"]["self"]["href"]);
            var config = JArray.Parse(_server.Http("GET", ServerFixture.Api + "registry/config").Body).Single(c => (string)c["Uid"] == guid);
            Assert.Equal("127.0.0.1:11011", (string)config["IpAddress"]);
            Assert.Equal("http://127.0.0.1:11011/evvovik.gc/launcher/configuration", (string)config["ConfigurationLink"]);

            // The guid goes both in the query and as a JSON string body.
            Assert.Equal(200, _server.Http("POST", Registry + "?guid=" + guid, "\"" + guid + "\"").Status);
            Assert.Null(Find(Registry, guid));
            // Unregistering keeps the entry: it leaves the default listing but stays visible with
            // registered=false.
            Assert.NotNull(Find(Registry + "?registered=false", guid));
        }

        /// <summary>An unknown guid and an empty body are refused; the refusal is in the plugin's log.</summary>
        [Fact]
        public void UnknownGuidAndEmptyBodyAreRefused()
        {
            var unknown = Guid.NewGuid().ToString();
            var answer = _server.Http("POST", Registry + "?guid=" + unknown, "\"" + unknown + "\"");
            Assert.Equal(400, answer.Status);
            Assert.Contains("NOT found", answer.Body);
            // An empty json string still sends a body with a JSON content type, so this is an
            // empty PUT body, not a missing one.
            Assert.Equal(400, _server.Http("PUT", Registry, "").Status);

            var log = JArray.Parse(_server.Http("GET", ServerFixture.Api + "registry/log").Body);
            Assert.Contains(log, entry => ((string)entry["Description"]).Contains("Guid " + unknown + " NOT found"));
        }

        /// <summary>At start, a client registered earlier whose address no longer answers is unregistered.</summary>
        [Fact]
        public void GoneClientsAreUnregisteredAtStart()
        {
            // The fixture seeded this client as registered with an unreachable link. By the time
            // any test runs, it must be listed only as unregistered.
            Assert.Null(Find(Registry, ServerFixture.DeadClientGuid));
            Assert.NotNull(Find(Registry + "?registered=false", ServerFixture.DeadClientGuid));
        }

        /// <summary>The UI plugin's metadata, and its file route that serves only allowed files below its web folder.</summary>
        [Fact]
        public void MetadataAndFileRoutesAnswer()
        {
            var metadata = JObject.Parse(_server.Http("GET", Registry + "/metadata").Body);
            Assert.Equal("serviceregistry", (string)metadata["DefaultRoute"]);
            Assert.Equal("PLUGINS.SERVICEREGISTRY.DISPLAYNAME", (string)metadata["DisplayNameTranslationKey"]);
            // A path climbing out of the web folder is refused with 403, while a plain name gets
            // past that check and is answered with 404, so the two statuses tell the checks apart.
            Assert.Equal(403, _server.Http("GET", Registry + "/file?path=../secret.html").Status);
            Assert.Equal(404, _server.Http("GET", Registry + "/file?path=index.html").Status);
        }

        private JToken Find(string url, string guid)
        {
            var plugins = JObject.Parse(_server.Http("GET", url).Body)["_embedded"]?["plugins"];
            // Returns null when the listing has no plugins or none with that guid.
            return plugins?.FirstOrDefault(p => (string)p["guid"] == guid);
        }
    }
}
