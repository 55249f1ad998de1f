/*
 * Row holding the multicast discovery address and an optional port.
 */
namespace Evvovik.Plugin.Discovery.Database
{
    public class Discovery
    {
        public long Id { get; set; }
        public string Ipaddress { get; set; }
        public long? Port { get; set; }
    }
}
