/*
 * Flat view of one client for the configuration listing: dates are preformatted strings,
 * Registered is reduced to a plain bool, and IpAddress holds host-and-port text or an empty
 * string.
 */
namespace Evvovik.Registry.Server.Plugin.ServiceRegistry
{
    public class RegisteredClientDto
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool Registered { get; set; }
        public string Versionnumber { get; set; }
        public string Uid { get; set; }
        public string Createdate { get; set; }
        public string LastModified { get; set; }
        public string IpAddress { get; set; }
        public string ConfigurationLink { get; set; }
    }
}
