/*
 * Plugin entry point that wraps a DiscoveryDelegate and decides which local IP address discovery
 * runs on. Init forwards the delegate's events, fills in the default multicast address and port,
 * and loads saved data from the repository. It then uses a valid given IP or tries the local
 * addresses in turn, and finally stores the context. Start and Stop pass through to the delegate,
 * and Stop also detaches the forwarded handlers. Dispose detaches everything, then stops and
 * disposes the delegate, at most once.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;

using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    public sealed class Discovery : IPlugin, IDisposable, IDiscovery
    {
        private const string DefaultDiscoveryIpAddress = "239.0.0.222";
        private const int DefaultDiscoveryPort = 2222;

        /// <summary>
        /// Event invoked when a server is found
        /// </summary>
        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;

        /// <summary>
        /// Event invoked when a server is lost
        /// </summary>
        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;

        /// <summary>
        /// Event invoked when a client is lost
        /// </summary>
        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        /// <summary>
        /// Both constructors assign this, so it is not null after construction.
        /// </summary>
        private DiscoveryDelegate _disc;
        private readonly IDiscoveryRepository _repo;
        private bool _disposed;
        private NetUtility _net;

        /// <summary>
        /// Ctor used for discovery register via MEF.
        /// </summary>
        [ImportingConstructor]
        public Discovery()
        {
            _repo = new DiscoveryRepository();
            _disc = new DiscoveryDelegate(null);
            _net = new NetUtility();
        }

        /// <summary>
        /// Ctor for tests.
        /// </summary>
        /// <param name="repo">The static context repository</param>
        public Discovery(IDiscoveryRepository repo, DiscoveryDelegate del = null)
        {
            _repo = repo;
            _disc = del ?? new DiscoveryDelegate(null);
            _net = new NetUtility();
        }

        ~Discovery()
        {
            Dispose(false);
        }

        /// <summary>
        /// Write-only; a new value reaches the delegate on the next Init, which copies _net into
        /// _disc.Net.
        /// </summary>
        public NetUtility Net
        {
            set { _net = value; }
        }

        public bool Init(PluginContextDto ctx)
        {
            var result = false;

            try {
                _disc.Net = _net;

                _disc.RaiseServerFoundEvent += ServerFoundEvent;

                _disc.RaiseServerLostEvent += ServerLostEvent;

                _disc.RaiseClientLostEvent += RaiseClientLostEvent;

                ctx.DiscoveryIp = ctx.DiscoveryIp ?? System.Net.IPAddress.Parse(DefaultDiscoveryIpAddress);

                // Zero counts as unset, so port 0 becomes 2222; a non-null DiscoveryIp is kept as
                // given.
                if (ctx.DiscoveryPort == 0)
                {
                    ctx.DiscoveryPort = DefaultDiscoveryPort;
                }

                // If the repository cannot load data, Init returns false without choosing an IP or
                // storing anything.
                if (_repo.LoadData(ctx))
                {
                    // check if given ip is valid
                    if (ctx.Ip != null)
                    {
                        // An invalid given IP is dropped so that an address is picked
                        // automatically below.
                        if (!_net.IsIpAddressValid(ctx.Ip))
                        {
                            ctx.Ip = null;
                        }
                    }

                    if (ctx.Ip == null)
                    {
                        var ips = _net.GetIpAddresses();

                        // With a single address the loop is skipped and the fallback below uses
                        // that address; with several, each is tried in order.
                        if (ips.Count() > 1)
                        {
                            // check ip addressess
                            foreach (var ip in ips)
                            {
                                ctx.Ip = ip;

                                result = _disc.Init(ctx);
                                
                                // A server keeps the first address whatever the result; a client
                                // keeps an address only if Init succeeded and a server
                                // acknowledged it.
                                if (ctx.IsServer || (result && ctx.Discovered))
                                {
                                    break;
                                }

                                // The failed attempt is stopped before the next address is tried,
                                // and result is reset so the fallback runs if every address fails.
                                _disc.Stop(ctx);

                                result = false;

                                System.Threading.Thread.Sleep(200);
                            }
                        }

                        if (!result)
                        {
                            ctx.Ip = _net.GetIpAddresses().FirstOrDefault() ?? System.Net.IPAddress.Parse("127.0.0.1");
                            result = _disc.Init(ctx);
                        }
                    }
                    else
                    {
                        result = _disc.Init(ctx);
                    }

                    // Stored whenever loading succeeded, whether or not discovery did.
                    _repo.StoreData(ctx);
                }
            }
            catch (Exception e) {
                LoggerFactory.Trace("Discovery Error: ", e);
                result = false;
            }

            return result;
        }

        public bool Start(PluginContextDto ctx)
        {
            return _disc != null && _disc.Start(ctx);
        }

        public bool Stop(PluginContextDto ctx)
        {
            // False only when there is no delegate; otherwise the delegate's own Stop result is
            // returned.
            if (_disc == null) {
                return false;
            }

            _disc.RaiseServerFoundEvent -= ServerFoundEvent;

            _disc.RaiseServerLostEvent -= ServerLostEvent;

            _disc.RaiseClientLostEvent -= RaiseClientLostEvent;

            return _disc.Stop(ctx);
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void ServerLostEvent(object sender, DiscoveryEventArgs e)
        {
            EventHandler<DiscoveryEventArgs> handler = RaiseServerLostEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ServerFoundEvent(object sender, DiscoveryEventArgs e)
        {
            EventHandler<DiscoveryEventArgs> handler = RaiseServerFoundEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (_disposed) {
                return;
            }

            // Managed cleanup runs only from Dispose(); the finalizer path only marks the object
            // as disposed.
            if (disposing && _disc != null)
            {
                _disc.RaiseServerFoundEvent -= ServerFoundEvent;

                _disc.RaiseClientLostEvent -= RaiseClientLostEvent;
                _disc.RaiseServerLostEvent -= ServerLostEvent;

                RaiseClientLostEvent = null;
                RaiseServerFoundEvent = null;
                RaiseServerLostEvent = null;

                // A new empty context is passed because none is kept here; Stop also repeats the
                // handler removal before stopping the delegate.
                Stop(new PluginContextDto());

                if (_disc != null)
                {
                    _disc.Dispose();
                }
            }
            _disposed = true;
        }
    }
}
