using Evvovik.Framework.Plugin;
using Evvovik.Plugin.Discovery;

namespace Evvovik.Server.Api
{
    /// <summary>
    /// Empty IDiscoveryRepository for discovery by the client
    /// </summary>
    class NullRepository : IDiscoveryRepository
    {     
        /// <summary>
        /// Always succeeds without reading anything, so the context is used exactly as passed in.
        /// </summary>
        public bool LoadData(PluginContextDto ctx)
        {
            //dto is already loaded
            return true;
        }

        public void StoreData(PluginContextDto ctx)
        {
            //nothing to store at client
        }
    }
}
