/*
 * Row holding a server address and port, used by the controller's server routes.
 */
namespace Evvovik.Launcher.Plugin.Configuration
{
    public class ServerConfiguration
    {
        public long Id { get; set; }
        public string IpAddress { get; set; }
        public long Port { get; set; }
    }
}
