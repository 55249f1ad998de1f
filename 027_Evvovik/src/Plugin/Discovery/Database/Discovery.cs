/*
 * Entity row for the multicast discovery address and optional port.
 */
namespace Evvovik.Plugin.Discovery.Database
{
    internal class Discovery
    {
        public long Id { get; set; }
        public string Ipaddress { get; set; }
        public long? Port { get; set; }
    }
}
