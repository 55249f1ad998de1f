using System;

using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// One side of the discovery protocol (ClientRule or ServerRule), driven by DiscoveryDelegate:
    /// the receiver hands it every message, and it answers through the sender set by SetSender.
    /// </summary>
    public interface IRule
    {
        event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;

        event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;

        event EventHandler<DiscoveryEventArgs> RaiseClientLostEvent;

        bool Init(PluginContextDto ctx);

        bool Start(PluginContextDto ctx);

        bool Stop(PluginContextDto ctx);

        void ConsumeCommand(DiscoveryDto cmd, PluginContextDto ctx);

        /// <summary>
        /// A Sender for the server rule, the Receiver for the client rule.
        /// </summary>
        void SetSender(object sender);
    }
}
