/*
 * Acts as the client side of multicast discovery. It broadcasts discovery requests until a server
 * acknowledges. It then answers pings and tracks server and client shutdowns. An outside caller
 * must hand over the transport through SetSender before Init, Stop or any incoming command can
 * send anything. Incoming commands arrive through ConsumeCommand, which drops senders on another
 * subnet and dispatches the rest by command string. Discovery state is kept on the shared
 * PluginContextDto, not on this object, so the same context must be passed to every call. Outcomes
 * are reported through the three events.
 */
using System;
using System.Threading;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    internal class ClientRule : IRule
    {
        /// <summary>
        /// Transport used for every outgoing message; set only through SetSender.
        /// </summary>
        private Receiver _sender;
        private readonly NetUtility _net;

        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;
        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;
        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        public ClientRule(NetUtility net)
        {
            _net = net;
        }

        /// <summary>
        /// Sends up to three DiscoverServer requests, 500 ms apart, and stops early once an
        /// Acknowledge handled on another thread marks ctx.Discovered. It returns true even if no
        /// server answered; only an exception gives false.
        /// </summary>
        public bool Init(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client at ip {0} is about to start...", ctx.Ip);
            try
            {
                var limit = 0;
                // Discovered is tested first, so an already discovered context sends nothing.
                // Otherwise limit goes 0→1, 1→2, 2→3 and the test 3 < 3 ends the loop after three
                // sends.
                while (!ctx.Discovered && (limit++ < 3))
                {
                    _sender.Send(new DiscoveryDto
                    {
                        Command = Command.DiscoverServer,
                        Ip = ctx.Ip,
                        Port = ctx.Port,
                        Version = ctx.Version
                    });
                    // The pause gives a reply time to flip ctx.Discovered before the next attempt.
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
            // Without a transport there is nobody to notify, so stopping still counts as success.
            if (_sender == null) return true;
            _sender.Send(new DiscoveryDto
            {
                Command = Command.ClientDown,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version
            });

            return true;
        }

        /// <summary>
        /// Handles one received message. Messages from another subnet are dropped. If locality
        /// can't be decided, the message is processed anyway. Command strings that match no case
        /// are ignored.
        /// </summary>
        public void ConsumeCommand(DiscoveryDto cmd, PluginContextDto ctx)
        {
            var isLocal = _net.IsIpAddressLocal(ctx.Ip, cmd.Ip);
            if (isLocal.HasValue)
            {
                if (!isLocal.Value)
                {
                    LoggerFactory.Debug("Not in same subnet: {0} -> {1}", cmd.Ip, ctx.Ip);
                    return; // not in same network!
                }
            }
            else
            {
                LoggerFactory.Info("Checking for same subnet not possible, ip is null or empty!");
            }

            // The cases compare against the string constants in Command, so the match is exact and
            // case-sensitive.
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

        /// <summary>
        /// The argument must be a Receiver, or the cast throws InvalidCastException.
        /// </summary>
        public void SetSender(object sender)
        {
            _sender = (Receiver)sender;
        }

        /// <summary>
        /// The event carries this client's own context, not anything taken from the message.
        /// </summary>
        private void ClientDown(DiscoveryDto cmd, PluginContextDto ctx)
        {
            LoggerFactory.Trace("Server receive \"Client down\" msg from client.");

            OnRaiseClientLostEvent(new DiscoveryEventArgs(ctx));
        }

        /// <summary>
        /// Only the first Acknowledge counts. Later ones, while Discovered is still true, are
        /// ignored, so the stored server address stays fixed until a matching ServerShutdown clears
        /// it.
        /// </summary>
        private void ServerFound(DiscoveryDto cmd, PluginContextDto ctx)
        {
            if (!ctx.Discovered)
            {
                LoggerFactory.Trace("Client receives ServerFound from {0} ({1}:{2}).", cmd.Sender, cmd.Ip, cmd.Port);
                ctx.ServerIp = cmd.Ip;
                ctx.ServerPort = cmd.Port;
                ctx.Discovered = true;
                ctx.Api = cmd.Api;

                OnRaiseServerFoundEvent(new DiscoveryEventArgs(ctx));
            }
        }

        /// <summary>
        /// Answers a server's announcement by sending a DiscoverServer request addressed to that
        /// server.
        /// </summary>
        private void ServerUp(DiscoveryDto cmd, PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client receive \"Server up\" msg from server. Client trys to discover server.");

            _sender.Send(new DiscoveryDto
            {
                Command = Command.DiscoverServer,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version,
                Receiver = cmd.Sender
            });
        }

        /// <summary>
        /// Reacts only when the shutdown comes from the server this client discovered, compared by
        /// address with Equals. It then clears Discovered so that a later ServerUp or Acknowledge
        /// can set up a server again.
        /// </summary>
        private void ServerDown(DiscoveryDto cmd, PluginContextDto ctx)
        {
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

        /// <summary>
        /// Answers a Ping with an Acknowledge that carries this client's own address and port,
        /// addressed to the sender.
        /// </summary>
        private void AckServer(DiscoveryDto cmd, PluginContextDto ctx)
        {
            LoggerFactory.Trace("Client sends back IP and port to {0} ({1}:{2}).", cmd.Sender, cmd.Ip, cmd.Port);
            _sender.Send(new DiscoveryDto
            {
                Command = Command.Acknowledge,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version,
                Receiver = cmd.Sender
            });
        }

        private void OnRaiseClientLostEvent(DiscoveryEventArgs e)
        {
            // Copying the delegate to a local keeps a handler removed on another thread from
            // causing a null call between the check and the invoke.
            var handler = RaiseClientLostEvent;
            handler?.Invoke(this, e);
        }

        private void OnRaiseServerFoundEvent(DiscoveryEventArgs e)
        {
            var handler = RaiseServerFoundEvent;
            handler?.Invoke(this, e);
        }

        private void OnRaiseServerLostEvent(DiscoveryEventArgs e)
        {
            var handler = RaiseServerLostEvent;
            handler?.Invoke(this, e);
        }
    }
}
