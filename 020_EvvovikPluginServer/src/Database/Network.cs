/*
 * Entity for one stored network-settings record: its address, optional port and optional
 * auto-discovery flag.
 */
namespace Evvovik.Plugin.Server.Database
{
    using System;
    
    public class Network
    {
        public long Id { get; set; }
        public string Ipaddress { get; set; }
        public Nullable<long> Port { get; set; }
        public Nullable<bool> Discoveryautomode { get; set; }
    }
}
