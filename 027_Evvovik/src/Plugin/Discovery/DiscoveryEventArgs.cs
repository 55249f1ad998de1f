/*
 * Bundles a discovery record with its plugin context as event data for the discovery events.
 */
using System;

using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    internal class DiscoveryEventArgs : EventArgs
    {
        public DiscoveryDto DiscoveryDto { get; private set; }
        public PluginContextDto ContextDto { get; private set; }

        /// <summary>
        /// Stores both arguments exactly as given, with no null check, so subscribers may receive
        /// null values.
        /// </summary>
        public DiscoveryEventArgs(DiscoveryDto discoveryDto, PluginContextDto contextDto)
        {
            DiscoveryDto = discoveryDto;
            ContextDto = contextDto;
        }
    }
}
