/*
 * Entity row for a configuration entry, exposed as the Config set of the context: a named request
 * URI with guid, version number and creation and modification times.
 */
using System;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Database
{
    public class Config
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Requesturi { get; set; }
        public string Guid { get; set; }
        public string Versionnumber { get; set; }
        public System.DateTime Createdate { get; set; }
        public System.DateTime Modifieddate { get; set; }
    }
}
