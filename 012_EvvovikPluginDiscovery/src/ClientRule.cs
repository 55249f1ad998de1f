/*
 * Client side of a discovery exchange. It sends DiscoverServer requests through a Receiver
 * supplied by SetSender. ConsumeCommand then handles incoming DiscoveryDto commands: it records
 * the server's address in the shared PluginContextDto and raises found or lost events. Init sends
 * up to three requests while ctx.Discovered stays false, and an Acknowledge handled by ServerFound
 * sets that flag. Stop announces ClientDown. SetSender must be called before Init, ServerUp or
 * AckServer, because they use _sender without a null check.
 */
using System;
using System.Threading;

using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    public class ClientRule : IRule
    {
        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;

        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;

        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        /// <summary>
        /// Set only by SetSender, which casts whatever object it receives to Receiver, so an object
        /// of another type throws InvalidCastException there.
        /// </summary>
        private Receiver _sender;
        private readonly NetUtility _net;

        public ClientRule(NetUtility net)
        {
            _net = net;
        }

        public bool Init(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client at ip {0} is about to start...", ctx.Ip);

            try
            {
                var attempts = 0;

                // attempts++ compares before incrementing: 0, 1 and 2 pass, so at most three
                // requests go out, about 500 ms apart. Init returns true even if none is answered;
                // only an exception makes it return false.
                while (!ctx.Discovered && attempts++ < 3)
                {
                    _sender.Send(new DiscoveryDto(){
                        Command = Command.DiscoverServer,
                        Ip = ctx.Ip,
                        Port = ctx.Port,
                        Version = ctx.Version
                    });

                    Thread.Sleep(500);
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Trace(e.Message);
                return false;
            }

            return true;
        }

        public bool Start(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client is started @ {0}.", ctx.Ip);

            return true;
        }

        public bool Stop(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client is about to stop...");

            // With no sender there is nothing to notify, so Stop reports success without sending
            // ClientDown.
            if (_sender == null) return true;

            _sender.Send(new DiscoveryDto()
            {
                Command = Command.ClientDown,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version
            });

            return true;
        }

        public void ConsumeCommand(DiscoveryDto cmd, PluginContextDto ctx)
        {
            // A null result means locality could not be checked; the command is then processed
            // anyway, and only a definite false discards it.
            var isLocalIp = _net.IsIpAddressLocal(ctx.Ip, cmd.Ip);

            if (isLocalIp.HasValue)
            {
                if (!isLocalIp.Value) {

                    LoggerFactory.Debug("Not in same subnet: {0} -> {1}", cmd.Ip, ctx.Ip);

                    return;
                } 
            }
            else
            {
                LoggerFactory.Info("Checking for same subnet not possible, ip is null or empty!");
            }

            // Commands with no case here, such as DiscoverServer or Pong, are ignored.
            switch (cmd.Command)
            {
                case Command.ServerUp:
                    ServerUp(cmd, ctx);
                    break;

                case Command.ServerShutdown:
                    ServerDown(cmd, ctx);
                    break;

                case Command.Acknowledge:
                    ServerFound(cmd, ctx);
                    break;

                case Command.ClientDown:
                    ClientDown(cmd, ctx);
                    break;

                case Command.Ping:
                    AckServer(cmd, ctx);
                    break;
            }
        }

        public void SetSender(object sender)
        {
            _sender = (Receiver)sender;
        }

        private void ClientDown(DiscoveryDto cmd, PluginContextDto ctx)
        {
            LoggerFactory.Trace("Server receive \"Client down\" msg from client.");

            // The event carries this client's own context, not data taken from cmd.
            OnRaiseClientLostEvent(new DiscoveryEventArgs(ctx));
        }

        private void ServerFound(DiscoveryDto cmd, PluginContextDto ctx)
        {
            // Only the first Acknowledge is accepted; later ones would otherwise overwrite the
            // recorded server.
            if (ctx.Discovered) return;

            LoggerFactory.Trace("Client receives ServerFound from {0} ({1}:{2}).", cmd.Sender, cmd.Ip, cmd.Port);

            ctx.ServerIp = cmd.Ip;
            ctx.ServerPort = cmd.Port;
            ctx.Discovered = true;
            ctx.Api = cmd.Api;

            OnRaiseServerFoundEvent(new DiscoveryEventArgs(ctx));
        }

        private void ServerUp(DiscoveryDto cmd, PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client receive \"Server up\" msg from server. Client trys to discover server.");

            // Addressed to the announcing server through Receiver = cmd.Sender, unlike the
            // unaddressed requests sent by Init.
            _sender.Send(new DiscoveryDto(){
                Command = Command.DiscoverServer,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version,
                Receiver = cmd.Sender
            });
        }

        private void ServerDown(DiscoveryDto cmd, PluginContextDto ctx)
        {
            // A shutdown notice counts only if it comes from the recorded server; clearing
            // Discovered lets ServerFound accept the next Acknowledge.
            if (cmd.Ip.Equals(ctx.ServerIp))
            {
                LoggerFactory.Trace("Client receive \"Server down\" msg from server. Client trys to re-discover server.");

                ctx.Discovered = false;
                ctx.ServerIp = cmd.Ip;

                OnRaiseServerLostEvent(new DiscoveryEventArgs(ctx));
            }
            else
            {
                LoggerFactory.Info("Ignoring \"Server down\" msg from server because it is not the server that was discovered.");
            }
        }

        private void AckServer(DiscoveryDto cmd, PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client sends back IP and port to {0} ({1}:{2}).", cmd.Sender, cmd.Ip, cmd.Port);

            // Answers a Ping with this client's address, port and version, addressed back to the
            // sender.
            _sender.Send(new DiscoveryDto(){
                Command = Command.Acknowledge,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version,
                Receiver = cmd.Sender
            });
        }

        private void OnRaiseClientLostEvent(DiscoveryEventArgs e)
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot cause a NullReferenceException.
            EventHandler<DiscoveryEventArgs> handler = RaiseClientLostEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnRaiseServerFoundEvent(DiscoveryEventArgs e)
        {
            // Same local-copy pattern as OnRaiseClientLostEvent.
            EventHandler<DiscoveryEventArgs> handler = RaiseServerFoundEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnRaiseServerLostEvent(DiscoveryEventArgs e)
        {
            EventHandler<DiscoveryEventArgs> handler = RaiseServerLostEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
