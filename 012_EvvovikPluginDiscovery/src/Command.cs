/*
 * String codes carried in DiscoveryDto.Command. ClientRule.ConsumeCommand switches on these exact
 * strings, so changing a value changes what gets matched.
 */
namespace Evvovik.Plugin.Discovery
{
    public class Command
    {
        public const string Acknowledge = "ACK";
        public const string AcknowledgeAnotherServer = "ACKSRV";
        public const string DiscoverServer = "DISCSRV";
        public const string DiscoverAnotherServer = "DISCASRV";
        public const string ServerUp = "SRVUP";
        public const string ServerShutdown = "SRVSD";
        public const string ClientDown = "CLTSD";
        public const string Ping = "PING";
        public const string Pong = "PONG";
    }
}
