/*
 * Entity row describing a plugin, with identity fields, client, base address and optional port
 * values, a nullable registered flag, and create and modify timestamps.
 */
using System;

namespace Evvovik.Launcher.Plugin.CerecService.Database
{
    public class Plugin
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Requesturi { get; set; }
        public string Guid { get; set; }
        public string Versionnumber { get; set; }
        public string Client { get; set; }
        public string Baseaddress { get; set; }
        public long? Port { get; set; }
        public bool? Registered { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Modifieddate { get; set; }
    }
}
