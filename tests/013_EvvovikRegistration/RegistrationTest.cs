/*
 * Drives the registration layer against a stub registration server on a free loopback port. A
 * ServiceProvider that finds the server through OneServerDiscovery is expected to register, send
 * heartbeats every 100 ms and unregister on dispose; the tests also check that it registers again
 * after an "Unknown" answer, after repeated heartbeat errors and after a failed first
 * registration. Heartbeats and unregistrations are seen through RecordingClientFactory, and
 * WaitUntil polls them. The last tests check ServiceConsumer, MultiUrlServiceClient and the
 * registration client when some or all addresses are dead or answer errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.Discovery;
using Evvovik.Net.Http;
using Evvovik.Registration;
using Evvovik.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Evvovik.Tests.Registration
{
    using StubServer = global::Evvovik.RegistrationServer.Stub.RegistrationServer;

    public class RegistrationTest
    {
        /// <summary>
        /// Each call gets a fresh Guid, and IPv4 loopback is the only address, so the endpoint
        /// leads to a stub server started on the same port.
        /// </summary>
        private static RegistrationServerEndpoint Endpoint(int port)
            => new RegistrationServerEndpoint(Guid.NewGuid(), "*", "http", port, new[] { IPAddress.Loopback });

        private static StubServer StartServer(int port)
        {
            var server = new StubServer($"http://127.0.0.1:{port}/");
            server.Start();
            return server;
        }

        /// <summary>
        /// One LoopbackHost fills three constructor arguments. The 100 ms heartbeat interval gives
        /// several heartbeats within a test's waits, and the options stay null unless a test passes
        /// its own error limits.
        /// </summary>
        private static ServiceProvider StartProvider(IDiscoveryClient discovery, RecordingClientFactory clients, ErrorHandlingHeartbeatOptions options = null)
        {
            var host = new LoopbackHost();
            var info = new ServiceInfo("scanner", "Scanner 1", "Scan unit", "2.0", Guid.NewGuid());
            return new ServiceProvider(NullLogger.Instance, host, info, discovery, host,
                new TcpConnectivity(), clients, new PeriodicTaskFactory(), host,
                heartbeatInterval: TimeSpan.FromMilliseconds(100), heartbeatOptions: options);
        }

        /// <summary>
        /// Polls every 50 ms for up to 20 s; on timeout the assertion message lists every recorded
        /// heartbeat, which shows where the provider stopped.
        /// </summary>
        private static void WaitUntil(Func<bool> condition, RecordingClientFactory clients)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out; heartbeats: " + string.Join(", ", clients.Heartbeats));
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// True once any recorded heartbeat for this id was answered Succeed; a null answer (an
        /// error) or Unknown does not count.
        /// </summary>
        private static bool Succeeded(RecordingClientFactory clients, Guid id)
            => clients.Heartbeats.Any(h => h.Item1 == id && h.Item2 == HeartbeatResult.Succeed);

        [Fact]
        public void Provider_Registers_KeepsAliveByHeartbeat_AndUnregistersOnDispose()
        {
            // Three heartbeats at the 100 ms interval show the registration being kept alive, not
            // just made.
            var port = Ports.Free();
            var clients = new RecordingClientFactory();
            using (var server = StartServer(port))
            {
                Evvovik.RegistrationServer.Stub.Registration registration;
                using (StartProvider(new OneServerDiscovery(Endpoint(port)), clients))
                {
                    WaitUntil(() => clients.Heartbeats.Count >= 3, clients);
                    // Read while the provider still runs, because after its disposal the server's
                    // list is expected to be empty.
                    registration = server.Registrations.Single();
                }

                Assert.Equal("scanner", (string)registration.Data["ServiceName"]);
                Assert.Equal("Scanner 1", (string)registration.Data["DisplayName"]);
                // The fingerprint is LoopbackHost's fixed value, so the registration data carries
                // the host identity the provider was given.
                Assert.Equal("test-host", (string)registration.Data["Fingerprint"]);
                // the loopback addresses are always advertised
                Assert.Equal(new[] { "127.0.0.1", "::1" }, registration.Data["Addresses"].Select(a => (string)a["Address"]));
                // Every heartbeat went to this one id and succeeded, so no error or
                // re-registration happened during the run.
                Assert.All(clients.Heartbeats, h => Assert.Equal(Tuple.Create(registration.UniqueId, (HeartbeatResult?)HeartbeatResult.Succeed), h));
                // Disposal sent exactly one unregistration, for the registered id.
                Assert.Equal(new[] { registration.UniqueId }, clients.Unregistrations);
                Assert.Empty(server.Registrations);
            }
        }

        [Fact]
        public async Task Provider_RegistersAgain_WhenTheServerAnswersUnknown()
        {
            var port = Ports.Free();
            var clients = new RecordingClientFactory();
            using (var server = StartServer(port))
            using (StartProvider(new OneServerDiscovery(Endpoint(port)), clients))
            {
                // Wait for a heartbeat that succeeded, not only for the registration, so that the
                // next heartbeat for this id is sure to be answered Unknown.
                WaitUntil(() => server.Registrations.Count == 1 && Succeeded(clients, server.Registrations[0].UniqueId), clients);
                var first = server.Registrations.Single().UniqueId;

                // unregistered behind the provider's back: the server no longer knows the id
                await new RegistrationClientFactory(new HttpClientFactory()).CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{port}")))
                    .UnregisterService(first);

                // The new id must differ from the first, which shows a fresh registration and not
                // an old entry.
                WaitUntil(() => server.Registrations.Count == 1 && Succeeded(clients, server.Registrations[0].UniqueId) && server.Registrations[0].UniqueId != first, clients);
                // the first id's heartbeats end with the one answered "Unknown"
                Assert.Equal(HeartbeatResult.Unknown, clients.Heartbeats.Last(h => h.Item1 == first).Item2);
                // Exactly one Unknown answer: the provider reacted to the first one and sent no
                // more heartbeats for the dropped id.
                Assert.Equal(1, clients.Heartbeats.Count(h => h.Item2 == HeartbeatResult.Unknown));
                // The unregistration above went through an unrecorded client, so an empty list
                // shows the provider itself never unregistered.
                Assert.Empty(clients.Unregistrations);
            }
        }

        [Fact]
        public void Provider_Unregisters_AfterRepeatedHeartbeatErrors_ThenRegistersAgain()
        {
            var port = Ports.Free();
            var clients = new RecordingClientFactory();
            var discovery = new OneServerDiscovery(Endpoint(port));
            // Kept outside a using because the variable is replaced by a new server below; the
            // finally disposes whichever server is current.
            var server = StartServer(port);
            try
            {
                // more than one error within 30 s is too many
                using (StartProvider(discovery, clients, new ErrorHandlingHeartbeatOptions(1, TimeSpan.FromSeconds(30))))
                {
                    WaitUntil(() => server.Registrations.Count == 1 && Succeeded(clients, server.Registrations[0].UniqueId), clients);
                    var first = server.Registrations.Single().UniqueId;

                    // the server stops: heartbeats are refused until the provider gives up and unregisters
                    server.Dispose();
                    // The provider is expected to give up and send one unregistration once the
                    // heartbeat errors pass the limit.
                    WaitUntil(() => clients.Unregistrations.Count == 1, clients);

                    // started again (knowing no registration), the server is announced by discovery
                    server = StartServer(port);
                    // Raises ServerStarted with the same endpoint, as discovery would report a
                    // restart.
                    discovery.AnnounceStart();
                    WaitUntil(() => server.Registrations.Count == 1 && Succeeded(clients, server.Registrations[0].UniqueId), clients);

                    Assert.Equal(first, clients.Unregistrations.Single());
                    // Two heartbeats ended in an error (null answer): with the options allowing
                    // one error in 30 s, the second error is the one that triggers unregistering.
                    Assert.Equal(2, clients.Heartbeats.Count(h => h.Item1 == first && h.Item2 == null));
                }
            }
            finally
            {
                server.Dispose();
            }
        }

        [Fact]
        public void Provider_RegistersAgain_WhenTheReachableServerFailsTheRegistration()
        {
            var port = Ports.Free();
            var clients = new RecordingClientFactory();
            // the server's port is open, but while it starts up it answers 503
            var starting = new HttpListener();
            starting.Prefixes.Add($"http://127.0.0.1:{port}/");
            starting.Start();
            // Only the first request is answered, with 503, and the response is then closed.
            var answered = starting.GetContextAsync().ContinueWith(t => { t.Result.Response.StatusCode = 503; t.Result.Response.Close(); });
            StubServer server = null;
            try
            {
                using (StartProvider(new OneServerDiscovery(Endpoint(port)), clients))
                {
                    // Up to 20 s for the provider's first registration request to reach the
                    // listener.
                    Assert.True(answered.Wait(TimeSpan.FromSeconds(20)));
                    // Closing frees the port so the stub server can bind the same prefix next.
                    starting.Close();
                    server = StartServer(port);
                    // Registration on the stub server shows the provider tried again after the 503
                    // instead of stopping.
                    WaitUntil(() => server.Registrations.Count == 1 && Succeeded(clients, server.Registrations[0].UniqueId), clients);
                }
            }
            finally
            {
                server?.Dispose();
            }
        }

        [Fact]
        public async Task Consumer_ListsTheServicesOfTheReachableServer_AndServiceClientResolvesTheReachableUrl()
        {
            var port = Ports.Free();
            using (var server = StartServer(port))
            {
                var log = new StringWriter();
                // The server writes its log from its own threads while the test reads it below,
                // hence the synchronized writer.
                server.Log = TextWriter.Synchronized(log);
                var client = new RegistrationClientFactory(new HttpClientFactory()).CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{port}")));
                var id = await client.RegisterService(new RegistrationDataDto { ServiceName = "scanner" });

                var deadPort = Ports.Free();
                // With a null endpoint OneServerDiscovery finds no servers, so only the two
                // configured endpoints count: the dead one first, then the live one.
                var consumer = new ServiceConsumer(NullLogger.Instance, new OneServerDiscovery(null), new TcpConnectivity(),
                    new RegistrationClientFactory(new HttpClientFactory()),
                    new ServiceConsumerConfiguration(false, new[] { Endpoint(deadPort), Endpoint(port) }));

                var services = await consumer.ListServices();

                // Only the service registered on the live server is listed; the dead endpoint adds
                // nothing and raises no error.
                Assert.Equal(new[] { id }, services.Services.Select(s => s.UniqueId));
                // Both configured endpoints are still reported, the unreachable one included.
                Assert.Equal(2, services.RegistrationServerEndpoints.Count);

                // a service with several addresses: the client sends to the one that answers
                var serviceClient = new MultiUrlServiceClient(NullLogger.Instance, new TcpConnectivity(), new HttpClientFactory(), "RegistrationService", "*",
                    new List<Uri> { new Uri($"http://127.0.0.1:{deadPort}/api/v2/RegistrationService"), new Uri($"http://127.0.0.1:{port}/api/v2/RegistrationService") });
                var list = await Task.Run(() => serviceClient.Get("ListServices", c => c.ReadAsJsonAsync<List<RegisteredServiceDto>>(), CancellationToken.None));
                Assert.Equal(id, list.Single().UniqueId);

                // an error that the service's action answers (here: a heartbeat without an id) is passed on, and the url is kept
                var actionError = await Assert.ThrowsAsync<RemoteCallException>(() => Task.Run(() => serviceClient.Post("Heartbeat", new JsonContent("no id"), CancellationToken.None)));
                Assert.Equal(HttpStatusCode.BadRequest, actionError.StatusCode);
                Assert.True(actionError.FromEvvovikServiceAction);

                // any other failure drops the url; within the retry interval no address is probed again
                await Assert.ThrowsAsync<ServiceNotReachableException>(() => Task.Run(() => serviceClient.Get("NoSuchAction", c => c.ReadAsStringAsync(), CancellationToken.None)));
                // The stub's log holds exactly one request line for NoSuchAction, so the failing
                // call was sent once and no address was tried again.
                Assert.Equal(1, log.ToString().Split('\n').Count(line => line.Contains("/NoSuchAction ")));
            }
        }

        [Fact]
        public async Task ServiceClient_UsesTheReachableUrl_WhenTheCheckOfAnotherAddressThrows()
        {
            var port = Ports.Free();
            using (StartServer(port))
            {
                // no port and a scheme without a default one: the connectivity check throws (not a SocketException)
                var serviceClient = new MultiUrlServiceClient(NullLogger.Instance, new TcpConnectivity(), new HttpClientFactory(), "RegistrationService", "*",
                    new List<Uri> { new Uri("tcp://127.0.0.1/api/v2/RegistrationService"), new Uri($"http://127.0.0.1:{port}/api/v2/RegistrationService") });

                var list = await Task.Run(() => serviceClient.Get("ListServices", c => c.ReadAsJsonAsync<List<RegisteredServiceDto>>(), CancellationToken.None));
                // The stub server has no registrations, so an empty list still proves the call
                // reached it through the second url.
                Assert.Empty(list);
            }
        }

        [Fact]
        public async Task ServiceClient_Throws_WhenNoAddressIsReachable()
        {
            // The port from Ports.Free has no listener once the probe listener has stopped, so the
            // connection is refused.
            var serviceClient = new MultiUrlServiceClient(NullLogger.Instance, new TcpConnectivity(), new HttpClientFactory(), "RegistrationService", "*",
                new List<Uri> { new Uri($"http://127.0.0.1:{Ports.Free()}/") });

            var ex = await Assert.ThrowsAsync<ServiceNotReachableException>(() => Task.Run(() => serviceClient.Get("ListServices", c => c.ReadAsStringAsync(), CancellationToken.None)));
            // The exception lists the one url that was tried.
            Assert.Single(ex.Urls);
        }

        [Fact]
        public async Task RegistrationClient_ReportsUnreachableServers_AndErrorAnswers()
        {
            var factory = new RegistrationClientFactory(new HttpClientFactory());
            var dead = factory.CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{Ports.Free()}")));
            // refused before any answer (Mono's handler gives no WebException/WinHTTP code to map): the status code stays at its default
            var connectError = await Assert.ThrowsAsync<RemoteCallException>(() => dead.RegisterService(new RegistrationDataDto { ServiceName = "scanner" }));
            Assert.Equal((HttpStatusCode)0, connectError.StatusCode);
            Assert.IsType<System.Net.Http.HttpRequestException>(connectError.InnerException);

            var port = Ports.Free();
            using (StartServer(port))
            {
                // The base url ends in a slash; the expected url below shows the route joined to
                // it without a double slash.
                var client = factory.CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{port}/")));
                // this server has no ListServicesBaseData route
                var error = await Assert.ThrowsAsync<RemoteCallException>(() => client.ListServicesBaseData("scanner"));
                Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
                Assert.Equal($"http://127.0.0.1:{port}/api/v2/RegistrationService/ListServicesBaseData/scanner", error.Url.ToString());
                // A 404 from a missing route is not an error from a service action, unlike the 400
                // in the consumer test.
                Assert.False(error.FromEvvovikServiceAction);
            }
        }
    }
}
