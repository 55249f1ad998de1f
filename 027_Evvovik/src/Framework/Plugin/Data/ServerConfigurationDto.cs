using Newtonsoft.Json;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Has the configuration for the server settings
    /// </summary>
    class ServerConfigurationDto
    {
        /// <summary>
        /// There are no JsonProperty names here, so these fields serialize under their C# names.
        /// </summary>
        public string IP { get; set; }

        public int Port { get; set; }

        public bool DiscoveryAutoMode { get; set; }
    }
}
