using System;
using System.Net;
using System.Net.Sockets;
using Evvovik.Server.Api;
using Evvovik.Server.Api.Dto;
using Evvovik.Tests.Discovery;
using Xunit;

namespace Evvovik.Tests.ServerApi
{
    /// <summary>
    /// What ServiceRegister does before and without a registry server: it finds one by discovery, and its
    /// calls fail softly when none answers. (Its calls against the running server are tested with that server.)
    /// WebApiHelper keeps the server address in statics: tests that set it share this collection.
    /// </summary>
    [Collection("Evvovik.Server.Api.WebApiHelper")]
    public class ServiceRegisterTest
    {
        [Fact]
        public void DiscoveryFindsTheServerAndTakesItsAddress()
        {
            using (var ns = new NetworkNamespace())
            {
                ns.Run(() =>
                {
                    var serverCtx = DiscoveryExchangeTest.Context(true, 11010);
                    var server = DiscoveryExchangeTest.Plugin();
                    Assert.True(server.Init(serverCtx));
                    server.Start(serverCtx);

                    using (var register = new ServiceRegister { ServerIpAddress = null, ServerPort = 0 })
                    {
                        Assert.True(register.Discovery("239.0.0.222", 2222, "127.0.0.1"));
                        Assert.Equal("127.0.0.1", register.ServerIpAddress);
                        Assert.Equal(11010, register.ServerPort);
                        Assert.Equal("127.0.0.1", register.ClientIpAddress);
                    }

                    server.Stop(serverCtx);
                    server.Dispose();
                });
            }
        }

        [Fact]
        public void WithoutServerCallsReportFailure()
        {
            var listener = new TcpListener(IPAddress.Parse("127.0.0.1"), 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var register = new ServiceRegister { ServerIpAddress = "127.0.0.1", ServerPort = closedPort })
            {
                Assert.False(register.RegisterService("Scan", Guid.NewGuid(), new Version(1, 0), new LinkDto()));
                Assert.Equal("no server request uri", WebApiHelper.LastError);
                Assert.Null(register.GetServices());
                Assert.False(register.UnRegisterService(Guid.NewGuid()));
                Assert.Throws<FormatException>(() => register.DeleteService("no guid"));
            }
        }
    }
}
