using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Evvovik.Framework.Plugin;
using Evvovik.Plugin.Discovery;
using Newtonsoft.Json;
using Xunit;

namespace Evvovik.Tests.Discovery
{
    /// <summary>
    /// The discovery protocol between a server and a client plugin over real UDP multicast, inside a network
    /// namespace made by the test; a raw peer socket plays a second server and an outside sender.
    /// </summary>
    public class DiscoveryExchangeTest
    {
        private static readonly IPAddress Group = IPAddress.Parse("239.0.0.222");
        private const int Port = 2222;
        // Parsed: Mono's IPAddress.Loopback is a read-only subclass that IpAddressConverter does not take.
        private static readonly IPAddress Loopback = IPAddress.Parse("127.0.0.1");

        /// <summary>The namespace holds only lo.</summary>
        internal class LoopbackNet : NetUtility
        {
            public override IList<IPAddress> GetIpAddresses()
            {
                return new List<IPAddress> { Loopback };
            }
        }

        internal class NoStorage : IDiscoveryRepository
        {
            public bool LoadData(PluginContextDto ctx) { return true; }
            public void StoreData(PluginContextDto ctx) { }
        }

        /// <summary>A plain socket on the group that speaks the protocol's JSON.</summary>
        private class Peer : IDisposable
        {
            public readonly Guid Guid = Guid.NewGuid();
            private readonly UdpClient _udp = new UdpClient();

            public Peer()
            {
                _udp.JoinMulticastGroup(Group, Loopback);
                _udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                _udp.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
                _udp.Client.ReceiveTimeout = 300;
            }

            public void Send(string command, Guid? receiver = null, int port = 11099)
            {
                var msg = new DiscoveryDto { Command = command, Ip = Loopback, Port = port, Receiver = receiver, Sender = Guid };
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(msg, new IpAddressConverter()));
                _udp.Send(bytes, bytes.Length, new IPEndPoint(Group, Port));
            }

            /// <summary>The next message of this command from another sender within the time, else null;
            /// with toMe, only one addressed to this peer.</summary>
            public DiscoveryDto Expect(string command, Guid? from = null, int milliseconds = 3000, bool toMe = false)
            {
                var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
                while (DateTime.UtcNow < end)
                {
                    try
                    {
                        var any = new IPEndPoint(IPAddress.Any, 0);
                        var msg = JsonConvert.DeserializeObject<DiscoveryDto>(Encoding.UTF8.GetString(_udp.Receive(ref any)), new IpAddressConverter());
                        if (msg.Sender != Guid && msg.Command == command && (from == null || msg.Sender == from) && (!toMe || msg.Receiver == Guid))
                            return msg;
                    }
                    catch (SocketException)
                    {
                    }
                }
                return null;
            }

            public void Dispose()
            {
                _udp.Close();
            }
        }

        internal static Evvovik.Plugin.Discovery.Discovery Plugin()
        {
            return new Evvovik.Plugin.Discovery.Discovery(new NoStorage()) { Net = new LoopbackNet() };
        }

        internal static PluginContextDto Context(bool isServer, int port)
        {
            return new PluginContextDto { IsServer = isServer, Ip = Loopback, Port = port, Version = "1.0.1" };
        }

        [Fact]
        public void ClientFindsServerLosesItAtShutdownAndFindsItAgainAtNextStart()
        {
            using (var ns = new NetworkNamespace())
            {
                ns.Run(() =>
                {
                    using (var peer = new Peer())
                    {
                        var serverCtx = Context(true, 11010);
                        var server = Plugin();
                        Assert.True(server.Init(serverCtx));
                        server.Start(serverCtx);
                        Assert.NotNull(peer.Expect(Command.ServerUp, serverCtx.Guid));

                        // DISCSRV -> ACK with the server's ip, port and api.
                        var clientCtx = Context(false, 11011);
                        var client = Plugin();
                        Assert.True(client.Init(clientCtx));
                        client.Start(clientCtx);
                        Assert.True(clientCtx.Discovered);
                        Assert.Equal(Loopback, clientCtx.ServerIp);
                        Assert.Equal(11010, clientCtx.ServerPort);
                        Assert.Equal("http://127.0.0.1:11010/sironaserver/api", clientCtx.Api.AbsoluteUri);

                        var found = new AutoResetEvent(false);
                        var lost = new AutoResetEvent(false);
                        client.RaiseServerFoundEvent += (s, e) => found.Set();
                        client.RaiseServerLostEvent += (s, e) => lost.Set();

                        // An ACK from a second server does not replace the one found.
                        peer.Send(Command.Acknowledge, clientCtx.Guid, 11099);
                        Assert.False(found.WaitOne(500));
                        Assert.Equal(11010, clientCtx.ServerPort);

                        // The server shuts down: SRVSD reaches the client, which reports the lost server.
                        server.Stop(serverCtx);
                        Assert.True(lost.WaitOne(3000));
                        Assert.False(clientCtx.Discovered);

                        // At the next start SRVUP brings it back: the client asks that server, which answers.
                        var server2Ctx = Context(true, 11010);
                        var clientLost = new ManualResetEventSlim();
                        var server2 = Plugin();
                        server2.RaiseClientLostEvent += (s, e) => clientLost.Set();
                        Assert.True(server2.Init(server2Ctx));
                        server2.Start(server2Ctx);
                        Assert.True(found.WaitOne(3000));
                        Assert.True(clientCtx.Discovered);

                        // The client shuts down: CLTSD reaches the server.
                        client.Stop(clientCtx);
                        Assert.True(clientLost.Wait(3000));

                        server2.Stop(server2Ctx);
                        client.Dispose();
                        server.Dispose();
                        server2.Dispose();
                    }
                });
            }
        }

        [Fact]
        public void ServerAnswersEachDiscoveryAndPingAndClientAnswersPing()
        {
            using (var ns = new NetworkNamespace())
            {
                ns.Run(() =>
                {
                    using (var peer = new Peer())
                    {
                        var serverCtx = Context(true, 11010);
                        var server = Plugin();
                        Assert.True(server.Init(serverCtx));
                        server.Start(serverCtx);
                        var clientCtx = Context(false, 11011);
                        var client = Plugin();
                        Assert.True(client.Init(clientCtx));

                        // A repeated DISCSRV is answered each time, addressed to the one who asked.
                        for (var i = 0; i < 2; i++)
                        {
                            peer.Send(Command.DiscoverServer);
                            var ack = peer.Expect(Command.Acknowledge, serverCtx.Guid, toMe: true);
                            Assert.NotNull(ack);
                            Assert.Equal(11010, ack.Port);
                        }

                        // A DISCSRV meant for another server is left to that one.
                        peer.Send(Command.DiscoverServer, Guid.NewGuid());
                        Assert.Null(peer.Expect(Command.Acknowledge, serverCtx.Guid, 800, true));

                        // PING: the client answers ACK with its own address, the server PONG.
                        peer.Send(Command.Ping);
                        var clientAck = peer.Expect(Command.Acknowledge, clientCtx.Guid, toMe: true);
                        Assert.NotNull(clientAck);
                        Assert.Equal(11011, clientAck.Port);
                        peer.Send(Command.Ping);
                        Assert.NotNull(peer.Expect(Command.Pong, serverCtx.Guid, toMe: true));

                        client.Dispose();
                        server.Dispose();
                    }
                });
            }
        }
    }
}
