/*
 * Wraps a DiscoveryDelegate as a plugin. It fills in default multicast settings, loads and stores
 * the context through the repository, and picks the local IP address to use. When no valid address
 * is configured and the machine has several, it tries each one in turn until it becomes a server
 * or finds one. The rest of the lifecycle and all events are passed through to the delegate.
 * Dispose detaches handlers, stops the delegate and disposes it.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    internal sealed class Discovery : IPlugin, IDiscovery
    {
        /// <summary>
        /// Used in Init only when the context has no multicast address or has port 0.
        /// </summary>
        private const string DefaultDiscoveryIpAddress = "239.0.0.222";
        private const int DefaultDiscoveryPort = 2222;

        private DiscoveryDelegate _disc;
        private readonly IDiscoveryRepository _repo;
        private NetUtility _net;

        private bool _disposed;

        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;
        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;
        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        /// <summary>
        /// Constructor the composition container uses; it builds the default repository, delegate
        /// and network helper.
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public Discovery()
        {
            _repo = new DiscoveryRepository();
            _disc = new DiscoveryDelegate();
            _net = new NetUtility();
        }

        /// <summary>
        /// Lets the caller supply the repository and, optionally, the delegate; a null delegate is
        /// replaced with a new one.
        /// </summary>
        public Discovery(IDiscoveryRepository repo, DiscoveryDelegate del = null)
        {
            _repo = repo;
            _disc = del ?? new DiscoveryDelegate();
            _net = new NetUtility();
        }

        /// <summary>
        /// The finalizer passes false, so it only sets the disposed flag and touches no other
        /// managed objects.
        /// </summary>
        ~Discovery()
        {
            Dispose(false);
        }

        /// <summary>
        /// Must be set before Init to take effect, because Init copies the helper into the
        /// delegate.
        /// </summary>
        public NetUtility Net {set { _net = value; }}

        public bool Init(PluginContextDto ctx)
        {
            var ok = false;
            try
            {
                _disc.Net = _net;
                // Subscribing an event field copies the handlers attached at this moment onto the
                // delegate's events.
                _disc.RaiseServerFoundEvent += RaiseServerFoundEvent;
                _disc.RaiseServerLostEvent += RaiseServerLostEvent;
                _disc.RaiseClientLostEvent += RaiseClientLostEvent;

                ctx.DiscoveryIp = ctx.DiscoveryIp ?? IPAddress.Parse(DefaultDiscoveryIpAddress);
                if (ctx.DiscoveryPort == 0) ctx.DiscoveryPort = DefaultDiscoveryPort;
                // If loading fails, ok stays false, nothing is initialised and nothing is stored.
                if (_repo.LoadData(ctx))
                {
                    // An address that fails validation is treated as if none was configured, which
                    // triggers automatic selection.
                    if ((ctx.Ip != null) && !_net.IsIpAddressValid(ctx.Ip))
                    {
                        ctx.Ip = null;
                    }
                    if (ctx.Ip == null)
                    {
                        var ipList = _net.GetIpAddresses();
                        // Only iterate through ips when multiple are available.
                        if (ipList.Count() > 1)
                        {
                            // Each candidate address gets a full Init. A candidate that neither
                            // turns out to be a server nor discovers one is stopped, followed by a
                            // 200 ms pause before the next try.
                            foreach (var ip in ipList)
                            {
                                ctx.Ip = ip;
                                ok = _disc.Init(ctx);
                                // A server leaves the loop on its own address even if Init failed.
                                // In that case ok is false, and the fallback below runs.
                                if (ctx.IsServer || (ok && ctx.Discovered)) break;
                                _disc.Stop(ctx);
                                ok = false;
                                Thread.Sleep(200);
                            }
                        }

                        // Also reached with one or no local address, because the loop above runs
                        // only for two or more.
                        if (!ok)
                        {
                            // Takes the first local address, or loopback when the host reports
                            // none.
                            ctx.Ip = _net.GetIpAddresses().FirstOrDefault() ?? IPAddress.Parse("127.0.0.1");
                            ok = _disc.Init(ctx);
                        }
                    }
                    else
                    {
                        ok = _disc.Init(ctx);
                    }
                    // Saves the context with the chosen address whether or not initialisation
                    // succeeded.
                    _repo.StoreData(ctx);
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Trace("Discovery Error: ", e);
                ok = false;
            }
            return ok;
        }

        public bool Start(PluginContextDto ctx)
        {
            // Without a delegate Start reports failure instead of throwing.
            return _disc != null && _disc.Start(ctx);
        }

        public bool Stop(PluginContextDto ctx)
        {
            if (_disc == null) return false;

            // Detaches the forwarded handlers before stopping, so no found or lost events come
            // through this plugin after Stop.
            _disc.RaiseServerFoundEvent -= RaiseServerFoundEvent;
            _disc.RaiseServerFoundEvent -= ServerFoundEvent;
            _disc.RaiseServerLostEvent -= RaiseServerLostEvent;
            _disc.RaiseServerLostEvent -= ServerLostEvent;
            _disc.RaiseClientLostEvent -= RaiseClientLostEvent;

            return _disc.Stop(ctx);
        }

        private void ServerLostEvent(object sender, DiscoveryEventArgs e)
        {
            var handler = RaiseServerLostEvent;
            handler?.Invoke(this, e);
        }

        private void ServerFoundEvent(object sender, DiscoveryEventArgs e)
        {
            var handler = RaiseServerFoundEvent;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. Only the managed path detaches handlers,
        /// clears this object's events, stops the delegate with an empty context and disposes it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing && _disc != null)
            {
                _disc.RaiseServerFoundEvent -= RaiseServerFoundEvent;
                _disc.RaiseServerFoundEvent -= ServerFoundEvent;
                _disc.RaiseServerLostEvent -= RaiseServerLostEvent;
                _disc.RaiseClientLostEvent -= RaiseClientLostEvent;
                _disc.RaiseServerLostEvent -= ServerLostEvent;
                RaiseClientLostEvent = null;
                RaiseServerFoundEvent = null;
                RaiseServerLostEvent = null;

                // Stop receives a fresh context, so the delegate's shutdown messages carry empty
                // address and port values.
                Stop(new PluginContextDto());
                _disc.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
    }
}
