namespace Evvovik.Plugin.Discovery
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Evvovik.Framework.Plugin;

    /// <summary>
    /// Wires a discovery rule to a receiver and, on a server, a separate sender, and runs receiving
    /// on a background task until Stop or Dispose.
    /// </summary>
    internal sealed class DiscoveryDelegate : IDisposable
    {
        /// <summary>
        /// The CancellationTokenSource
        /// </summary>
        private CancellationTokenSource _cts;

        /// <summary>
        /// Discovery receiver
        /// </summary>
        private Receiver _receiver;

        /// <summary>
        /// Rules for discovery.
        /// </summary>
        /// <value>
        /// The rules
        /// </value>
        private IRule _rules;

        /// <summary>
        /// Is object disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Net utilities
        /// </summary>
        private NetUtility _net;

        /// <summary>
        /// Occurs when raise server found event.
        /// </summary>
        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;

        /// <summary>
        /// Occurs when raise server lost event.
        /// </summary>
        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;

        /// <summary>
        /// Occurs when raise client lost event.
        /// </summary>
        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoveryDelegate"/> class.
        /// </summary>
        public DiscoveryDelegate(IRule rule = null)
        {
            // A rule passed in here is used as is; Init forwards events only from a rule it
            // creates itself.
            this._rules = rule;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DiscoveryDelegate"/> class.
        /// </summary>
        ~DiscoveryDelegate()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Sets the net.
        /// </summary>
        /// <value>
        /// The net.
        /// </value>
        public NetUtility Net
        {
            // Must be assigned before Init: the rule, receiver and sender each receive the value
            // current at that call, so a later assignment does not reach them.
            set
            {
                this._net = value;
            }
        }

        /// <summary>
        /// Initializes the discovery.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if it is success [is success] otherwise, <c>false</c>.
        /// </returns>
        public bool Init(PluginContextDto ctx)
        {
            bool success;
            try
            {
                if (this._rules == null)
                {
                    this._rules = !ctx.IsServer ? (IRule)new ClientRule(this._net) : new ServerRule(this._net);

                    // This subscribes the handlers attached at this moment, not the event itself,
                    // so handlers added to this object after Init are not forwarded; with none
                    // attached, nothing is subscribed.
                    this._rules.RaiseServerFoundEvent += this.RaiseServerFoundEvent;
                    this._rules.RaiseServerLostEvent += this.RaiseServerLostEvent;
                    this._rules.RaiseClientLostEvent += this.RaiseClientLostEvent;
                }

                this._receiver = new Receiver(this._rules, ctx, this._net);

                if (ctx.IsServer)
                {
                    // A server sends through its own Sender, built from the same context and net
                    // utility as the receiver.
                    this._rules.SetSender(new Sender(ctx, this._net));
                }
                else
                {
                    // A client has no separate sender; the receiver is used for sending as well.
                    this._rules.SetSender(this._receiver);
                }

                // Cancelation
                this._cts = new CancellationTokenSource();

                // The same token goes to the task and to StartReceiving; Stop cancels it before
                // calling StopReceiving.
                Task taskReceive = new Task(() => this._receiver.StartReceiving(this._cts.Token, ctx), this._cts.Token);
                taskReceive.Start();
                // Gives the receive task a short head start before the rule initialises; it does
                // not wait for the receiver to be ready.
                Thread.Sleep(50);

                success = this._rules.Init(ctx);
            }
            catch (Exception e)
            {
                success = false;
                LoggerFactory.Fatal("Discovery Error: " + e.Message);
            }

            // An exception and a false result from the rule are handled alike: the token is
            // cancelled and the receiver stopped.
            if (!success)
            {
                this.Stop(ctx);
            }

            return success;
        }

        /// <summary>
        /// Start delegation handler
        /// </summary>
        /// <returns> <c>true</c> if success otherwise, <c>false</c></returns>
        public bool Start(PluginContextDto ctx)
        {
            try
            {
                this._rules.Start(ctx);
            }
            catch (Exception e)
            {
                LoggerFactory.Fatal(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stop delegation handler
        /// </summary>
        /// <returns>
        ///   <c>true</c> if success; otherwise <c>false</c>.
        /// </returns>
        public bool Stop(PluginContextDto ctx)
        {
            // Every field is null-checked, so this may be called before Init or after a failed
            // Init.
            try
            {
                if (this._rules != null)
                {
                    this._rules.Stop(ctx);
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Fatal("DiscoveryDelegate.Stop: {0}", e.Message);
                return false;
            }
            finally
            {
                // Runs even when the rule's Stop throws, so receiving is cancelled whatever the
                // rule does; the result is still false in that case.
                try
                {
                    if (this._cts != null)
                    {
                        this._cts.Cancel();
                    }

                    if (this._receiver != null)
                    {
                        this._receiver.StopReceiving();
                    }
                }
                catch (Exception e)
                {
                    LoggerFactory.Fatal(e);
                }
            }

            return true;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose() method
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            // Dispose managed resources.
            if (disposing && this._rules != null)
            {
                // Handlers are detached before the rule is stopped. Stop gets an empty context
                // because none is kept here.
                this._rules.RaiseServerFoundEvent -= this.RaiseServerFoundEvent;
                this._rules.RaiseServerLostEvent -= this.RaiseServerLostEvent;
                this._rules.RaiseClientLostEvent -= this.RaiseClientLostEvent;

                this.RaiseServerLostEvent = null;
                this.RaiseServerFoundEvent = null;
                this.RaiseClientLostEvent = null;

                this.Stop(ctx: new PluginContextDto());

                this._rules = null;
            }

            // Set even when no rule was present, so later calls return at once.
            this._disposed = true;
        }
    }
}
