/*
 * Runs the system plugin's display-name controller inside AppDomains made by EfDomain over a
 * SQLite file built from the plugin's schema script, so each Get or Put sees only what was stored,
 * as after a restart. A local HttpListener plays the registry server. It answers each request that
 * is not a PUT with a list that holds one launcher, guid "launcher-1", and it records the JSON
 * body of every PUT. The test checks the default name, that a stored name is read back in a new
 * domain, and that only a launcher the server knows sends an update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Evvovik.Framework.Plugin;
using Evvovik.Plugin.System;
using Evvovik.Tests.Discovery;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.SystemPlugin
{
    /// <summary>
    /// api/system/displayname through the controller in plugin-like AppDomains, over EF6 and the SQLite file made
    /// from 007's schema: the stored name outlives the domain, and a registered launcher tells the registry server.
    /// </summary>
    public class DisplayNameDatabaseTest
    {
        private const string DatabaseFile = "Evvovik Dental Systems/EvvovikLauncher/Database/System.sqlite";

        /// <summary>
        /// Deriving from MarshalByRefObject lets the test call into the instance inside the other
        /// AppDomain through a proxy, so the static SessionData it sets belongs to that domain.
        /// </summary>
        public class ControllerRunner : MarshalByRefObject
        {
            /// <summary>The launcher's registration Guid, which the launcher's own plugin sets in the shared base.</summary>
            private class RegisteredController : SystemDisplayNameController
            {
                public RegisteredController(string guid)
                {
                    Guid = guid;
                }
            }

            public bool Put(string name, int serverPort, string guid)
            {
                // The controller is pointed at the local registry server, whose port the test
                // passes in because the server picks a free one.
                SessionData.ServerIpAddress = "127.0.0.1";
                SessionData.ServerPort = serverPort;
                var result = new RegisteredController(guid).SaveDisplayname(new DisplayNameDto { DisplayName = name });
                // Only an OkResult counts as success; any other result gives false.
                return result is System.Web.Http.Results.OkResult;
            }

            public string Get()
            {
                // A controller without a registration guid only reads the stored name.
                return new SystemDisplayNameController().GetDisplayname().DisplayName;
            }
        }

        /// <summary>A registry server on 127.0.0.1 that knows one launcher (guid "launcher-1") and takes its updates.</summary>
        private sealed class RegistryServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public RegistryServer()
            {
                // Binding to port 0 lets the OS pick a free port, which is released and then given
                // to the HttpListener prefix.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
                _listener.Start();
                Task.Run(Serve);
            }

            public int Port { get; }

            public List<JObject> Updates { get; } = new List<JObject>();

            private async Task Serve()
            {
                // The loop ends when GetContextAsync throws after Dispose has closed the listener.
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    var body = "";
                    if (context.Request.HttpMethod == "PUT")
                    {
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            // Serve runs on a pool thread while the test reads Updates, so each
                            // add is made under the lock.
                            lock (Updates) Updates.Add(JObject.Parse(reader.ReadToEnd()));
                        }
                    }
                    else
                    {
                        // The plugin list's self link points back at this server; a PUT gets an
                        // empty body instead.
                        body = "{\"_embedded\":{\"plugins\":[{\"guid\":\"launcher-1\",\"displayname\":\"Launcher 1\",\"_links\":{\"self\":{\"href\":\"http://127.0.0.1:" + Port + "/sironaserver/api/registry\"}}}]}}";
                    }
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing the response sends it with the default 200 status.
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        [Fact]
        public void StoredNameSurvivesARestartOfThePluginDomainAndIsSentToTheRegistryServer()
        {
            using (var server = new RegistryServer())
            using (var ef = new EfDomain("007_EvvovikPluginSystem/System.App.config"))
            {
                // EfDomain builds the database file from the plugin's schema script before any
                // controller runs.
                ef.Database(DatabaseFile, "007_EvvovikPluginSystem/src/Database/System.sql");

                // An empty database leaves the default name.
                Assert.Equal("Launcher 1", ef.Create<ControllerRunner>().Get());

                // "launcher-1" matches the one launcher the server lists, so exactly one PUT
                // arrives, carrying the guid and the new name.
                Assert.True(ef.Create<ControllerRunner>().Put("Room 2", server.Port, "launcher-1"));
                Assert.Equal("Room 2", ef.Create<ControllerRunner>().Get());
                var update = Assert.Single(server.Updates);
                Assert.Equal("launcher-1", (string)update["guid"]);
                Assert.Equal("Room 2", (string)update["displayname"]);

                // A second name overwrites the row; a launcher the server does not know sends nothing.
                Assert.True(ef.Create<ControllerRunner>().Put("Room 3", server.Port, "other"));
                Assert.Equal("Room 3", ef.Create<ControllerRunner>().Get());
                // "other" is not in the server's list, so no second PUT is sent, although the name
                // is still stored.
                Assert.Single(server.Updates);
            }
        }
    }
}
