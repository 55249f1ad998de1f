/*
 * Integration tests for the plugin's client list and client image. The constructor waits until the
 * launcher fixture is serving, so port 11011 answers before any test runs. The list test prepares
 * the registry's SQLite database through an EfDomain. It then registers one service through
 * ServerRunner and reads it back as client records, each flattened to a single string. The image
 * test calls the controller directly, once with a bare host and port and then with malformed
 * client addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Evvovik.Plugin.Clients;
using Evvovik.Registry.Server.Plugin.ServiceRegistry;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Data;
using Evvovik.Tests.Discovery;
using Evvovik.Tests.Launcher;
using Xunit;

namespace Evvovik.Tests.Clients
{
    [Collection("Launcher")]
    public class ClientsTest
    {
        /// <summary>
        /// Shared by the "Launcher" collection; its Folder holds the Image.jpg that the launcher is
        /// expected to serve.
        /// </summary>
        private readonly LauncherFixture _launcher;

        public ClientsTest(LauncherFixture launcher)
        {
            _launcher = launcher;
            // Blocks construction until the launcher answers; without it, the image request could
            // hit a closed port.
            Evvovik.Tests.CerecService.PluginDomain.WaitUntilServing(launcher);
        }

        /// <summary>Runs on the server's configuration (047 App.config), beside the service registry (048).</summary>
        public class ServerRunner : MarshalByRefObject
        {
            public void Register(string name, string guid, string selfLink)
            {
                // Two links are registered: "self" and a "/config" link under it. The client's
                // URL, IP and port are expected to come from the self link.
                var dto = new ServiceRegisterDto
                {
                    Name = name,
                    Description = name + " of a launcher",
                    Guid = guid,
                    Version = "1.0.0.0",
                    DisplayName = "dentist-pc",
                    Links = new LinkDto { Items = new List<Link> { new Link(selfLink, "self"), new Link(selfLink + "/config", "configuration") } }
                };
                // Stores the service in the registry database prepared by ef.Database.
                new ServiceRegistryController().Put(dto);
            }

            public string[] Clients()
            {
                // Each client becomes one "|"-joined string, so a single equality compares name,
                // description, URL, IP and port together.
                return new ClientsConfigController().GetConfiguration()
                    .Select(c => string.Join("|", c.Name, c.Description, c.Url, c.IP, c.Port)).ToArray();
            }
        }

        [Fact]
        public void ConfigListsTheClientsRegisteredInTheServiceRegistry()
        {
            using (var ef = new EfDomain("047_EvvovikRegistryServer/App.config"))
            {
                // Creates the registry database from the SQL script, so the registry starts empty
                // and the first assertion can expect no clients.
                ef.Database("Evvovik Dental Systems/EvvovikServer/Database/RegistryController.sqlite",
                    "048_EvvovikRegistryServerPluginServi/src/Database/RegistryController.sql");
                Assert.Empty(ef.Create<ServerRunner>().Clients());

                ef.Create<ServerRunner>().Register("LauncherController", "a1b2", "http://127.0.0.1:11011/evvovik.gc/launcher/api/launcher");

                Assert.Equal(new[] { "LauncherController|LauncherController of a launcher|http://127.0.0.1:11011/evvovik.gc/launcher/api/launcher|127.0.0.1|11011" },
                    ef.Create<ServerRunner>().Clients());
            }
        }

        [Fact]
        public void ImageIsFetchedFromARunningLauncherAndAClientIpWithAPathOrUserIsRefused()
        {
            var controller = new ClientImageController();
            // Result blocks on the async call; the fact itself is synchronous.
            var response = controller.GetImageFrom("127.0.0.1:11011").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_launcher.Folder, "Image.jpg")), response.Content.ReadAsByteArrayAsync().Result);

            // The refused forms are an address with a path, one with user info, one with a query,
            // and the empty string. Only a bare "host:port" is fetched.
            foreach (var clientIp in new[] { "127.0.0.1:11011/evvovik.gc/launcher/api", "user@127.0.0.1:11011", "127.0.0.1:11011?x=1", "" })
            {
                Assert.Equal(HttpStatusCode.BadRequest, controller.GetImageFrom(clientIp).Result.StatusCode);
            }
        }
    }
}
