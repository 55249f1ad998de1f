/*
 * Event data that carries the PluginContextDto for a discovery event; the context is fixed when
 * the arguments are created.
 */
namespace Evvovik.Framework.Plugin
{
    using System;

    public class DiscoveryEventArgs : EventArgs
    {
        #region Properties

        public PluginContextDto ContextDto { get; private set; }

        #endregion

        #region Constructors and Destructors

        public DiscoveryEventArgs(PluginContextDto contextDto)
        {
            this.ContextDto = contextDto;
        }

        #endregion
    }
}
