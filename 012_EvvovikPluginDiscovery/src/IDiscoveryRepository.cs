using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Loads the stored discovery and network settings into the context and stores them back.
    /// </summary>
    public interface IDiscoveryRepository
    {
        bool LoadData(PluginContextDto ctx);

        void StoreData(PluginContextDto ctx);
    }
}
