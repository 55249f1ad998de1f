using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.Server.Api;
using Evvovik.Tests.CerecService;
using Evvovik.Tests.Launcher;
using Evvovik.Tests.RegistryServer;
using Xunit;

namespace Evvovik.Tests.ServerApi
{
    /// <summary>
    /// The programs the callers of 027's WebApiHelper talk to, started once for the collection: the registry server
    /// (inside its network namespace, see ServerFixture), reachable from this process at 127.0.0.1:11010 as the
    /// callers expect it, and the launcher (LauncherFixture) with its plugins serving on 127.0.0.1:11011.
    /// </summary>
    public sealed class RunningPrograms : IDisposable
    {
        public const string ServerIp = "127.0.0.1";
        public const int ServerPort = 11010;
        public const string LauncherApi = LauncherFixture.AppDomainAddress + "api/launcher";

        private readonly NamespacePort _port;

        public RunningPrograms()
        {
            Server = new ServerFixture();
            try
            {
                _port = new NamespacePort(Server.Namespace, ServerPort);
                // The server's plugins list themselves a little after its framework answers.
                for (var i = 0; i < 120 && !Server.Http("GET", ServerFixture.Api).Body.Contains("/serviceregistry"); i++)
                    Thread.Sleep(500);
                Launcher = new LauncherFixture();
                PluginDomain.WaitUntilServing(Launcher);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public ServerFixture Server { get; }

        public LauncherFixture Launcher { get; }

        /// <summary>
        /// WebApiHelper keeps the service registry's address once found for the rest of the process; other tests of
        /// the collection expect no server, so it is forgotten after each test here.
        /// </summary>
        public static void ForgetServer()
        {
            typeof(WebApiHelper).GetProperty("RequestUri", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            Launcher?.Dispose();
            _port?.Dispose();
            Server.Dispose();
        }
    }

    [CollectionDefinition("Evvovik.Server.Api.WebApiHelper")]
    public class WebApiHelperCollection : ICollectionFixture<RunningPrograms>
    {
    }

    /// <summary>
    /// A port of this machine's 127.0.0.1 joined to the same port inside a network namespace: each connection taken
    /// here is joined to one made from a thread that entered the namespace (setns; a socket belongs to the namespace
    /// of the thread that makes it).
    /// </summary>
    internal sealed class NamespacePort : IDisposable
    {
        private const int CloneNewNet = 0x40000000;
        private readonly string _namespace;
        private readonly int _port;
        private readonly TcpListener _listener;

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int setns(int fd, int nstype);

        [DllImport("libc")]
        private static extern int close(int fd);

        public NamespacePort(string networkNamespace, int port)
        {
            _namespace = networkNamespace;
            _port = port;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient outer;
                try
                {
                    outer = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                var inner = Connect();
                if (inner == null)
                {
                    outer.Close();
                    continue;
                }
                Task.WhenAll(Pump(outer, inner), Pump(inner, outer)).ContinueWith(done =>
                {
                    outer.Close();
                    inner.Close();
                });
            }
        }

        private TcpClient Connect()
        {
            TcpClient client = null;
            var thread = new Thread(() =>
            {
                var fd = open("/var/run/netns/" + _namespace, 0);
                if (fd < 0 || setns(fd, CloneNewNet) != 0) return;
                close(fd);
                var made = new TcpClient(AddressFamily.InterNetwork);
                try
                {
                    made.Connect(IPAddress.Loopback, _port);
                    client = made;
                }
                catch (SocketException)
                {
                    made.Close();
                }
            });
            thread.Start();
            thread.Join();
            return client;
        }

        /// <summary>Copies until the sender ends, then ends sending to the other side as well.</summary>
        private static async Task Pump(TcpClient from, TcpClient to)
        {
            try
            {
                await from.GetStream().CopyToAsync(to.GetStream());
                to.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            {
                from.Close();
                to.Close();
            }
        }
    }
}
