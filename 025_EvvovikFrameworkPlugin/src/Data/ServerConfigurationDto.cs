/*
 * Groups a server's IP text, port and discovery-auto-mode flag.
 */
namespace Evvovik.Framework.Plugin.Data
{
    public class ServerConfigurationDto
    {
        public string IP { get; set; }
        public int Port { get; set; }
        public bool DiscoveryAutoMode { get; set; }
    }
}
