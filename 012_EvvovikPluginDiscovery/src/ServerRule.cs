using System;

using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Server side of the discovery protocol. It announces itself with ServerUp and ServerShutdown,
    /// answers discovery requests with its address, port and api, and reports clients that shut down.
    /// </summary>
    public class ServerRule : IRule
    {
        public event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;

        public event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;

        public event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        private Sender _sender;
        private readonly NetUtility _net;

        public ServerRule(NetUtility net)
        {
            _net = net;
        }

        public bool Init(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Server at ip {0} is about to start...", ctx.Ip);

            return _sender != null;
        }

        public bool Start(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Server is started @ {0}.", ctx.Ip);

            _sender.Send(Answer(Command.ServerUp, ctx, null));

            return true;
        }

        public bool Stop(PluginContextDto ctx)
        {
            LoggerFactory.Trace("Server is about to stop...");

            // Stop runs again on dispose; the shutdown is sent once.
            if (_sender == null) return true;

            _sender.Send(Answer(Command.ServerShutdown, ctx, null));
            _sender.Stop();
            _sender = null;

            return true;
        }

        public void ConsumeCommand(DiscoveryDto cmd, PluginContextDto ctx)
        {
            if (_sender == null) return;

            switch (cmd.Command)
            {
                case Command.DiscoverServer:
                    // A request addressed to another server (after its ServerUp) is not answered.
                    if (cmd.Receiver == null || cmd.Receiver == ctx.Guid)
                    {
                        LoggerFactory.Trace("Server answers discovery from {0} ({1}:{2}).", cmd.Sender, cmd.Ip, cmd.Port);
                        _sender.Send(Answer(Command.Acknowledge, ctx, cmd.Sender));
                    }
                    break;

                case Command.ClientDown:
                    LoggerFactory.Trace("Server receive \"Client down\" msg from client {0}.", cmd.Ip);
                    RaiseClientLostEvent?.Invoke(this, new DiscoveryEventArgs(ctx));
                    break;

                case Command.Ping:
                    _sender.Send(Answer(Command.Pong, ctx, cmd.Sender));
                    break;
            }
        }

        public void SetSender(object sender)
        {
            _sender = (Sender)sender;
        }

        /// <summary>
        /// The api is the context's, else the registry server's address: http://ip:port/ServerName/api.
        /// </summary>
        private static DiscoveryDto Answer(string command, PluginContextDto ctx, Guid? receiver)
        {
            var api = ctx.Api;
            if (api == null && ctx.Ip != null && ctx.Port.HasValue)
            {
                api = new Uri(string.Format("http://{0}:{1}/{2}/api", ctx.Ip, ctx.Port, SessionData.ServerName));
            }

            return new DiscoveryDto
            {
                Command = command,
                Ip = ctx.Ip,
                Port = ctx.Port,
                Version = ctx.Version,
                Api = api,
                Receiver = receiver
            };
        }
    }
}
