using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Core to the discovery process.
    /// This class creates either a server or client rule instance, both with an Init, Start and Stop method.
    /// 
    /// Debug and 3DStorage application will request the server discoery process (server rule).
    /// Server application will start the discovery server process (sender, server rule).
    /// Server and Client will start a message receiving process that can process server and client related messages.
    /// Client process requests to the server process will be transfered to the client receive process.
    /// </summary>
    public sealed class DiscoveryDelegate : IDisposable
    {
        /// <summary>
        /// Handlers gathered here are copied into the rule in Init. Subscribe before Init, because
        /// later subscriptions never reach a rule that already exists.
        /// </summary>
        private event EventHandler<DiscoveryEventArgs> RaiseServerFoundEventHandler;
        private event EventHandler<DiscoveryEventArgs> RaiseServerLostEventHandler;
        private event EventHandler<DiscoveryEventArgs> RaiseClientLostEventHandler;

        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent
        {
            add { RaiseServerFoundEventHandler += value; }
            remove { RaiseServerFoundEventHandler -= value; }
        }

        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent
        {
            add { RaiseServerLostEventHandler += value; }
            remove { RaiseServerLostEventHandler -= value; }
        }

        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent
        {
            add { RaiseClientLostEventHandler += value; }
            remove { RaiseClientLostEventHandler -= value; }
        }

        private CancellationTokenSource _cts;
        private Receiver _receiver;
        private IRule _rules;

        /// <summary>
        /// A rule passed in here is used as it is. Init does not attach this class's events to it.
        /// </summary>
        public DiscoveryDelegate(IRule rule = null)
        {
            _rules = rule;
        }

        ~DiscoveryDelegate()
        {
            Dispose(false);
        }

        private bool _disposed;
        private NetUtility _net;

        /// <summary>
        /// Must be set before Init, since the rule, receiver and sender each receive this value
        /// when Init creates them.
        /// </summary>
        public NetUtility Net
        {
            set
            {
                _net = value;
            }
        }

        public bool Init(PluginContextDto ctx)
        {
            bool result;
            try
            {
                if (_rules == null)
                {
                    // A server context gets a ServerRule with its own Sender. Any other context
                    // gets a ClientRule that sends through the receiver.
                    _rules = ctx.IsServer ? new ServerRule(_net) : new ClientRule(_net);
                    _rules.RaiseServerFoundEvent += RaiseServerFoundEventHandler;
                    _rules.RaiseServerLostEvent += RaiseServerLostEventHandler;
                    _rules.RaiseClientLostEvent += RaiseClientLostEventHandler;
                }

                // Created before SetSender because a client uses the receiver itself as its
                // sender.
                _receiver = new Receiver(_rules, ctx, _net);

                // Remark: Multipoint communication must be done from only one instance. 
                //         Therefore, resulting client data must be communicated via sockets.
                //         (Server: Multipoint; Clients: Unicast)
                if (ctx.IsServer)
                {
                    _rules.SetSender(new Sender(ctx, _net));
                }
                else
                {
                    _rules.SetSender(_receiver);
                }

                _cts = new CancellationTokenSource();
                // Receiving runs on its own task until Stop cancels the token and calls
                // StopReceiving.
                var task = new Task(() => { _receiver.StartReceiving(_cts.Token, ctx); }, _cts.Token);

                task.Start();
                // Waits a certain time to collect all network change events
                Thread.Sleep(50);
                result = _rules.Init(ctx);
            }
            catch (Exception exc)
            {
                result = false;
                LoggerFactory.Fatal("Discovery Error: " + exc.Message);
            }
            // Any failure, returned or thrown, stops the rule and the receive task before false is
            // returned.
            if (!result)
                Stop(ctx);
            return result;
        }

        /// <summary>
        /// Exceptions from the rule are logged and reported as false, never thrown.
        /// </summary>
        public bool Start(PluginContextDto ctx)
        {
            try
            {
                _rules.Start(ctx);
                return true;
            }
            catch (Exception exc)
            {
                LoggerFactory.Fatal(exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Can be called before Init or more than once, since null fields are skipped. Returns
        /// false only when the rule's Stop throws.
        /// </summary>
        public bool Stop(PluginContextDto ctx)
        {
            try
            {
                try
                {
                    if (_rules != null)
                        _rules.Stop(ctx);
                }
                catch (Exception exc)
                {
                    LoggerFactory.Fatal("DiscoveryDelegate.Stop: {0}", exc.Message);
                    return false;
                }
            }
            finally
            {
                // Runs even after the early return above, so the receive task is cancelled and
                // stopped in every case.
                try
                {
                    if (_cts != null)
                        _cts.Cancel();
                    if (_receiver != null)
                        _receiver.StopReceiving();
                }
                catch (Exception exc)
                {
                    LoggerFactory.Fatal(exc);
                }
            }
            return true;
        }

        public void Dispose()
        {
            // Dispose the managed and unmanaged resources.
            Dispose(true);
            // Tell the GC that the Finalize process no longer needs
            // to be run for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only Dispose runs the teardown; the finalizer touches no managed object. Later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing && _rules != null)
            {
                _rules.RaiseServerFoundEvent -= RaiseServerFoundEventHandler;
                _rules.RaiseServerLostEvent -= RaiseServerLostEventHandler;
                _rules.RaiseClientLostEvent -= RaiseClientLostEventHandler;

                RaiseServerLostEventHandler = null;
                RaiseServerFoundEventHandler = null;
                RaiseClientLostEventHandler = null;

                // The rule's Stop gets an empty context here, so it must work without values from
                // Init.
                Stop(new PluginContextDto());
                _rules = null;
            }

            _disposed = true;
        }
    }
}
