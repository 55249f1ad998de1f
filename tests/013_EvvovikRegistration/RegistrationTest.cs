using System;
using System.Collections.Generic;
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
    public class RegistrationTest
    {
        private static RegistrationServerEndpoint Endpoint(int port)
            => new RegistrationServerEndpoint(Guid.NewGuid(), "*", "http", port, new[] { IPAddress.Loopback });

        private static ServiceProvider StartProvider(SrsTestServer srs, ErrorHandlingHeartbeatOptions options = null)
        {
            var host = new LoopbackHost();
            var info = new ServiceInfo("scanner", "Scanner 1", "Scan unit", "2.0", Guid.NewGuid());
            return new ServiceProvider(NullLogger.Instance, host, info, new OneServerDiscovery(Endpoint(srs.Port)), host,
                new TcpConnectivity(), new RegistrationClientFactory(new HttpClientFactory()), new PeriodicTaskFactory(), host,
                heartbeatInterval: TimeSpan.FromMilliseconds(100), heartbeatOptions: options);
        }

        private static void WaitUntil(SrsTestServer srs, Func<SrsTestServer, bool> condition)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!srs.Read(condition))
            {
                Assert.True(DateTime.UtcNow < until, "timed out; requests: " + string.Join(", ", srs.Read(s => s.Requests.ToList())));
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void Provider_Registers_KeepsAliveByHeartbeat_AndUnregistersOnDispose()
        {
            using (var srs = new SrsTestServer())
            {
                using (StartProvider(srs))
                {
                    WaitUntil(srs, s => s.Heartbeats.Count >= 3);
                }

                var id = srs.Read(s => s.RegisteredIds.Single());
                var registration = srs.Read(s => s.Registrations.Single());
                Assert.Equal("scanner", (string)registration["ServiceName"]);
                Assert.Equal("Scanner 1", (string)registration["DisplayName"]);
                Assert.Equal("test-host", (string)registration["Fingerprint"]);
                // the loopback addresses are always advertised
                Assert.Equal(new[] { "127.0.0.1", "::1" }, registration["Addresses"].Select(a => (string)a["Address"]));
                Assert.All(srs.Read(s => s.Heartbeats.ToList()), h => Assert.Equal(id, h));
                Assert.Equal(new[] { id }, srs.Read(s => s.Unregistrations.ToList()));
            }
        }

        [Fact]
        public void Provider_RegistersAgain_WhenTheServerAnswersUnknown()
        {
            using (var srs = new SrsTestServer { HeartbeatReply = n => Tuple.Create(200, n == 1 ? "\"Unknown\"" : "\"Succeed\"") })
            using (StartProvider(srs))
            {
                WaitUntil(srs, s => s.RegisteredIds.Count == 2 && s.Heartbeats.Last() == s.RegisteredIds[1]);

                var ids = srs.Read(s => s.RegisteredIds.ToList());
                Assert.Equal(ids[0], srs.Read(s => s.Heartbeats[0]));
                Assert.Equal(1, srs.Read(s => s.Heartbeats.Count(h => h == ids[0])));
                Assert.Empty(srs.Read(s => s.Unregistrations.ToList()));
            }
        }

        [Fact]
        public void Provider_Unregisters_AfterRepeatedHeartbeatErrors_ThenRegistersAgain()
        {
            // more than one error within 30 s is too many
            using (var srs = new SrsTestServer { HeartbeatReply = n => Tuple.Create(500, "") })
            using (StartProvider(srs, new ErrorHandlingHeartbeatOptions(1, TimeSpan.FromSeconds(30))))
            {
                WaitUntil(srs, s => s.Unregistrations.Count >= 1 && s.RegisteredIds.Count >= 2);

                var first = srs.Read(s => s.RegisteredIds[0]);
                Assert.Equal(first, srs.Read(s => s.Unregistrations[0]));
                Assert.Equal(2, srs.Read(s => s.Heartbeats.Count(h => h == first)));
            }
        }

        [Fact]
        public async Task Consumer_ListsTheServicesOfTheReachableServer_AndServiceClientResolvesTheReachableUrl()
        {
            using (var srs = new SrsTestServer())
            {
                var client = new RegistrationClientFactory(new HttpClientFactory()).CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{srs.Port}")));
                var id = await client.RegisterService(new RegistrationDataDto { ServiceName = "scanner" });

                var deadPort = SrsTestServer.FreePort();
                var consumer = new ServiceConsumer(NullLogger.Instance, new OneServerDiscovery(null), new TcpConnectivity(),
                    new RegistrationClientFactory(new HttpClientFactory()),
                    new ServiceConsumerConfiguration(false, new[] { Endpoint(deadPort), Endpoint(srs.Port) }));

                var services = await consumer.ListServices();

                Assert.Equal(new[] { id }, services.Services.Select(s => s.UniqueId));
                Assert.Equal(2, services.RegistrationServerEndpoints.Count);

                // a service with several addresses: the client sends to the one that answers
                var serviceClient = new MultiUrlServiceClient(NullLogger.Instance, new TcpConnectivity(), new HttpClientFactory(), "RegistrationService", "*",
                    new List<Uri> { new Uri($"http://127.0.0.1:{deadPort}/api/v2/RegistrationService"), new Uri($"http://127.0.0.1:{srs.Port}/api/v2/RegistrationService") });
                var list = await Task.Run(() => serviceClient.Get("ListServices", c => c.ReadAsJsonAsync<List<RegisteredServiceDto>>(), CancellationToken.None));
                Assert.Equal(id, list.Single().UniqueId);

                // an error that the service's action answers is passed on, and the url is kept
                srs.HeartbeatReply = n => Tuple.Create(500, "");
                var actionError = await Assert.ThrowsAsync<RemoteCallException>(() => Task.Run(() => serviceClient.Post("Heartbeat", new JsonContent(id), CancellationToken.None)));
                Assert.Equal(HttpStatusCode.InternalServerError, actionError.StatusCode);
                Assert.True(actionError.FromEvvovikServiceAction);

                // any other failure drops the url; within the retry interval no address is probed again
                await Assert.ThrowsAsync<ServiceNotReachableException>(() => Task.Run(() => serviceClient.Get("NoSuchAction", c => c.ReadAsStringAsync(), CancellationToken.None)));
                Assert.Equal(1, srs.Read(s => s.Requests.Count(r => r.EndsWith("NoSuchAction"))));
            }
        }

        [Fact]
        public async Task ServiceClient_Throws_WhenNoAddressIsReachable()
        {
            var serviceClient = new MultiUrlServiceClient(NullLogger.Instance, new TcpConnectivity(), new HttpClientFactory(), "RegistrationService", "*",
                new List<Uri> { new Uri($"http://127.0.0.1:{SrsTestServer.FreePort()}/") });

            var ex = await Assert.ThrowsAsync<ServiceNotReachableException>(() => Task.Run(() => serviceClient.Get("ListServices", c => c.ReadAsStringAsync(), CancellationToken.None)));
            Assert.Single(ex.Urls);
        }

        [Fact]
        public async Task RegistrationClient_ReportsUnreachableServers_AndErrorAnswers()
        {
            var factory = new RegistrationClientFactory(new HttpClientFactory());
            var dead = factory.CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{SrsTestServer.FreePort()}")));
            // refused before any answer (Mono's handler gives no WebException/WinHTTP code to map): the status code stays at its default
            var connectError = await Assert.ThrowsAsync<RemoteCallException>(() => dead.RegisterService(new RegistrationDataDto { ServiceName = "scanner" }));
            Assert.Equal((HttpStatusCode)0, connectError.StatusCode);
            Assert.IsType<System.Net.Http.HttpRequestException>(connectError.InnerException);

            using (var srs = new SrsTestServer())
            {
                var client = factory.CreateClient(new UrlBuilder(new Uri($"http://127.0.0.1:{srs.Port}/")));
                // this server has no ListServicesBaseData route
                var error = await Assert.ThrowsAsync<RemoteCallException>(() => client.ListServicesBaseData("scanner"));
                Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
                Assert.Equal($"http://127.0.0.1:{srs.Port}/api/v2/RegistrationService/ListServicesBaseData/scanner", error.Url.ToString());
                Assert.False(error.FromEvvovikServiceAction);
            }
        }
    }
}
