/*
 * Entity with an id, an IP address and an optional port.
 */
namespace Evvovik.Plugin.Discovery.Database
{
    public class Network
    {
        public long Id { get; set; }
        public string Ipaddress { get; set; }
        public long? Port { get; set; }
    }
}
