/*
 * Declares events raised when a server is found or lost, each carrying DiscoveryEventArgs.
 */
using System;


namespace Evvovik.Framework.Plugin
{
    public interface IDiscovery
    {
        event EventHandler<DiscoveryEventArgs> RaiseServerFoundEvent;
        event EventHandler<DiscoveryEventArgs> RaiseServerLostEvent;
    }
}
