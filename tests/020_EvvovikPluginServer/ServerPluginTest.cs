using Evvovik.Tests.RegistryServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.ServerPlugin
{
    [Collection("Server")]
    public class ServerPluginTest
    {
        private const string Server = ServerFixture.Api + "server/";
        private readonly ServerFixture _server;

        public ServerPluginTest(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Without a stored row the server's own address and discovery auto mode; PUT stores a row (an address
        /// is needed for the first one) and GET then answers from it.
        /// </summary>
        [Fact]
        public void ConfigAnswersTheServerAddressAndStoresTheDiscoveryMode()
        {
            var config = JObject.Parse(_server.Http("GET", Server + "config").Body);
            Assert.Equal("127.0.0.1", (string)config["IP"]);
            Assert.Equal(11010, (int)config["Port"]);
            Assert.True((bool)config["DiscoveryAutoMode"]);

            Assert.Equal(409, _server.Http("PUT", Server + "config", "{\"Port\":11010,\"DiscoveryAutoMode\":false}").Status);
            Assert.Equal(200, _server.Http("PUT", Server + "config", "{\"IP\":\"127.0.0.1\",\"Port\":11010,\"DiscoveryAutoMode\":false}").Status);
            config = JObject.Parse(_server.Http("GET", Server + "config").Body);
            Assert.False((bool)config["DiscoveryAutoMode"]);
            Assert.Equal(11010, (int)config["Port"]);
        }

        /// <summary>status, log, and the UI plugin's metadata and files.</summary>
        [Fact]
        public void StatusLogAndUiRoutesAnswer()
        {
            Assert.Equal(0, (int)JObject.Parse(_server.Http("GET", Server + "status").Body)["Code"]);
            Assert.Equal(200, _server.Http("GET", Server + "log").Status);

            var metadata = JObject.Parse(_server.Http("GET", Server + "metadata").Body);
            Assert.Equal("server", (string)metadata["DefaultRoute"]);
            Assert.True((bool)metadata["ShowConnectionIndicator"]);
            Assert.Equal(403, _server.Http("GET", Server + "file?path=tool.exe").Status);
            Assert.Equal(404, _server.Http("GET", Server + "file?path=index.html").Status);
        }
    }
}
