/*
 * Declares three events that all use the same event data, a discovery record plus its plugin
 * context.
 */
using System;

namespace Evvovik.Plugin.Discovery
{
    internal interface ISniffer
    {
        event EventHandler<DiscoveryEventArgs> RaiseServerUpEvent;
        event EventHandler<DiscoveryEventArgs> RaiseClientFoundEvent;
        event EventHandler<DiscoveryEventArgs> RaiseDiscoveryEvent;
    }
}
