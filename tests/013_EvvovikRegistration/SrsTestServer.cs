using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.Discovery;
using Evvovik.HardwareInfo;
using Evvovik.Net;
using Newtonsoft.Json.Linq;

namespace Evvovik.Tests.Registration
{
    /// <summary>
    /// Test side of a registry server on 127.0.0.1, answering the v2 routes the client calls:
    /// RegisterService (new id), Heartbeat (scripted reply), UnregisterService, ListServices.
    /// </summary>
    internal sealed class SrsTestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();

        public int Port { get; }
        public List<JObject> Registrations { get; } = new List<JObject>();
        public List<Guid> RegisteredIds { get; } = new List<Guid>();
        public List<Guid> Heartbeats { get; } = new List<Guid>();
        public List<Guid> Unregistrations { get; } = new List<Guid>();
        public List<string> Requests { get; } = new List<string>();

        /// <summary>Given the heartbeat number (1, 2, ...), the status and JSON to answer.</summary>
        public Func<int, Tuple<int, string>> HeartbeatReply { get; set; } = n => Tuple.Create(200, "\"Succeed\"");

        public SrsTestServer()
        {
            Port = FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            Task.Run(Serve);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public T Read<T>(Func<SrsTestServer, T> read)
        {
            lock (_lock) return read(this);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch { return; }

                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream)) body = reader.ReadToEnd();
                var path = ctx.Request.Url.AbsolutePath;
                int status = 200;
                string answer = "";
                lock (_lock)
                {
                    Requests.Add(path);
                    if (path.EndsWith("/api/v2/RegistrationService/RegisterService"))
                    {
                        var id = Guid.NewGuid();
                        Registrations.Add(JObject.Parse(body));
                        RegisteredIds.Add(id);
                        answer = "\"" + id + "\"";
                    }
                    else if (path.EndsWith("/api/v2/RegistrationService/Heartbeat"))
                    {
                        Heartbeats.Add(Guid.Parse(body.Trim('"')));
                        var reply = HeartbeatReply(Heartbeats.Count);
                        status = reply.Item1;
                        answer = reply.Item2;
                    }
                    else if (path.EndsWith("/api/v2/RegistrationService/UnregisterService"))
                    {
                        Unregistrations.Add(Guid.Parse(body.Trim('"')));
                    }
                    else if (path.EndsWith("/api/v2/RegistrationService/ListServices"))
                    {
                        answer = new JArray(RegisteredIds.Except(Unregistrations).Select(id => new JObject { ["UniqueId"] = id })).ToString();
                    }
                    else
                    {
                        status = 404;
                    }
                }

                ctx.Response.StatusCode = status;
                if (status != 404)
                {
                    // the answer comes from one of the server's actions
                    ctx.Response.Headers.Add(Evvovik.Registration.ServiceClientBase.FromEvvovikServiceActionHeader, "true");
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    /// <summary>Discovery that knows one registry server (the test server).</summary>
    internal sealed class OneServerDiscovery : IDiscoveryClient
    {
        private readonly IRegistrationServerEndpoint _endpoint;

        public OneServerDiscovery(IRegistrationServerEndpoint endpoint) { _endpoint = endpoint; }

        public event EventHandler<DiscoveryClientEventArgs> ServerStarted;
        public event EventHandler<DiscoveryClientEventArgs> ServerShutdown;
        public event EventHandler<DiscoveryClientServiceEventArgs> ServiceUp;
        public event EventHandler<DiscoveryClientServiceEventArgs> ServiceDown;

        public IReadOnlyCollection<IPAddress> LocalAddresses => new[] { IPAddress.Loopback };

        public async Task<IReadOnlyCollection<IRegistrationServerEndpoint>> GetServers(CancellationToken cancellationToken)
        {
            // an answer comes over the network, so it is never there at once
            await Task.Delay(100, cancellationToken);
            return _endpoint == null ? new IRegistrationServerEndpoint[0] : new[] { _endpoint };
        }
    }

    /// <summary>Reachable = a TCP connection to the url's host and port opens.</summary>
    internal sealed class TcpConnectivity : IServiceConnectivity
    {
        public async Task<bool> IsReachable(Uri url, string serviceName, string fingerprint, CancellationToken cancellationToken)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    await client.ConnectAsync(url.Host, url.Port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }

    /// <summary>This host: no network interface addresses besides loopback, a fixed fingerprint.</summary>
    internal sealed class LoopbackHost : ISubnet, INetworkInterfaceAddressInformation, IHardwareFingerprint
    {
        public SubnetInfo GetSubnetInfo(IPAddress address)
            => address.AddressFamily == AddressFamily.InterNetwork
                ? new SubnetInfo(IPAddress.Parse("255.0.0.0"), IPAddress.Parse("127.0.0.0"), PhysicalAddress.None)
                : new SubnetInfo(IPAddress.IPv6Loopback, IPAddress.IPv6Loopback, PhysicalAddress.None);

        public IReadOnlyCollection<UnicastIPAddressInformation> Addresses => new UnicastIPAddressInformation[0];

        public IObservable<IReadOnlyCollection<UnicastIPAddressInformation>> AddressesChanged
            => Observable.Never<IReadOnlyCollection<UnicastIPAddressInformation>>();

        public string Fingerprint => "test-host";
    }
}
