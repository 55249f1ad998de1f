/*
 * Carries one registered client's entry, with IP and Port taken from its Url.
 */
namespace Evvovik.Plugin.Clients.Dto
{
    public class ClientConfigurationDto
    {
        public string Url { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }
    }
}
