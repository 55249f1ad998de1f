/*
 * Entity row for a service with timestamps. The nullable Configid links it to at most one Config,
 * reached through the virtual navigation property.
 */
using System;

namespace Evvovik.Launcher.Plugin.CerecService.Database
{
    public class Service
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Guid { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Modifieddate { get; set; }
        public long? Configid { get; set; }

        public virtual Config Config { get; set; }
    }
}
